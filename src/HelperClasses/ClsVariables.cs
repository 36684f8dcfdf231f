/*
 * Holds a single public name string and nothing else.
 */
namespace MDSQCT.HelperClasses
{
    public class ClsVariables
    {
        public string name;
    }
}
