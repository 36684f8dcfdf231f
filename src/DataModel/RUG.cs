/*
 * Holds one assessment's RUG classification results as plain settable properties with no logic of
 * its own; the Hier and Max fields come in parallel pairs, each with an int, a name string and a
 * CMI double.
 */
namespace MDSQCT.DataModel
{
    internal class RUG
    {
        public string? ARD { get; set; }
        public string? AssessmentRUG { get; set; }
        public string? AssessmentRUGCalcType { get; set; }
        public int AdlSum { get; set; }
        public int CpsCode { get; set; }

        public int Error { get; set; }
        public int QuarterlyFlag { get; set; }

        public int IRugHier { get; set; }
        public int IRugMax { get; set; }
        /// <summary>
        /// CmiArray is a single double, not a collection, despite its name.
        /// </summary>
        public double CmiArray { get; set; }
        public double CmiValueHier { get; set; }
        public double CmiValueMax { get; set; }

        public string? CMISetCode { get; set; }
        public string? CMISetName { get; set; }

        public string? DllVersion { get; set; }
        public string? MdsRecord { get; set; }
        public string? Model { get; set; }
        public string? RehabType { get; set; }
        public string? RugHier { get; set; }
        public string? RugMax { get; set; }
        public string? RugsVersion { get; set; }
    }
}
