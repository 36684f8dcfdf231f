/*
 * Writes the program's changes to OLE DB databases and builds the review XML text. It sets and
 * clears the in-use marks on users and assessments, and adds facility, resident, stay, assessment
 * and cross-reference rows, cutting some values out of a fixed-width data string. It also deletes
 * residents, assessments, users and filters, saves users, reviews and filters, and updates a table
 * from tag/value XML. Most methods build one SQL string per step and pass it with a connection
 * string to MDSTransactions.TransactionExecute. On failure or exception they show a message box
 * and return false, so callers only ever get a bool, or text for the XML builders. Multi-step
 * saves and deletes run each statement in its own TransactionExecute call and stop at the first
 * one that fails.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data.OleDb;
using System.Linq;
using System.Windows;
using MDSQCT.DataModel;

using MDSQCT.HelperClasses;

namespace MDSQCT.Modules
{
    /// <summary>
    /// Holds no state of its own; every method gets its connection string directly or from the
    /// Globals or Review object passed in.
    /// </summary>
    public static class MDSSaveData
    {
        /// <summary>
        /// Sets users.isinuse for one user: action "P" writes '@', "F" writes '!', and any other
        /// action, null included, writes Null. Returns true only when TransactionExecute reports
        /// success. The error text says "freeze" whichever action was asked for.
        /// </summary>
        public static bool FreezeClearUser (string locconnection, string action, string userid)
        {
            string loc_sql = "";
            bool local = false;
            string loc_errmsg = "";
            try
            {
                if (action == "P")
                {
                    // No "=" is written before Share.NullSearch, so that helper supplies the
                    // comparison as well as the value; the same pattern is used for every
                    // NullSearch call in this class.
                    loc_sql = "UPDATE users set isinuse='@' where userid " + Share.NullSearch(userid) + " ";
                }
                else if (action == "F")
                {
                    loc_sql = "UPDATE users set isinuse='!' where userid " + Share.NullSearch(userid) + " ";
                }
                else
                {
                    loc_sql = "UPDATE users set isinuse=Null where userid " + Share.NullSearch(userid) + " ";
                }
                // TransactionExecute reports success as its return value and fills loc_errmsg
                // through the ref parameter when it fails.
                if (MDSTransactions.TransactionExecute(locconnection, loc_sql, ref loc_errmsg))
                {
                    local = true;
                }
                else
                {
                    Share.ShowMessageBox("Could not freeze User " + userid + "." + loc_errmsg, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                return local;
            }
            catch (Exception ex)
            {
                // local is still false on every path that can throw inside the try, so this branch
                // always returns false.
                Share.ShowMessageBox("Could not freeze User " + userid + ". Error: " + ex.Message + ", " + loc_errmsg, "FreezeClearUser", MessageBoxButton.OK, MessageBoxImage.Error);
                return local;
            }
        }

        /// <summary>
        /// The assessment's lock, which Share.CheckAssessmentUse reads: "F" marks it '!' with the
        /// reviewer's userid, and any other action clears the mark.
        /// </summary>
        public static bool FreezeClearAssessment(string locconnection, string action, string assessmentid, string userid)
        {
            // Unlike the other writers here, this method runs its own parameterized OleDbCommand
            // rather than going through TransactionExecute.
            try
            {
                using (OleDbConnection myConnection = new OleDbConnection(locconnection))
                {
                    // The statement text is chosen by the same action test as the parameters
                    // below, so the number of '?' markers, two or one, always matches the number
                    // of parameters added.
                    OleDbCommand myCommand = new(action == "F" ? "UPDATE assessment set isinuse='!', userid=? where fu_asmt_id=?" : "UPDATE assessment set isinuse=Null where fu_asmt_id=?", myConnection);
                    if (action == "F")
                    {
                        // OLE DB binds '?' markers by position and ignores the names, so userid
                        // must be added before the assessment id to line up with "userid=? where
                        // fu_asmt_id=?".
                        myCommand.Parameters.AddWithValue("@userid", userid);
                    }
                    myCommand.Parameters.AddWithValue("@asmtid", assessmentid);
                    myConnection.Open();
                    // The affected row count is not checked, so true is returned even when no
                    // assessment row has that id.
                    myCommand.ExecuteNonQuery();
                }
                return true;
            }
            catch (Exception ex)
            {
                Share.ShowMessageBox("Could not freeze Assessment " + assessmentid + ". Error: " + ex.Message, "FreezeClearAssessment", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }

        /// <summary>
        /// Deletes a resident after two Yes/No prompts, removing the STAY rows first and then the
        /// PATIENT rows. Both statements match on last name, first name, medicare number and date
        /// of birth through Share.NullSearch, so every patient row sharing all four values is
        /// removed. Assessments and cross-reference rows are not touched here.
        /// </summary>
        public static bool DeleteResident(string locconnection, ResidentListItem theResident)
        {


            // Delete resident data
            
            try
            {

                // Answering No to either prompt returns false before any SQL runs.
                if (!Share.ShowYesNoMessageBox("Are you sure you want to delete the selected resident?", "Delete Resident"))
                {
                    return false;
                }

                if (!Share.ShowYesNoMessageBox("Note: This will delete all data for the resident.  \n\nContinue?", "Delete Resident"))
                {
                    return false;
                }



                string locerrmsg = "";
                // STAY rows are found through a subquery on PATIENT, so this delete has to run
                // before the PATIENT delete; in the other order the subquery would find no patient
                // ids and the stays would remain.
                string locsql = @"DELETE FROM STAY
                             WHERE fu_patient_id IN (select fu_patient_id from PATIENT where last_name " + Share.NullSearch(theResident.Last_name) + " and first_name " + Share.NullSearch(theResident.First_name) + " and medicare_num " + Share.NullSearch(theResident.Medicare_num) + " and dob " + Share.NullSearch(theResident.Dob) + ")";
                if (!MDSTransactions.TransactionExecute(locconnection, locsql, ref locerrmsg))
                {

                    Share.ShowMessageBox("Could not delete stay record(s) for selected resident. " + locerrmsg, "DeleteResident Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }

                // Reuses the same four conditions as the subquery above so that the same patient
                // rows are removed. If this step fails, the STAY rows deleted above are not
                // restored.
                locsql = @"DELETE FROM PATIENT
                             WHERE last_name " + Share.NullSearch(theResident.Last_name) + " and first_name " + Share.NullSearch(theResident.First_name) + " and medicare_num " + Share.NullSearch(theResident.Medicare_num) + " and dob " + Share.NullSearch(theResident.Dob) + "";
                if (!MDSTransactions.TransactionExecute(locconnection, locsql, ref locerrmsg))
                {
                    Share.ShowMessageBox("Could not delete selected resident. " + locerrmsg, "Delete Resident Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                Share.ShowMessageBox("An error occurred when deleting resident data " + ex.Message, "Delete Resident Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }

        /// <summary>
        /// Deletes one assessment, its EXPORT (review) rows and its STAY_ASMT_XREF rows, in that
        /// order. Before anything else, Share.CheckAssessmentUse is asked whether the assessment
        /// may be changed; the user is then asked twice to confirm. Any refusal returns false with
        /// nothing deleted.
        /// </summary>
        public static bool DeleteAssessment(string locconnection, AssessmentListItem theAssessment)
        {
            try
                
            {
                if (!Share.CheckAssessmentUse(locconnection, theAssessment.AssessmentId))
                {
                    return false;
                }

                if (!Share.ShowYesNoMessageBox("Are you sure you want to delete the selected assessment?", "Delete Assessment"))
                {
                    return false;
                }

                if (!Share.ShowYesNoMessageBox("Note: This will delete all data for the assessment including any review data.  \n\nContinue?", "Delete Assessment"))
                {
                    return false;
                }



                string loc_errmsg = "";
                // The id is placed inside a quoted SQL literal, so SqlText doubles any embedded
                // quote; for example a'b becomes 'a''b'.
                string locsql = "DELETE FROM ASSESSMENT WHERE fu_asmt_id='" + SqlText(theAssessment.AssessmentId) + "'";
                if (!MDSTransactions.TransactionExecute(locconnection, locsql, ref loc_errmsg))
                {
                    // A period is appended only when there is error text, so an empty message does
                    // not leave a stray "." after "assessment.".
                    if (!String.IsNullOrWhiteSpace(loc_errmsg))
                    {
                        loc_errmsg += ".";
                    }

                    Share.ShowMessageBox("Could not delete selected assessment. " + loc_errmsg, "Delete Assessment", MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }

                // loc_errmsg is reused here. It can only hold text from an earlier step when that
                // step failed, and a failed step has already returned.
                locsql = "DELETE FROM EXPORT WHERE fu_asmt_id='" + SqlText(theAssessment.AssessmentId) + "'";
                if (!MDSTransactions.TransactionExecute(locconnection, locsql, ref loc_errmsg))
                {
                    if (!String.IsNullOrWhiteSpace(loc_errmsg))
                    {
                        loc_errmsg += ".";
                    }

                    Share.ShowMessageBox("Could not delete review for selected assessment. " + loc_errmsg, "Delete Assessment", MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }

                locsql = "DELETE FROM STAY_ASMT_XREF WHERE fu_asmt_id='" + SqlText(theAssessment.AssessmentId) + "'";
                if (!MDSTransactions.TransactionExecute(locconnection, locsql, ref loc_errmsg))
                {
                    if (!String.IsNullOrWhiteSpace(loc_errmsg))
                    {
                        loc_errmsg += ".";
                    }

                    Share.ShowMessageBox("Could not delete cross reference for selected assessment. " + loc_errmsg, "Delete Assessment", MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }

                return true;
            }
            catch (Exception ex)
                
            {
                Share.ShowMessageBox("An error occurred when deleting assessment data " + ex.Message, "DeleteAssessment Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }

        /// <summary>
        /// Inserts one FACILITY row. davefac_id is written twice: untrimmed and quoted through
        /// SqlText into fu_facility_id, and trimmed through Share.NullCheck into facility_id.
        /// rugtype goes to rural_urban. A null fac_name or davefac_id makes Trim throw, and the
        /// catch reports it.
        /// </summary>
        public static bool AddFacility(string locconnection, string davefac_id, string fac_name, string state_id, string rugtype)
        {
            try
            {
                string loc_errmsg = "";
                string loc_sql = "INSERT INTO FACILITY(fu_facility_id, name, state_id, facility_id, rural_urban) VALUES(" +
                      "'" + SqlText(davefac_id) + "'," +
                      Share.NullCheck(fac_name.Trim()) + "," +
                      "'" + SqlText(state_id) + "'," +
                      Share.NullCheck(davefac_id.Trim()) + "," +
                       Share.NullCheck(rugtype) + ")";
                if (MDSTransactions.TransactionExecute(locconnection, loc_sql, ref loc_errmsg))
                {

                    return true;

                }
                else
                {
                    Share.ShowMessageBox("Could not insert facility " + davefac_id + "." + loc_errmsg, "Add Facility Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;

                }


            }
            catch (Exception ex)
            {
                Share.ShowMessageBox("Could not insert facility " + davefac_id + "." + ex.Message, "Add Facility Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }



        }
        /// <summary>
        /// Inserts one PATIENT row, using res_id for both fu_patient_id and resident_id. Last name,
        /// dob, gender and race come from the loc_aa arguments; first name, ssn, medicare and
        /// medicaid are cut from fixed positions in locdatastring. Those positions depend on
        /// isversion30. A string too short for the last cut makes Substring throw
        /// ArgumentOutOfRangeException, which the catch reports as an insert failure.
        /// </summary>
        public static bool AddPatient(string locconnection, string res_id, string loc_aa1c, string loc_aa2, string loc_aa3,
            string loc_aa4, string state_id, string locdatastring, bool isversion30
            )
        {
            try
            {
                string loc_errmsg = "";
                string loc_sql = "";
                if (isversion30)
                {
                    // This layout needs at least 348 characters in locdatastring, because its last
                    // field is read at offset 334 for 14 characters.
                    loc_sql = "INSERT INTO PATIENT(fu_patient_id,state_id,resident_id,last_name,first_name,dob,gender,race," +
                         "ssn,medicare_num,medicaid_num) VALUES (" +
                          "'" + SqlText(res_id) + "'," +
                          "'" + SqlText(state_id) + "'," +
                          "'" + SqlText(res_id) + "'," +
                         Share.NullCheck(loc_aa1c.Trim()) + "," +
                         Share.NullCheck(locdatastring.Substring(279, 12).Trim()) + "," +
                         Share.NullCheck(loc_aa3.Replace("//", "/").Trim()) + "," +    //dob
                         Share.NullCheck(loc_aa2.Trim()) + "," +         //gender
                         Share.NullCheck(loc_aa4.Trim()) + "," +         //race
                         Share.NullCheck(locdatastring.Substring(313, 9).Trim()) + "," +    //ssn
                         Share.NullCheck(locdatastring.Substring(322, 12).Trim()) + "," + //medicare
                         Share.NullCheck(locdatastring.Substring(334, 14).Trim()) + ")";    //medicaid
                }
                else
                {
                    // This layout reads first name at 153, ssn at 197, medicare at 206 and
                    // medicaid at 245, so locdatastring needs at least 259 characters (245 + 14).
                    loc_sql = "INSERT INTO PATIENT(fu_patient_id,state_id,resident_id,last_name,first_name,dob,gender,race," +
                         "ssn,medicare_num,medicaid_num) VALUES (" +
                          "'" + SqlText(res_id) + "'," +
                          "'" + SqlText(state_id) + "'," +
                          "'" + SqlText(res_id) + "'," +
                         Share.NullCheck(loc_aa1c.Trim()) + "," +
                         Share.NullCheck(locdatastring.Substring(153, 12).Trim()) + "," +
                         Share.NullCheck(loc_aa3.Replace("//", "/").Trim()) + "," +    //dob
                         Share.NullCheck(loc_aa2.Trim()) + "," +         //gender
                         Share.NullCheck(loc_aa4.Trim()) + "," +         //race
                         Share.NullCheck(locdatastring.Substring(197, 9).Trim()) + "," +    //ssn
                         Share.NullCheck(locdatastring.Substring(206, 12).Trim()) + "," + //medicare
                         Share.NullCheck(locdatastring.Substring(245, 14).Trim()) + ")";    //medicaid
                }

                if (MDSTransactions.TransactionExecute(locconnection, loc_sql, ref loc_errmsg))
                {

                    return true;

                }
                else
                {
                    Share.ShowMessageBox("Could not insert resident " + res_id + "." + loc_errmsg, "Add Resident Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;

                }

            }
            catch (Exception ex)
            {
                Share.ShowMessageBox("Could not insert resident " + res_id + "." + ex.Message, "Add Resident Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }

        }

        /// <summary>
        /// Inserts one STAY row linking a stay id, used for both fu_mr_id and mr_id, to a facility
        /// and a patient. All four values are single-quoted through SqlText; a null argument
        /// becomes an empty quoted string, because SqlText returns null and string concatenation
        /// treats null as empty.
        /// </summary>
        public static bool AddStay(string locconnection, string stay_id, string davefac_id, string res_id)
        {



            try
            {
                string loc_errmsg = "";

                string loc_sql = "INSERT INTO STAY(fu_mr_id,mr_id, fu_facility_id, fu_patient_id) VALUES" +
                     "('" + SqlText(stay_id) + "','" + SqlText(stay_id) + "','" + SqlText(davefac_id) + "','" + SqlText(res_id) + "')";

                if (MDSTransactions.TransactionExecute(locconnection, loc_sql, ref loc_errmsg))
                {
                    return true;

                }
                else
                {
                    Share.ShowMessageBox("Could not insert Stay " + stay_id + ", facility_id " + davefac_id + " resident_id " + res_id + " ." + loc_errmsg, "Add Stay Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;

                }

            }
            catch (Exception ex)
            {
                Share.ShowMessageBox("Could not insert Stay " + stay_id + "." + ex.Message, "Add Stay Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }

        }

        /// <summary>
        /// Inserts one ASSESSMENT row. Primary and secondary reasons are cut from locdatastring,
        /// and asmt_string stores the first 3688 characters (isversion30) or the first 1812.
        /// locdatastring must therefore be at least that long, or Substring throws and the catch
        /// reports it. state_id goes through Share.NullCheck rather than quoting, and workloadid is
        /// always whatever NullCheck makes of "0".
        /// </summary>
        public static bool AddAssessment(string locconnection, string asmt_id, string davefac_id, string res_id,
            string state_id, string locdatastring, string refdate, string rugtype, bool isversion30)
        {
            try
            {
                string loc_errmsg = "";

                string loc_sql = "";
                if (isversion30)
                {
                    // In this layout the secondary reason is two characters at offset 271; in the
                    // other layout it is one character at offset 261.
                    loc_sql = " INSERT INTO ASSESSMENT(fu_asmt_id,state_id, asmt_id,fu_facility_id,fu_patient_id,asmt_primary_reason,asmt_secondary_reason," +
                        " asmt_reference_date,asmt_string, medicare_set_code, workloadid) VALUES " +
                        "('" + SqlText(asmt_id) + "'," +
                        Share.NullCheck(state_id) + ",'" +
                        SqlText(asmt_id) + "','" +
                        SqlText(davefac_id) + "','" +
                        SqlText(res_id) + "'," +
                        Share.NullCheck(locdatastring.Substring(269, 2).Trim()) + "," +
                        Share.NullCheck(locdatastring.Substring(271, 2).Trim()) + "," +
                        Share.NullCheck(refdate.Trim()) + "," +
                        Share.NullCheck(locdatastring.Substring(0, 3688).Trim()) + "," +
                        Share.NullCheck(rugtype.Trim()) + "," +
                        Share.NullCheck("0".Trim()) + ")";
                }
                else
                {
                    loc_sql = "INSERT INTO ASSESSMENT(fu_asmt_id,state_id, asmt_id,fu_facility_id,fu_patient_id,asmt_primary_reason,asmt_secondary_reason," +
                        " asmt_reference_date,asmt_string, medicare_set_code, workloadid) VALUES " +
                        "('" + SqlText(asmt_id) + "'," +
                         Share.NullCheck(state_id) + ",'" +
                         SqlText(asmt_id) + "','" +
                         SqlText(davefac_id) + "','" +
                         SqlText(res_id) + "'," +
                         Share.NullCheck(locdatastring.Substring(259, 2).Trim()) + "," +
                         Share.NullCheck(locdatastring.Substring(261, 1).Trim()) + "," +
                         Share.NullCheck(refdate.Trim()) + "," +
                         Share.NullCheck(locdatastring.Substring(0, 1812).Trim()) + "," +
                         Share.NullCheck(rugtype.Trim()) + "," +
                         Share.NullCheck("0".Trim()) + ")";

                }
                if (MDSTransactions.TransactionExecute(locconnection, loc_sql, ref loc_errmsg))
                {
                    return true;

                }
                else
                {
                    Share.ShowMessageBox("Could not insert Assessment " + asmt_id + "." + loc_errmsg, "Add Assessment Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;

                }

            }
            catch (Exception ex)
            {
                Share.ShowMessageBox("Could not insert Assessment " + asmt_id + "." + ex.Message, "Add Assessment Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }

        }

        /// <summary>
        /// Inserts one STAY_ASMT_XREF row tying an assessment to a stay. Its error messages name
        /// only the stay id and use the "Add Stay" caption.
        /// </summary>
        public static bool AddAssessmentXRef(string locconnection, string asmt_id, string stay_id)
        {
            try
            {
                string loc_errmsg = "";

                string loc_sql = "INSERT INTO STAY_ASMT_XREF(fu_asmt_id,fu_mr_id) VALUES('" + SqlText(asmt_id) + "','" + SqlText(stay_id) + "')";

                if (MDSTransactions.TransactionExecute(locconnection, loc_sql, ref loc_errmsg))
                {
                    return true;

                }
                else
                {
                    Share.ShowMessageBox("Could not insert Stay " + stay_id + "." + loc_errmsg, "Add Stay Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;

                }

            }
            catch (Exception ex)
            {
                Share.ShowMessageBox("Could not insert Stay " + stay_id + "." + ex.Message, "Add Stay Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }

        }
        // For user ===========================================================
        public static bool DeleteUser(string locconnection, string publistuserid, string userid)
        {
            // Checks run in a fixed order: the logged-on check, then the last-administrator check,
            // then the Yes/No prompt; the DELETE runs only if all three pass.
            try
            {
                // A user whose isinuse is '*' is refused; the message calls this user currently
                // logged on.
                if (MDSReadData.RecordExists(locconnection, "select * from users where userid " + Share.NullSearch(userid) + " and isinuse='*'"))
                {
                    Share.ShowMessageBox("User ID " + userid + " cannot be deleted.  That user is currently logged on.", "Delete User", MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }
                // The query uses Share.NullSearchNot on userid together with rights='A'. When no
                // such row exists the delete is refused, so at least one user with rights 'A'
                // remains, as the message states.
                if (!MDSReadData.RecordExists(locconnection, "select * from users where userid " + Share.NullSearchNot(userid) + " and rights='A'"))
                {
                    Share.ShowMessageBox("User ID " + userid + " cannot be deleted.  This user is the last user with Administration rights and there must always be at least one user with these rights.", "Delete User", MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }

                if (!Share.ShowYesNoMessageBox("Are you sure you want to delete User ID " + userid + "?", "Delete User"))
                {
                    return false;
                }


                // The publistuserid argument is not used anywhere in this method.
                string locsql = "DELETE FROM USERS WHERE USERID " + Share.NullSearch(userid);
                string loc_errmsg = "";
                if (MDSTransactions.TransactionExecute(locconnection, locsql, ref loc_errmsg))
                {
                    return true;

                }
                else
                {
                    if (!string.IsNullOrWhiteSpace(loc_errmsg))
                    {
                        loc_errmsg += ".";
                    }

                    Share.ShowMessageBox("Could not delete User " + userid + "." + loc_errmsg, "Delete User", MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;

                }

            }
            catch (Exception ex)
            {
                Share.ShowMessageBox("Could not delete User " + userid + "." + ex.Message, "Delete User", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }


        }

        /// <summary>
        /// Builds the review as text rather than through an XML library. It writes an opening
        /// DaveCompareSet tag, the header string, the P1B calculator block and fixed or
        /// review-specific settings tags. Then comes one Var element per entry in
        /// Mvars_export_collection, then Case1 and Case2 tags and the closing tag. Values are
        /// inserted exactly as they are held. On any exception the text built so far is returned
        /// after the message, so callers can receive an incomplete document.
        /// </summary>
        public static string SaveReviewXML(ref Globals myGlobals, ref Review myRevAssess, string adjudstatus, string lastadjuicationdate)
        {

            string localXML = string.Empty;
            string sp1 = "\t"; //1
            string sp2 = "\t\t"; //2
            string sp3 = "\t\t\t";  //3

            string EOL = "\n";

            string thevarname = string.Empty;
            // Sized from Mvars1 but filled in Mvars_export_collection order, so the export
            // collection must not hold more entries than Mvars1. Otherwise the index runs past the
            // end and the catch returns the partial text.
            string[] localvararr = new string[myRevAssess.Mvars1.Count];

            try
            {



                // sp1 to sp3 are one to three tab characters and set the indentation of each
                // nesting level; EOL is a bare line feed.
                localXML = localXML + sp1 + "<DaveCompareSet>" + EOL;

                // The header string is appended as is, so it must carry its own indentation and
                // line ends.
                localXML += myRevAssess.HeaderIDstring;

                // Any IndexOutOfRangeException from the calculator arrays is raised inside
                // SaveReviewP1bCalculatorXML, which has no catch, and is reported by this method's
                // catch.
                localXML += SaveReviewP1bCalculatorXML(myRevAssess.P1b_detail_arr, myRevAssess.P1b_group_detail_arr);//'18.5.1

                localXML = localXML + sp2 + "<Review_Type>RMRR</Review_Type>" + EOL;

                localXML = localXML + sp2 + "<Preferences_Version>N/A</Preferences_Version>" + EOL;
                localXML = localXML + sp2 + "<Preferences_Version_Baseline>N/A</Preferences_Version_Baseline>" + EOL;
                localXML = localXML + sp2 + "<Dictionarydave_Version>N/A</Dictionarydave_Version>" + EOL;
                localXML = localXML + sp2 + "<Adj_Status>" + adjudstatus + "</Adj_Status>" + EOL;
                localXML = localXML + sp2 + "<LastUserId>" + myGlobals.PubUserid + "</LastUserId>" + EOL;
                localXML = localXML + sp2 + "<Adjud_Screenset>" + myRevAssess.Pubscreenset + "</Adjud_Screenset>" + EOL;

                localXML = localXML + sp2 + "<Adjud_Time>" + myRevAssess.Adjudication_time + "</Adjud_Time>" + EOL;
                localXML = localXML + sp2 + "<Adjud_Date>" + lastadjuicationdate + "</Adjud_Date>" + EOL;//'1/9/2018 4:07:58 PM

                localXML = localXML + sp2 + "<Assessment_Reference_Date>" + myRevAssess.Asmt_reference_date + "</Assessment_Reference_Date>" + EOL;

                localXML = localXML + sp2 + "<FilterID>" + myRevAssess.Pubfilterid + "</FilterID>" + EOL;
                localXML = localXML + sp2 + "<Complete_On_Filter>False</Complete_On_Filter>" + EOL;
                localXML = localXML + sp2 + "<Filter_All_Variables>False</Filter_All_Variables>" + EOL;
                localXML = localXML + sp2 + "<Tool_Use_Location>F</Tool_Use_Location>" + EOL;
                localXML = localXML + sp2 + "<Tool_Use_Type>Q</Tool_Use_Type>" + EOL;



                // z starts at -1 and is incremented before use, so the first variable lands in
                // slot 0.
                int z = -1;
                foreach (KeyValuePair<string, ClsVarsShort> kvp in myRevAssess.Mvars_export_collection)
                {
                    // Each export key is looked up in Mvars1; a key missing there throws
                    // KeyNotFoundException, which ends the build through the catch.
                    thevarname = kvp.Key;
                    z++;

                    localvararr[z] = sp2 + "<Var>" + EOL;
                    // The field separator is '^' for types SWB and MDS and a tab for every other
                    // type. Either way each VarData holds 15 fields with 14 separators, and fields
                    // 5, 9 and 12 are always empty. Booleans are written as T or F; for example
                    // export_order 3, ajudval "1" and an empty reason begin "3^1^^".
                    if (!(myRevAssess.Pubtype == "SWB" || myRevAssess.Pubtype == "MDS"))
                    {
                        localvararr[z] += sp3 + "<VarData>" + myRevAssess.Mvars1[thevarname].export_order.ToString() + "\t" + myRevAssess.Mvars1[thevarname].ajudval + "\t" + myRevAssess.Mvars1[thevarname].reason + "\t" +
                            myRevAssess.Mvars1[thevarname].origval + "\t" + string.Empty + "\t" + myRevAssess.Mvars1[thevarname].location + "\t" + myRevAssess.Mvars1[thevarname].matchcnt.ToString() + "\t" + myRevAssess.Mvars1[thevarname].matchcntadjudorig.ToString() + "\t" +
                            string.Empty + "\t" + myRevAssess.Mvars1[thevarname].matchcod + "\t" + myRevAssess.Mvars1[thevarname].matchcodadjudorig +
                            "\t" + string.Empty + "\t" + (myRevAssess.Mvars1[thevarname].displayed_on_screen ? "T" : "F") + "\t" + (myRevAssess.Mvars1[thevarname].include_var_base ? "T" : "F") + "\t" + (myRevAssess.Mvars1[thevarname].include_data_entry_base ? "T" : "F") + "</VarData>" + EOL;


                    }
                    else
                    {
                        localvararr[z] += sp3 + "<VarData>" + myRevAssess.Mvars1[thevarname].export_order.ToString() + "^" + myRevAssess.Mvars1[thevarname].ajudval + "^" + myRevAssess.Mvars1[thevarname].reason + "^" +
                            myRevAssess.Mvars1[thevarname].origval + "^" + string.Empty + "^" + myRevAssess.Mvars1[thevarname].location + "^" + myRevAssess.Mvars1[thevarname].matchcnt.ToString() + "^" + myRevAssess.Mvars1[thevarname].matchcntadjudorig.ToString() + "^" +
                            string.Empty + "^" + myRevAssess.Mvars1[thevarname].matchcod + "^" + myRevAssess.Mvars1[thevarname].matchcodadjudorig +
                            "^" + string.Empty + "^" + (myRevAssess.Mvars1[thevarname].displayed_on_screen ? "T" : "F") + "^" + (myRevAssess.Mvars1[thevarname].include_var_base ? "T" : "F") + "^" + (myRevAssess.Mvars1[thevarname].include_data_entry_base ? "T" : "F") + "</VarData>" + EOL;


                    }
                    // Notes go on their own line between the Vnote tags, prefixed by three tabs
                    // and followed by a line feed.
                    localvararr[z] += sp3 + "<Vnote>" + EOL;
                    localvararr[z] += sp3 + myRevAssess.Mvars1[thevarname].notes + EOL;
                    localvararr[z] += sp3 + "</Vnote>" + EOL;

                    localvararr[z] += sp2 + "</Var>" + EOL;





                }
                // The second loop appends the slots in the order they were filled, and only up to
                // the export count, so any slots beyond it stay unused.
                z = 0;
                while (z <= myRevAssess.Mvars_export_collection.Count - 1)
                {
                    localXML += localvararr[z];
                    z++;
                }
                // Case1 and Case2 always carry id 0 and the same user, time and date as the review
                // itself.
                localXML = localXML + sp2 + "<Case1_ID>0</Case1_ID>" + EOL;
                localXML = localXML + sp2 + "<Case1_User>" + myGlobals.PubUserid + "</Case1_User>" + EOL;
                localXML = localXML + sp2 + "<Case1_Time>" + myRevAssess.Adjudication_time + "</Case1_Time>" + EOL;
                localXML = localXML + sp2 + "<Case1_Date>" + lastadjuicationdate + "</Case1_Date>" + EOL;
                localXML = localXML + sp2 + "<Case2_ID>0</Case2_ID>" + EOL;
                localXML = localXML + sp2 + "<Case2_User>" + myGlobals.PubUserid + "</Case2_User>" + EOL;
                localXML = localXML + sp2 + "<Case2_Time>" + myRevAssess.Adjudication_time + "</Case2_Time>" + EOL;
                localXML = localXML + sp2 + "<Case2_Date>" + lastadjuicationdate + "</Case2_Date>" + EOL;


                localXML = localXML + sp1 + "</DaveCompareSet>" + EOL;
                return localXML;
            }
            catch (Exception ex)
            {
                Share.ShowMessageBox("Could not save review data:" + ex.Message, "SaveReviewXML", MessageBoxButton.OK, MessageBoxImage.Error);
                return localXML;
            }



        }

        /// <summary>
        /// Writes five detail rows (P1BA to P1BE) and then three group rows (P1BA_GROUP to
        /// P1BC_GROUP), as MDSLoadXML.LoadP1bCalculator reads them. Each row holds the seven days,
        /// and each value is followed by '^'.
        /// </summary>
        public static string SaveReviewP1bCalculatorXML(string[,] P1b_detail_arr, string[,] P1b_group_detail_arr)
        {//'18.5.1

            // The arrays are indexed [day, item]. P1b_detail_arr needs at least 7 rows and 5
            // columns, and P1b_group_detail_arr at least 7 rows and 3 columns. There is no catch
            // here, so a smaller array throws to the caller.
            string localXML = string.Empty;

            int i = 0;
            int k = 0;

            string sp3 = "\t\t\t";  //3

            string EOL = "\n";

            string myitems = string.Empty;
            string myitems_group = string.Empty;

            // The wrapper is written with two literal tabs, matching the sp2 level used by
            // SaveReviewXML for its sibling elements.
            localXML = "\t\t<P1B_CALCULATOR>" + EOL;
            //do individual residents first
            for (i = 0; i < 5; i++)
            {

                // The if chain maps the item index to its tag name; i only runs from 0 to 4, so
                // one branch is always taken.
                if (i == 0)
                {
                    myitems = "P1BA";
                }
                else if (i == 1)
                {
                    myitems = "P1BB";
                }
                else if (i == 2)
                {
                    myitems = "P1BC";
                }
                else if (i == 3)
                {
                    myitems = "P1BD";
                }
                else if (i == 4)
                {
                    myitems = "P1BE";
                }



                localXML = localXML + sp3 + "<" + myitems + ">";



                // k runs from 0 to 6, so seven entries are read from column i, e.g. row P1BB reads
                // [0,1] through [6,1].
                for (k = 0; k < 7; k++)
                {
                    // A null or empty entry adds nothing before its '^', so days "1", "" and "2"
                    // begin the row as "1^^2^".
                    localXML = localXML + P1b_detail_arr[k, i] + "^";
                }
                localXML = localXML + "</" + myitems + ">" + EOL;



            }

            //do group items second
            for (i = 0; i < 3; i++)
            {

                // Same mapping for the three group rows, i from 0 to 2.
                if (i == 0)
                {
                    myitems_group = "P1BA_GROUP";
                }
                else if (i == 1)
                {
                    myitems_group = "P1BB_GROUP";
                }
                else if (i == 2)
                {
                    myitems_group = "P1BC_GROUP";
                }



                localXML = localXML + sp3 + "<" + myitems_group + ">";



                for (k = 0; k < 7; k++)
                {
                    // Group rows use the same seven-day, '^'-terminated format as the detail rows,
                    // so a reader can parse both kinds the same way.
                    localXML = localXML + P1b_group_detail_arr[k, i] + "^";
                }
                localXML = localXML + "</" + myitems_group + ">" + EOL;



            }
            localXML = localXML + "\t\t</P1B_CALCULATOR>" + EOL;




            return localXML;

        }

        /// <summary>
        /// Adds or updates one USERS row, depending on inSaveUser.InsertUser. On insert,
        /// MDSReadData.GetUserData is first asked for the user, and a true result means the id is
        /// taken and the insert is refused. Otherwise the row is inserted without a password, and
        /// the password is then set by a separate UPDATE keyed on the same userid. On update,
        /// rights, names and password are set in one statement; userid is only the key and is never
        /// changed.
        /// </summary>
        public static bool SaveUser(string locconnection, Users inSaveUser)
        {

            try
            {
                string locsql = "";
                string loc_errmsg = "";
                if (inSaveUser.InsertUser)
                {
                    // inSaveUser is passed by ref, so whatever GetUserData writes into it is what
                    // the INSERT below uses.
                    if (MDSReadData.GetUserData(locconnection, ref inSaveUser))
                    {
                        Share.ShowMessageBox("User ID = " + inSaveUser.UserId + " already exists and cannot be added.", "Save User", MessageBoxButton.OK, MessageBoxImage.Error);
                        return false;
                    }
                    locsql = @"INSERT INTO USERS (USERID, RIGHTS, FIRSTNAME, LASTNAME)
                            VALUES(" + Share.NullCheck(inSaveUser.UserId) + ", " +
                                       Share.NullCheck(inSaveUser.Rights) + ", " +
                                       Share.NullCheck(inSaveUser.FIRSTNAME) + ", " +
                                       Share.NullCheck(inSaveUser.LASTNAME) + ")";


                    if (!MDSTransactions.TransactionExecute(locconnection, locsql, ref loc_errmsg))
                    {
                        Share.ShowMessageBox("Could not Save User " + inSaveUser.UserId + "." + loc_errmsg, "Save User", MessageBoxButton.OK, MessageBoxImage.Error);
                        return false;

                    }
                    // The password is written in its own statement after the insert, so a failure
                    // here returns false while the row inserted above remains.
                    locsql = "UPDATE USERS SET users.PASSWORD=" + Share.NullCheck(inSaveUser.Password) + " WHERE USERID " + Share.NullSearch(inSaveUser.UserId) + " ";
                    if (!MDSTransactions.TransactionExecute(locconnection, locsql, ref loc_errmsg))
                    {
                        Share.ShowMessageBox("Could not Save User " + inSaveUser.UserId + "." + loc_errmsg, "Save User", MessageBoxButton.OK, MessageBoxImage.Error);
                        return false;

                    }





                }
                else
                {
                    locsql = @"UPDATE USERS SET RIGHTS=" + Share.NullCheck(inSaveUser.Rights) + ",FIRSTNAME = " +
                        Share.NullCheck(inSaveUser.FIRSTNAME) + ",LASTNAME = " + Share.NullCheck(inSaveUser.LASTNAME) +
                         ",users.PASSWORD = " + Share.NullCheck(inSaveUser.Password) + " WHERE USERID " + Share.NullSearch(inSaveUser.UserId) + " ";

                    if (!MDSTransactions.TransactionExecute(locconnection, locsql, ref loc_errmsg))
                    {
                        Share.ShowMessageBox("Could not Save User " + inSaveUser.UserId + "." + loc_errmsg, "Save User", MessageBoxButton.OK, MessageBoxImage.Error);
                        return false;

                    }

                }

                return true;


            }
            catch (Exception ex)
            {
                Share.ShowMessageBox("Could not save User " + inSaveUser.UserId + "." + ex.Message, "Save User", MessageBoxButton.OK, MessageBoxImage.Error);

                return false;
            }


        }

        /// <summary>
        /// Inserts or updates the EXPORT row for the review's assessment, depending on
        /// Pubadd_record, using the review's DictDataConn rather than a Globals connection. Both
        /// branches write the same status, XML, adjudication date, time, user and filter fields.
        /// Only the insert also writes the assessment id, QID and '0' into ORIGREAB and REABREAB.
        /// </summary>
        public static bool AddUpdateReview(ref Globals myglobals, ref Review myRevAssess, string instatus)
        {

            string loc_sql = "";

            string loc_errmsg = string.Empty;

            string incumtime = string.Empty;




            try
            {
                // MDSReview.TimeCalc combines the time from Clock_start_date to now with the
                // stored Totcumtime; the result is written as adjudication_time in both branches.
                incumtime = MDSReview.TimeCalc(myRevAssess.Clock_start_date, DateTime.Now, myRevAssess.Totcumtime);
                if (myRevAssess.Pubadd_record)
                {
                    loc_sql = "INSERT INTO EXPORT (fu_asmt_id,QID,ORIGREAB,REABREAB,STATUS,XML," +
                        "ADJUDICATION_DATE,ADJUDICATION_TIME,ADJUDICATION_USERID,FILTERID,COMPLETE_ON_FILTER,FILTER_ON_ALL_VARIABLES) VALUES (";
                    loc_sql = loc_sql + "'" + SqlText(myRevAssess.Pubassessment_id) + "',";
                    loc_sql = loc_sql + Share.NullCheck(myRevAssess.Pubqid) + ",'0','0',";
                    loc_sql = loc_sql + Share.NullCheck(instatus) + ",";
                    loc_sql = loc_sql + Share.NullCheck(myRevAssess.Xmldata) + ",";
                    // Today's date is formatted as yyyyMMdd and then passed through
                    // Share.DateFormat before NullCheck quotes it.
                    loc_sql = loc_sql + Share.NullCheck(Share.DateFormat(DateTime.Now.ToString("yyyyMMdd"))) + ",";
                    loc_sql = loc_sql + Share.NullCheck(incumtime) + ",";
                    loc_sql = loc_sql + Share.NullCheck(myglobals.PubUserid) + ",";
                    // An empty filter id is written as Null. Otherwise SqlNumber writes the
                    // number, so "12" becomes 12, while a non-numeric id such as "x" also becomes
                    // Null.
                    if (string.IsNullOrEmpty(myRevAssess.Pubfilterid))
                    {
                        loc_sql = loc_sql + "Null,";
                    }
                    else
                    {
                        loc_sql += SqlNumber(myRevAssess.Pubfilterid) + ",";
                    }
                    // Both boolean settings are stored as 1 or 0.
                    if (myRevAssess.Complete_on_filter)
                    {
                        loc_sql = loc_sql + "1,";
                    }
                    else
                    {
                        loc_sql = loc_sql + "0,";
                    }
                    if (myRevAssess.Filter_on_all_variables)
                    {
                        loc_sql = loc_sql + "1)";
                    }
                    else
                    {
                        loc_sql = loc_sql + "0)";
                    }

                }
                else
                {
                    loc_sql = @"UPDATE export SET STATUS = " + Share.NullCheck(instatus);
                    loc_sql = loc_sql + @",XML = " + Share.NullCheck(myRevAssess.Xmldata);
                    loc_sql = loc_sql + @", adjudication_date = " + Share.NullCheck(Share.DateFormat(DateTime.Now.ToString("yyyyMMdd")));

                    loc_sql = loc_sql + @", adjudication_time = " + Share.NullCheck(incumtime);

                    loc_sql = loc_sql + @", adjudication_userid = " + Share.NullCheck(myglobals.PubUserid);
                    if (string.IsNullOrEmpty(myRevAssess.Pubfilterid))
                    {
                        loc_sql = loc_sql + ", filterid=Null";
                    }
                    else
                    {
                        loc_sql += ", filterid=" + SqlNumber(myRevAssess.Pubfilterid);
                    }
                    if (myRevAssess.Complete_on_filter)
                    {
                        loc_sql = loc_sql + ", complete_on_filter=1";
                    }
                    else
                    {
                        loc_sql = loc_sql + ", complete_on_filter=0";
                    }
                    if (myRevAssess.Filter_on_all_variables)
                    {
                        loc_sql = loc_sql + ", filter_on_all_variables=1";
                    }
                    else
                    {
                        loc_sql = loc_sql + ", filter_on_all_variables=0";
                    }

                    // The update is keyed on fu_asmt_id alone, so it changes every EXPORT row with
                    // that id.
                    loc_sql = loc_sql + " WHERE fu_asmt_id = '" + SqlText(myRevAssess.Pubassessment_id) + "' ";

                }

                if (MDSTransactions.TransactionExecute(myRevAssess.DictDataConn, loc_sql, ref loc_errmsg))
                {
                }
                else
                {
                    // The user is told to shorten notes when the error text contains "complex", and
                    // is shown the error otherwise.
                    if (loc_errmsg.Contains("complex"))
                    {
                        Share.ShowMessageBox((myRevAssess.Pubadd_record ? "Could not insert review for assessment" : "Could not update review for assessment ") + myRevAssess.Pubassessment_id + ". You have added too much data to the notes for all of the items. You must reduce the amount of data saved in the notes to save the data.", "Insert Review Record", MessageBoxButton.OK, MessageBoxImage.Error);
                        return false;
                    }
                    Share.ShowMessageBox((myRevAssess.Pubadd_record ? "Could not insert review for assessment" : "Could not update review for assessment ") + myRevAssess.Pubassessment_id + "." + loc_errmsg, "Insert Review Record", MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                Share.ShowMessageBox((myRevAssess.Pubadd_record ? "Could not insert review for assessment" : "Could not update review for assessment ") + myRevAssess.Pubassessment_id + "." + ex.Message, "Insert Review Record", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }


        }


        /// <summary>
        /// Inserts or updates one FILTERS row, depending on AddFilterRecord, on the QCDataConn
        /// connection. The row holds description, screen list, field-name list and the filter type
        /// in filter_rule1, where type "MDS" is stored through NullCheck of an empty string.
        /// Updates are keyed on the trimmed name, and name is not in the SET list, so a filter
        /// cannot be renamed here. A null FilterName or FilterDescription makes Trim throw, and the
        /// catch reports it.
        /// </summary>
        public static bool AddUpdateFilters(ref Globals myglobals, ref FilterMaintenanceItem myFilter, ref string thefilterid)
        {

            string loc_sql = string.Empty;


            string loc_errmsg = string.Empty;


            string versiongroup = string.Empty;
            try
            {

                if (!(myFilter.Pubtype == "SWB" || myFilter.Pubtype == "MDS30"))
                {
                    versiongroup = string.Empty;
                }





                if (myFilter.AddFilterRecord)
                {

                    // ScreenListString and FieldnameListString are stored through their ToString
                    // text.
                    loc_sql = "INSERT INTO FILTERS (name,description,filter_forms, filter_fieldnames, filter_rule1) VALUES (";
                    loc_sql = loc_sql + Share.NullCheck(myFilter.FilterName.Trim()) + "," + Share.NullCheck(myFilter.FilterDescription.Trim());
                    loc_sql = loc_sql + "," + Share.NullCheck(myFilter.ScreenListString.ToString()) + "," + Share.NullCheck(myFilter.FieldnameListString.ToString()) + "," + Share.NullCheck(myFilter.Pubtype.Trim() == "MDS" ? "" : myFilter.Pubtype.Trim()) + ")";
                }
                else
                {
                    loc_sql = "UPDATE FILTERS SET ";
                    loc_sql = loc_sql + " description=" + Share.NullCheck(myFilter.FilterDescription.Trim());
                    loc_sql = loc_sql + " ,filter_forms=" + Share.NullCheck(myFilter.ScreenListString.ToString());
                    loc_sql = loc_sql + " ,filter_fieldnames=" + Share.NullCheck(myFilter.FieldnameListString.ToString());
                    // filter_rule1 stores the filter's type, Null for MDS, as LoadFiltersData reads it.
                    loc_sql = loc_sql + " ,filter_rule1=" + Share.NullCheck(myFilter.Pubtype.Trim() == "MDS" ? "" : myFilter.Pubtype.Trim());
                    loc_sql = loc_sql + " where name " + Share.NullSearch(myFilter.FilterName.Trim());


                }


                if (MDSTransactions.TransactionExecute(myglobals.QCDataConn, loc_sql, ref loc_errmsg))
                {

                }
                else
                {

                    Share.ShowMessageBox((myFilter.AddFilterRecord ? "Could not insert filter " : "Could not update filter ") + myFilter.FilterName + "." + loc_errmsg, "Add/Update Filter Record", MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;


                }
                // After an insert, the new id is read back as the largest newid in FILTERS and
                // returned through thefilterid. Appending string.Empty turns a null result into
                // "".
                if (myFilter.AddFilterRecord)
                {
                    thefilterid = (MDSReadData.GetSingleValue(myglobals.QCDataConn, "select max(newid) as thevalue from filters", "")) + string.Empty;
                }





                return true;



            }
            catch (Exception ex)
            {
                Share.ShowMessageBox((myFilter.AddFilterRecord ? "Could not insert filter " : "Could not update filter ") + myFilter.FilterName.Trim() + "." + ex.Message, "Add/Update Filter Record", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }



        }

        /// <summary>
        /// Copies the review's screen set name, screens, mdstandu and mdsfacop onto the ASSESSMENT
        /// row with the review's assessment id, using DictDataConn.
        /// </summary>
        public static bool UpdateAssessment(ref Globals myglobals, ref Review myRevAssess)
        {
            string locsql = "";
            string loc_errmsg = string.Empty;
            try
            {
                locsql = "UPDATE assessment SET screensetname = " + Share.NullCheck(myRevAssess.Pubscreenset) + ", screens=" + Share.NullCheck(myRevAssess.Pubscreens) + ",mdstandu=" + Share.NullCheck(myRevAssess.Pubmdstandu) + ",mdsfacop=" + Share.NullCheck(myRevAssess.Pubmdsfacop) + " WHERE fu_asmt_id='" + SqlText(myRevAssess.Pubassessment_id) + "'";


                if (MDSTransactions.TransactionExecute(myRevAssess.DictDataConn, locsql, ref loc_errmsg))
                {

                }
                else
                {
                    Share.ShowMessageBox("Could not update assessment " + myRevAssess.Pubassessment_id + ". " + loc_errmsg, "Update Assessment Record", MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;

                }
                return true;
            }
            catch (Exception ex)
            {
                Share.ShowMessageBox("Could not update assessment " + myRevAssess.Pubassessment_id + "." + ex.Message, "Update Assessment Record", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }

        /// <summary>
        /// Turns flat tag/value XML into one INSERT or one UPDATE on tablename. It scans tags from
        /// the start of xml until a tag named TABLE or the end of the text. Each tag name becomes a
        /// column, and its text, or a non-empty value for the same tag from overwrite, becomes the
        /// value. Columns are checked by IsColumnName. For an update, locwhere is appended after
        /// WHERE unchanged, and tablename is used as given.
        /// </summary>
        public static bool UpdateInsertTableFromXML(string locconnection, string tablename, string xml, string overwrite, bool insert,
          string locwhere //where for update only
            )
        {

            string locaction = "";
            ArrayList locelement = new ArrayList();
            ArrayList locdata = new ArrayList();
            string locval = "";
            var location = (long)0;
            long location2, h;
            string thetag;
            int i;
            string thefield;
            string mysql;
            string loc_errmsg = "";
            string thevalues = "";
            string thefieldvalues = "";
            // Columns in this list are written as bare numbers when their value parses as a long.
            // Every field name is wrapped in semicolons here so a match has to be a whole name.
            string thevaluelist =
                ";workloadid;concurrent_assessment;FILTERID;COMPLETE_ON_FILTER;FILTER_ON_ALL_VARIABLES;";
            string thesubstr;
            try
            {

                while (true)

                {
                    // The search starts at location + 1, so a '<' at index 0 is never read as a
                    // field. After each value, location points at that value's closing tag, so the
                    // '<' of "</tag>" is skipped too. For example "<ROW><a>1</a><TABLE>" reads
                    // only a = "1" and then stops at TABLE.
                    location2 = xml.ToString().IndexOf("<", (int)location + 1); //start of tag
                    // IndexOf returns -1 when no '<' is left, which ends the scan; 0 cannot come
                    // back because the search starts past index 0.
                    if (location2 <= 0)
                    {
                        break;
                    }
                    h = xml.ToString().IndexOf(">", (int)location2); //end of tag
                    // thetag is the text between '<' and the next '>', so attributes or a
                    // self-closing slash would become part of the name, and IsColumnName would
                    // then reject it.
                    thetag = xml.Substring((int)(location2 + 1), (int)(h - location2 - 1));

                    if (thetag == "TABLE")
                    {
                        break;
                    }



                    // A missing closing tag gives -1 here; the Substring below then gets a
                    // negative length and throws, and the catch reports it.
                    location = xml.ToString().IndexOf("</" + thetag + ">", (int)h);
                    // The overwrite value wins only when it is non-empty, so overwrite can replace
                    // a value but cannot blank one out.
                    thesubstr = XMLHelper.GetXMLString(overwrite, thetag);
                    if (thesubstr != "")
                    {
                        locval = thesubstr;

                    }
                    else
                    {
                        locval = xml.Substring((int)(h + 1), (int)(location - h - 1));
                    }



                    locelement.Add(thetag);
                    locdata.Add(locval);

                    //stop at the table name tag so the following xml data is used (ExecuteXMLSQL)

                }







                if (insert)
                {
                    locaction = "insert";
                    mysql = " INSERT INTO " + tablename + " ";
                }
                else
                {
                    locaction = "update";
                    mysql = " UPDATE " + tablename + " ";
                }

                for (i = 0; i <= locelement.Count - 1; i++)
                {

                    thefield = locelement[i].ToString();
                    locval = locdata[i].ToString();

                    // Any name with characters other than letters, digits or underscore stops the
                    // whole statement before any SQL is built.
                    if (!IsColumnName(thefield))
                    {
                        throw new ArgumentException("Invalid column name " + thefield + ".");
                    }

                    // The match is case-sensitive and whole-name: "FILTERID" is written as a
                    // number when numeric, while "filterid" still goes through NullCheck.
                    if (!(thevaluelist.Contains(";" + thefield + ";")))
                    {
                        locval = Share.NullCheck(locval);
                    }
                    else if (long.TryParse(locval.Trim(), out long numval))
                    {
                        locval = numval.ToString();
                    }
                    else
                    {
                        locval = Share.NullCheck(locval);
                    }


                    // Insert collects names and values in two parallel lists; update collects
                    // name=value pairs in one.
                    if (insert)
                    {
                        thevalues = thevalues + thefield + ",";
                        thefieldvalues = thefieldvalues + locval + ",";
                    }
                    else
                    {
                        thevalues = thevalues + thefield + "=" + locval + ",";
                    }



                }
                // Remove last comma and add tablename,values

                thevalues = thevalues.Substring(0, thevalues.Length - 1);

                // If no field was read, thevalues is empty and the trailing-comma Substring above
                // throws with a length of -1, which the catch reports as an insert or update
                // failure.
                if (insert)
                {
                    thefieldvalues = thefieldvalues.Substring(0, thefieldvalues.Length - 1);

                    mysql = mysql + "(" + thevalues + ") VALUES(" + thefieldvalues + ") ";
                }
                else
                {
                    mysql = mysql + " SET " + thevalues + " WHERE " + locwhere;
                }





                if (MDSTransactions.TransactionExecute(locconnection, mysql, ref loc_errmsg))
                {
                    return true;
                }

                Share.ShowMessageBox("Could not " + locaction + "  record into table " + tablename + "." + loc_errmsg, "Update Export XML Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;

            }

            catch (Exception ex)
            {
                Share.ShowMessageBox("Could not " + locaction + " record into table " + tablename + "." + ex.Message, "Update Export XML Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }

        }

        /// <summary>
        /// Deletes one FILTERS row by its newid after a Yes/No prompt; answering No returns false
        /// with nothing run.
        /// </summary>
        public static bool DeleteFilter(string locconn, string name, string filterid)
        {
            string loc_errmsg = string.Empty;
            string loc_sql = string.Empty;


            try
            {
                if (!Share.ShowYesNoMessageBox("Are you sure you want to delete filter " + name + "?", "Delete Filter"))
                {
                    return false;
                }

                // SqlNumber writes a numeric id as a bare number and anything else as Null.
                loc_sql = "DELETE FROM FILTERS WHERE newid = " + SqlNumber(filterid);

                if (MDSTransactions.TransactionExecute(locconn, loc_sql, ref loc_errmsg))
                {
                    return true;
                }
                else
                {
                    // The period is added only when there is error text, as in DeleteAssessment.
                    if (!String.IsNullOrWhiteSpace(loc_errmsg))
                    {
                        loc_errmsg += ".";
                    }

                    Share.ShowMessageBox("Could not delete filter " + name + "." + loc_errmsg, "Delete Filter Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }
            }

            catch (Exception ex)
            {
                Share.ShowMessageBox("Could not delete filter " + name + ", " + ex.Message, "Delete Filter Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }


        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' SQL literal; "a'b" becomes
        /// "a''b". A null value returns null, and callers then concatenate it as empty.
        /// </summary>
        private static string SqlText(string value)
        {
            return value?.Replace("'", "''");
        }

        /// <summary>
        /// Returns the value as a plain integer when long.TryParse accepts it, otherwise the word
        /// Null. "42" gives 42, and surrounding spaces are allowed by the default parsing, so " 7 "
        /// gives 7. "1.5", null, an empty string and numbers too large for a long all give Null.
        /// </summary>
        private static string SqlNumber(string value)
        {
            return long.TryParse(value, out long number) ? number.ToString() : "Null";
        }

        private static bool IsColumnName(string value)
        {
            // Accepts only a non-empty name made of letters, digits and underscores.
            // char.IsLetterOrDigit also accepts non-ASCII letters. "FILTER_ON_ALL_VARIABLES"
            // passes, while "a b" and "x;y" fail.
            return !string.IsNullOrEmpty(value) && value.All(c => char.IsLetterOrDigit(c) || c == '_');
        }


    }//End public class MDSSaveData
}
