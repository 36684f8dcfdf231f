/*
 * Compact row of display text: location, title, original and adjudicated values, reason, match,
 * notes, and bold and italic flags.
 */
namespace MDSQCT.HelperClasses
{
    public class ClsVarsShort
    {
        public string location;
        public string title;
        public string origval;
        public string ajudval;
        public string reason;
        public string match;
        public string notes;
        public bool dobold;
        public bool doitalic;
    }
}
