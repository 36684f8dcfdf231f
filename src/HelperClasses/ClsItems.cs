namespace MDSQCT.HelperClasses
{
    /// <summary>
    /// A list item whose display text is Name, because ToString returns it. The parameterless
    /// constructor sets every string to "" and the number to 0.
    /// </summary>
    public class ClsItems
    {
        private string sName;
        private string iID;
        private long iNumber;
        private string iOption;

        public ClsItems()
        {
            sName = "";
            iID = "";
            iNumber = 0;
            iOption = "";
        }
        public ClsItems(string Name, string ID, long IDNumber, string theOption)
        {
            sName = Name;
            iID = ID;
            iNumber = IDNumber;
            iOption = theOption;
        }
        public string Name
        {
            get { return sName; }
            set { sName = value; }
        }
        public string ItemData
        {
            get { return iID; }
            set { iID = value; }
        }
        public long ItemIDNumber
        {
            get { return iNumber; }
            set { iNumber = value; }
        }
        public string OptionValue
        {
            get { return iOption; }
            set { iOption = value; }
        }

        /// <summary>
        /// Lists and combo boxes show this value, so Name must not be null.
        /// </summary>
        public override string ToString()
        {
            return sName;
        }
    }
}
