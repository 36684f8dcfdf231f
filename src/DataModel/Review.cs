using System;
using System.Collections;
using System.Collections.Generic;
using MDSQCT.DataModel;
using MDSQCT.HelperClasses;

namespace MDSQCT.DataModel
{
    /// <summary>
    /// The primary review data model.
    /// This model retains all the settings, values, etc related 
    /// the review that is in progress.
    /// This replaces the "modvars.bas" from VB6
    /// </summary>
    public class Review
    {
        // Additional copies of db connection strings to limit pullthrough changes  
        #region  database connection parameters
        public string DictConn { get; set; }
        public string DictTable { get; set; }
        public string DictDataConn { get; set; }
        public string DictICD10Conn { get; set; }
        public string DictICD9Conn { get; set; }
        #endregion

        #region  used for for clocking total amount of times spent on review
        public DateTime Clock_start_date { get; set; }
        public string Totcumtime { get; set; }
        #endregion

        #region  multi item storage
        /// <summary>
        /// Both arrays are null until IntializeReviewValue allocates them.
        /// </summary>
        public string[,] P1b_detail_arr { get; set; }
        public string[,] P1b_group_detail_arr { get; set; }
        public ArrayList P1b_values { get; set; }
        #endregion

        // holds all details for the current assessment.  updated go_next
        public Dictionary<string, ClsVars> Mvars1 { get; set; }

        // These settings control whether an item name shows up on the form by default given the current
        // state of the application.  The value of this only matters when the value of an item is
        // missing/blank.  Blank items will hide items in each panel for which the associated rule is true.
        // Name a rule after the item name on the assessment form.  This is critical so that the designer
        // and the software operate on the same basis.  To make rules hide items when the value is missing,
        // simply prefix the rule name with the "_" (underscore) character. To show an item on the form in
        // failure condition, but not show it in success condition, return the item (no underscore prefix) then
        // add an additional rule with a prefix "_f_" + your rule name. Additional rules items will copy the rule status, but with true
        // if not for the rule status on the "f_" (false) rule.
        /// <summary>
        /// Fed assessment elements.  Used only when rules require them often enough
        /// and early enough in the data for a performance gain.
        /// </summary>
        public Dictionary<string, ClsRules>? Mskipvars { get; set; }

        // KEEP THIS SHORT.  Export variable list.  Review the xml tag name to name the
        // variable to export.  Pull the xmltext into the dictionary entry
        // If the metadata string is set to "hide" then the item will not
        // export; useful for returning multi-digit items as a single
        // record with seperate reason/notes columns.
        /// <summary>
        /// KEEP THIS SHORT.  Export variable list.  Review the xml tag name to name the
        /// variable to export.  Pull the xmltext into the dictionary entry
        /// If the metadata string is set to "hide" then the item will not
        /// export; useful for returning multi-digit items as a single
        /// record with seperate reason/notes columns.
        /// </summary>
        public Dictionary<string, ClsVarsShort>? Mvars_export_collection { get; set; }

        // Big section of record reason/notes.  Tuples are filled on a per review basis
        // it is recorded in the DB based on the xml tag in question
        /// <summary>
        /// Big section of record reason/notes.  Tuples are filled on a per review basis
        /// it is recorded in the DB based on the xml tag in question
        /// </summary>
        public Dictionary<string, ClsLookup>? Reason_collection { get; set; }

        /// <summary>
        /// Counters are Int64, so large item counts do not overflow an int.
        /// </summary>
        public Int64 Denominator { get; set; }     //mqidden
        public Int64 Numerator { get; set; }       //mqidnum
        public Int64 Numerator_5percent { get; set; }      //mqidnum_5percentpc
        public Int64 Numerator_reason_adjusted { get; set; }       //mqidnum_reasons
        public string? MatchScore { get; set; }     //average match score

        public string? Facility_rug { get; set; }

        // RUG version year, based on the state arrival date.
        public string? State_rug { get; set; }

        // stores the determining assessment rug info from data
        public string? Fiqc_original_pdpm { get; set; }
        public string? Fiqc_review_pdpm { get; set; }
        public string? Fiqc_original_rug { get; set; }
        public string? Fiqc_review_rug { get; set; }
        // for PDPM there are 2 choices, nursing and pt/ot, need to store a seconary value
        // do not need to store seconary a reviewed value, the tranmission and vars read logic looks at 
        // original and review JSON object available Find_MDS_Original_Review_PDPM_JSON for both original and review JSON
        public string? Fiqc_original_rug_model { get; set; }
        public string? Fiqc_review_rug_model { get; set; }
        public string? Fiqc_original_adl { get; set; }
        public string? Fiqc_original_explain { get; set; }
        public string? Fiqc_review_adl { get; set; }
        public string? Fiqc_review_explain { get; set; }

        // holds a list of all rug values for the current assessment.  two
        // attribs to hold originals and reviewed version
        public string? Rug_detail_list_original { get; set; }
        public string? Rug_detail_list_review { get; set; }

        public PDPM? Mds_original_pdpm { get; set; }
        public PDPM? Mds_review_pdpm { get; set; }

