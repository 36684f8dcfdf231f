using System;
using MDSQCT.HelperClasses;
using MDSQCT.Modules;

namespace MDSQCT.DataModel
{
    /// <summary>
    /// Values pulled from one imported MDS record, used to match or create its facility, resident
    /// and assessment.
    /// </summary>
    public class ImportAssessmentItem
    {
        public String FacName { get; set; }

        public String FacState { get; set; }

        public String FacID { get; set; }

        public String RugType { get; set; }  //----Medicare or Medicaid or Unknown

        public String TheType { get; set; }  //----1 or 5 or 6 or 2

        public String FirstImportHIC { get; set; }

        public String FirstImportLastname { get; set; }

        /// <summary>
        /// This is AssessmentStringMDS with the CR characters removed, so positions in the two
        /// strings can differ.
        /// </summary>
        public String AssessmentString { get; set; }   //----MDS record with CR characters removed.

        public String AssessmentStringMDS { get; set; } //----MDS record.

        public Boolean noA0 { get; set; }   //----A0 record not found in HICLIST MDS record segment.

        public String AssessmentType { get; set; }  //----type of the assessment as in A0810_ENTRY_TRACK using index 119-119 (spaces are not accounted for.)

        public String AssessmentStringType { get; set; } //----type of the assessment as in A0410 & A0310FA then B0100 and C0900

        public String TaxStatus { get; set; }//-----A1600 response of0 or 1.

        public String Davefac_id { get; set; }  //----build a string for the facility ID (aa1c)+(aa2)+(aa3)+(aa4)

        public String Loc_aa1c { get; set; }    //----last name

        public String Loc_aa2 { get; set; }   //----gender

        public String Loc_aa3 { get; set; }     //----birth date

        public String Loc_aa4 { get; set; }    //----race

        public String Mcare_num { get; set; }   //----medicare number

        public String Res_id { get; set; }  //----resident id

        public String Stay_id { get; set; }  //----stay id

        public String Asmt_id { get; set; }  //----assessment recname + date time

        public String Refdate { get; set; }  //----A2300 assessment reference date

         }
}
