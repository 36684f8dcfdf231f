/*
 * One rule: a type, an action, and untyped ArrayLists for its rule entries and action variables.
 */
using System.Collections;
namespace MDSQCT.HelperClasses
{
    public class ClsRule
    {
        public string rule_type;
        public ArrayList rule;
        public string action;
        public ArrayList action_varibles;
    }
}
