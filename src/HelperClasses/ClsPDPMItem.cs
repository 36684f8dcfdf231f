/*
 * Property bag for one record's PDPM result. It holds the HIPPS code and version with their
 * original corrected values, an error code, an optional assessment date, a state OBRA code and a
 * review flag.
 */
using System;

namespace MDSQCT.HelperClasses
{
    public class ClsPDPMItem
    {
        public string Thepubtype { get; set; }
        public string Mdsrecord { get; set; }
        public string HIPPSCode { get; set; }
        public int Errorcode { get; set; }
        public string HIPPSVersionCode { get; set; }
        public DateTime? AssessmentDate { get; set; }
        public string STATE_PDPM_OBRA_CD { get; set; }
        public bool Review_Assessment { get; set; }
        public string HIPPSCodeOriginalCorrectedValue { get; set; }
        public string HIPPSVersionCodeOriginalCorrectedValue { get; set; }
    }
}
