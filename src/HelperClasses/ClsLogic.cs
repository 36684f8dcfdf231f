/*
 * Holds one comparison: left and right operands with type tags, an operator, and a condition.
 */
namespace MDSQCT.HelperClasses
{
    public class ClsLogic
    {
        public string left_side;
        public string left_side_type;
        public string zoperator;
        public string right_side;
        public string right_side_type;
        public string condition;
    }
}
