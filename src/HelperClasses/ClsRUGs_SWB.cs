/*
 * Has the same properties as ClsRUGs except QuarterlyFlag. It holds one RUG result with ADL sum,
 * CPS and error codes, hierarchical and maximum RUGs as ints and strings, CMI doubles, CMI set
 * identifiers, and version and model strings.
 */
namespace MDSQCT.HelperClasses
{
    public class ClsRUGs_SWB
    {
        public string ARD { get; set; }
        public string AssessmentRUG { get; set; }
        public string AssessmentRUGCalcType { get; set; }
        public int AdlSum { get; set; }
        public int CpsCode { get; set; }
        public int Error { get; set; }
        public int RugHier { get; set; }
        public int RugMax { get; set; }
        public double CmiArray { get; set; }
        public double CmiValueHier { get; set; }
        public double CmiValueMax { get; set; }
        public string CMISetCode { get; set; }
        public string CMISetName { get; set; }
        public string DllVersion { get; set; }
        public string MdsRecord { get; set; }
        public string Model { get; set; }
        public string RehabType { get; set; }
        public string SRugHier { get; set; }
        public string SRugMax { get; set; }
        public string RugsVersion { get; set; }
    }
}
