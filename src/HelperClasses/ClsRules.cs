/*
 * A named group of rules held in an untyped ArrayList.
 */
using System.Collections;
namespace MDSQCT.HelperClasses
{
    public class ClsRules
    {
        public string name;
        public ArrayList rules;
    }
}
