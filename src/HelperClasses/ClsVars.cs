/*
 * Field-only record describing one form variable. It holds report titles and values, a start
 * position and length, and screen and form placement. It also holds editing flags, original versus
 * adjudicated values with match counts and codes, notes, lookup entries, and range and status
 * settings. Fields keep their defaults (null strings, zero, false) until filled.
 */
using System.Collections.Generic;

namespace MDSQCT.HelperClasses
{
    public class ClsVars
    {
        public string report_title_header;
        public string report_title;
        public string report_orig_value;
        public string report_review_value;
        public string report_reason;
        public string report_match;
        public int length;
        public int field_start_position;
        public string location;
        public string form_desc;
        public bool disabled;
        public bool disabled_qa;
        public string checklist_status;
        public bool read_only;
        public string invalid_values;
        public string contributing_pps_score;
        public bool invalid_value;
        public int export_order;
        public int newid;
        public string fieldname;
        public int edittype;
        public string origval;
        public string ajudval;
        public int denomcnt;
        public int matchcnt;
        public string matchcod;
        public int matchcntadjudorig;
        public string matchcodadjudorig;
        public string reason;
        public string title;
        public string notes;
        public bool include_var_base;
        public bool include_data_entry_base;
        public string screen;
        /// <summary>
        /// Keyed by string and null until a caller assigns a dictionary, so check it before
        /// indexing.
        /// </summary>
        public Dictionary<string, ClsLookup> lookup;
        public bool displayed_on_screen;

        //adding for new table format and versioning
        public string IsActive;
        public string IsOptional;
        public string itm_sect_srt_id;
        public string number_maximum_text;
        public string number_minimum_text;
        /// <summary>
        /// The range limits are strings, so any numeric comparison needs them parsed first.
        /// </summary>
        public string number_maximum;
        public string number_minimum;
        public bool date_partial;

        public string itm_mstr_key;
    }
}
