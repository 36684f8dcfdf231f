/*
 * Holds one ICD code record as strings: its type, code, description and abbreviation.
 */
using System;

namespace MDSQCT.DataModel
{
    class ICDCodes
    {
        public string Icd_code_type { get; set; }

        public String Code { get; set; }

        public String Desc { get; set; }

        public String Abbrev { get; set; }
    }
}
