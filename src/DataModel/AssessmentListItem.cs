/*
 * Holds one row of an assessment list for display: a numeric row number plus text for the
 * assessment, its version, type, date, status, record type, title, IDs and ARD.
 */
using System;

namespace MDSQCT.DataModel
{
    public class AssessmentListItem
    {
        public int ListRowNumber { get; set; }
        public string Assessment { get; set; }
        public string Version { get; set; }
        public string Type { get; set; }
        public string Date { get; set; }
        public string Status { get; set; }
        public string AssessmentDataRow { get; set; }
        public string AssessmentRecType { get; set; }
        public string AssessmentTitle { get; set; }
        public string AssessmentId { get; set; }
        public string Ard { get; set; }

    }

}
