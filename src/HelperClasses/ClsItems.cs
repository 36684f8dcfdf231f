/*
 * List item with a display name, string item data, a long ID number and an option string. ToString
 * returns the name, so controls that display objects through ToString show it.
 */
namespace MDSQCT.HelperClasses
{
    public class ClsItems
    {
        private string sName;
        private string sID;
        private long iNumber;
        private string sOption;

        /// <summary>
        /// Empty strings and zero, so no property returns null unless a caller sets it to null.
        /// </summary>
        public ClsItems()
        {
            sName = "";
            sID = "";
            iNumber = 0;
            sOption = "";
        }
        public ClsItems(string Name, string ID, long IDNumber, string theOption)
        {
            sName = Name;
            sID = ID;
            iNumber = IDNumber;
            sOption = theOption;
        }
        public string Name
        {
            get { return sName; }
            set { sName = value; }
        }
        public string ItemData
        {
            get { return sID; }
            set { sID = value; }
        }
        public long ItemIDNumber
        {
            get { return iNumber; }
            set { iNumber = value; }
        }
        public string OptionValue
        {
            get { return sOption; }
            set { sOption = value; }
        }

        public override string ToString()
        {
            return sName;
        }
    }
}
