/*
 * One list row pairing a score type with its original and reviewed assessment values.
 */
namespace MDSQCT.DataModel
{
    public class ReviewScoreList
    {
        public int ListRowNumber { get; set; }
        public string? ScoreType { get; set; }
        public string? OrginalAssessment { get; set; }
        public string? ReviewAssesment { get; set; }
    }

}
