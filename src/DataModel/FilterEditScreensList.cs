/*
 * Holds one screen row for filter editing: row number and description.
 */
namespace MDSQCT.DataModel
{
   public class FilterEditScreensList
    {
        public int ListRowNumber { get; set; }
        public string ScreenDescription { get; set; }
    }
}
