namespace MDSQCT.DataModel
{
    /// <summary>
    /// This model replaces the following datagrid from the form version of the program:
    /// dg_assessement_items
    /// </summary>
    public class ReviewAssessmentItemsList
    {
        /// <summary>
        /// One row of the assessment items grid, with original and reviewed values side by side.
        /// </summary>
        public int ListRowNumber { get; set; }
        public int ItemID { get; set; }
        public string? ItemName { get; set; }
        public string? ItemKey { get; set; }
        public string? Item { get; set; }
        public string? OriginalValue { get; set; }
        public string? Reviewed { get; set; }
        public string? Match { get; set; }
        public string? Reason { get; set; }
        public string? Notes { get; set; }
        /// <summary>
        /// Marks a heading row that carries no item values.
        /// </summary>
        public bool IsLabel { get; set; }

    }
}
