/*
 * Holds one filter as listed for display: row number, ID, name, description and type.
 */
namespace MDSQCT.DataModel
{
    public class FilterListItem
    {
        public int ListRowNumber { get; set; }
        public string FilterID { get; set; }
        public string Filtername { get; set; }
        public string FilterDescription { get; set; }

        public string FilterType { get; set; }

    }

}
