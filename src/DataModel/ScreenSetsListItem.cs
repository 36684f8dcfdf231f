namespace MDSQCT.DataModel
{
    /// <summary>
    /// For use with the UCMDS_ctrl screen set selector, the screen setcontrol has an
    /// observable collection that is used to populate an selection input. 
    /// This class models the items in the observable collection
    /// </summary>
    public class ScreenSetsListItem
    {
        /// <summary>
        /// Sort order of the option in the screen set selector.
        /// </summary>
        public int ScreenRowOrder { get; set; }
        public string? ScreensetOptionDisplay { get; set; }
        public string? Screenset { get; set; }
        public string? Screensetname { get; set; }
        public string? ScreensetID { get; set; }
    }

}
