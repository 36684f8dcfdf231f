/*
 * Extension IsDate on string: false for null or empty, otherwise whether DateTime.TryParse accepts
 * it under the current culture.
 */
using System;

namespace MDSQCT.HelperClasses
{
    public static class DateHelper
    {
        public static bool IsDate(this string input)
        {

            if (!string.IsNullOrEmpty(input))
            {
                DateTime d;
                return DateTime.TryParse(input, out d);
            }
            else
            {
                return false;
            }
        }
    }
}
