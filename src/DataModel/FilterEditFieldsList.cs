/*
 * Holds one field row for filter editing: row number, location, description and export order.
 */
namespace MDSQCT.DataModel
{
    public class FilterEditFieldsList
    {
        public int ListRowNumber { get; set; }
        public string FieldLocation { get; set; }
        public string FieldDescription { get; set; }
        public string FieldExportOrder { get; set; }
    }

}
