/*
 * Public fields only: four strings and two longs, with no behavior.
 */
namespace MDSQCT.HelperClasses
{
    public class ClsLookup
    {
        public string golookup;
        public string govalue;
        public long v1;
        public long v2;
        public string value1;
        public string value2;
    }
}
