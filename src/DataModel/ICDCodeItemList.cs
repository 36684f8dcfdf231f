/*
 * Holds one ICD code row for a list: row number, code type, code, description and abbreviation.
 */
using System;

namespace MDSQCT.DataModel
{
   public class ICDCodeItemList
    {
        public int ListRowNumber { get; set; }
        public String Icd_code_type { get; set; }
        public String Code { get; set; }
        public String Desc { get; set; }
        public String Abbrev { get; set; }

    }
}
