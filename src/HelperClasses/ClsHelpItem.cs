/*
 * Pairs a help text with the title of the field it describes.
 */
namespace MDSQCT.HelperClasses
{
    public class ClsHelpItem
    {
        public string HelpText { get; set; }
        public string HelpFieldTitle { get; set; }
    }
}