        // Locks the review on the final screen, displaying review as readonly
        // the transmission object will use this value, regardless of original PUB_ variables
        public bool ReviewReadOnly { get; set; }

        // What screen set does the form start in?
        // "all" is the trigger value
        public string? ScreenSetLogic { get; set; }

        // Override the review vars dictionary with the reload everything, to restore the default screen set vars
        // this is a somewhat slow operation that resorts each single item into the default screen set state
        // it is to be run with caution.  
        public bool ResetDefaultVars { get; set; }

        public int PubFontSize { get; set; }

        /// <summary>
        /// Resets the per-review state to empty before a new assessment loads. Collections are
        /// replaced with new instances rather than cleared, so any caller still holding the old
        /// dictionaries keeps the previous review's data.
        /// </summary>
        public void IntializeReviewValue()
        {
            Pubhic = "";
            Pubdob = "";
            Pubname = "";
            Pubinstatus = "";
            Pubassessment = "";
            Pubversion = "";
            Pubassessment_id = "";
            Pubard = "";
            Pubtype = "";
            Pubreview_done = false;
            Pubscreens = "";
            Pubscreenset = "";
            Pubrectype = "";
            Pubaa8a = "";
            Pubaa8b = "";
            Pubmdstandu = "";
            Pubmdsfacop = "";
            Pubassessment_string_original = "";
            Pubrural_urban_flag = "";
            Pubrugsfilter = false;
            Pubqid = "";
            Pubadd_record = false;
            Pubfilterid = "";
            Pubstatus = "";
            // Publoadingform is the only flag here set to true, so the form starts in its loading
            // state after a reset.
            Publoadingform = true;
            P1b_values = new ArrayList();
            Mvars1 = new Dictionary<string, ClsVars>();
            Mskipvars = new Dictionary<string, ClsRules>();
            Mvars_export_collection = new Dictionary<string, ClsVarsShort>();
            Reason_collection = new Dictionary<string, ClsLookup>();
            ReviewReadOnly = false;
            Adjudication_userid = "";
            Adjudication_time = "";
            FilterId = "";
            Complete_on_filter = false;
            ScreenSetLogic = "";

            // P1b_detail_arr is sized 7 rows by 5 columns and P1b_group_detail_arr 7 by 3. Code
            // indexing these must stay within those bounds or it will throw
            // IndexOutOfRangeException.
            P1b_detail_arr = new string[7, 5];
            P1b_group_detail_arr = new string[7, 3];
            ResetDefaultVars = false;
            // Fields not listed here (DictConn, Clock_start_date, Minlistwidth, Read_only,
            // PubFuAssessment_id, Filter_on_all_variables and others) keep their previous values
            // across a reset.
            PubFontSize = 0;
            // MatchScore becomes an empty string rather than null, so readers after a reset see ""
            // until a score is computed.
            MatchScore = string.Empty;

        }

        #region  these items are set in MakeAdj_window for use on other modules.  
        public string? Pubhic { get; set; }
        public string? Pubdob { get; set; }
        public string? Pubname { get; set; }
        public string? Pubinstatus { get; set; }
        public string? Pubassessment { get; set; }
        public string? Pubversion { get; set; }
        public string? Pubassessment_id { get; set; }
        public string? PubFuAssessment_id { get; set; }
        public string? Pubard { get; set; }
        public string? Pubtype { get; set; }
        public bool Pubreview_done { get; set; }
        public string? Pubscreens { get; set; }
        public string? Pubscreenset { get; set; }
        public string? Pubrectype { get; set; }
        public string? Pubaa8a { get; set; }
        public string? Pubaa8b { get; set; }
        public string? Pubmdstandu { get; set; }
        public string? Pubmdsfacop { get; set; }
        public string? Pubassessment_string_original { get; set; }
        public string? Pubrural_urban_flag { get; set; }
        public bool Pubrugsfilter { get; set; }
        public string? Pubqid { get; set; }
        public bool Pubadd_record { get; set; }
        /// <summary>
        /// Pubfilterid and FilterId are declared non-nullable but are only assigned in
        /// IntializeReviewValue, so they stay null until it has run.
        /// </summary>
        public string Pubfilterid { get; set; }
        public string? Pubstatus { get; set; }
        public bool Publoadingform { get; set; }
        #endregion

        #region  size for popup lists
        public int Minlistwidth { get; set; }
        public int Minlistheight { get; set; }
        #endregion

        public string? Skip_pattern_XML { get; set; }

        #region  assigned for the review module
        public string? Adjudication_time { get; set; }
        public string? Adjudication_userid { get; set; }
        public string FilterId { get; set; }
        #endregion

        #region  the review item is readonly based on user preference
        public bool Read_only { get; set; }
        #endregion

        #region  For review extract
        public string? HeaderIDstring { get; set; } // default the ** marks the end of fields to extract
        public string? Xmldata { get; set; }  //Xmldata file name.
        public string? Assessment_string_review { get; set; }
        public string? Asmt_reference_date { get; set; }
        #endregion

        public bool Complete_on_filter { get; set; }
        public bool Filter_on_all_variables { get; set; }
    }
}
