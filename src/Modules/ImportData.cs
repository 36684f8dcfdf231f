/*
 * Reads a fixed-width text file of assessment records line by line and stores each usable record
 * in the database through MDSReadData lookups and MDSSaveData inserts. ImportFile classifies each
 * line with ReviewAssessments.GetAssessmentType and takes facility values either from a header
 * line or from the record itself. It then passes MDS and SWB records to ProccessValidFIMDSString,
 * and records whose type is in the two MDS 3.0 check strings to ProccessValidFIMDS30String. One
 * ImportAssessmentItem is shared across all lines, so facility values and the first imported
 * resident carry forward from line to line. The processors return "OK", "CONTINUE", "CONTINUE_ALL"
 * or "CANCEL". ImportFile uses these to count imports, to remember a yes-to-all choice for
 * duplicates, or to stop.
 */
using MDSQCT.DataModel;
using MDSQCT.HelperClasses;
using MDSQCT.Views;
using System;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;


namespace MDSQCT.Modules
{
    /// <summary>
    /// Holds only static methods; ImportFile is the entry point and calls one of the two Proccess
    /// methods once for each accepted record line.
    /// </summary>
    class ImportData
    {
        #region IMPORT


        //============================== ImportFile ===========================================================
        public static bool ImportFile(Globals myImportGlobals, string ImportFilename, ref String importhic, ref String importlastname)
        {
            // Returns false only when an exception escapes, such as a file that cannot be opened
            // or a line too short for one of the Substring offsets, which throws
            // ArgumentOutOfRangeException. Otherwise it returns true, even when nothing was
            // imported.
            try
            {
                // One row object is reused for every line, so values written for one line, such as
                // FacID, noA0 and FirstImportHIC, stay set for later lines unless something
                // overwrites them.
                ImportAssessmentItem myImportRow = new ImportAssessmentItem();
                string assessment_stringIn = "";
                // Counts only records whose processor returned "OK"; skipped duplicates and lines
                // that were reported and ignored are not counted.
                int nmbData = 0;
                int linecnt = 0;

                string retval = "";
                // Stays empty until a processor returns "CONTINUE_ALL". From then on it is passed
                // to every later call, so further duplicates are skipped without asking.
                String retvalAllOption = "";

                //save import values
                string save_hic = importhic;
                string save_last = importlastname;

                using System.IO.StreamReader myFile = new System.IO.StreamReader(ImportFilename);
                // Cleared before reading so the values handed back reflect only this import. They
                // are restored from the saved copies when an unrecognised record stops the import
                // or when nothing was imported.
                importhic = "";
                importlastname = "";
                do
                {
                    // linecnt counts every line read, blank ones included, so it matches the line
                    // number shown in the messages.
                    linecnt = linecnt + 1;
                    // ReadLine returns null at end of file. That final null pass does nothing
                    // inside the loop, and the do-while condition then ends it.
                    assessment_stringIn = myFile.ReadLine();
                    myImportRow.AssessmentString = assessment_stringIn;
                    // Empty lines are skipped here but are still counted in linecnt.
                    if (assessment_stringIn != null && assessment_stringIn != "")
                    {
                        // Every branch below keys on this value: "MDS", "SWB", a code looked up in
                        // the MDS 3.0 check strings, or "" when the line is not recognised.
                        myImportRow.TheType = ReviewAssessments.GetAssessmentType(assessment_stringIn);

//************* values differ based on byte count of assessments

                        if (assessment_stringIn.Length == 3690 || assessment_stringIn.Length == 3688)
                        {
                            // The length test only chooses which list of record codes the error
                            // names. In both cases an unrecognised non-blank line stops the whole
                            // import, not just that line.
                            if (myImportRow.TheType == "" && assessment_stringIn.Trim() != "")
                            {
                                Share.ShowMessageBox("The record in the file must contain a valid MDS assessment record (NC, NQ, NP, NS, NSD, NO, NOD, ND or NT record) or a valid Swing Bed assessment record (SP, SS, SSD, SO, SOD, SD or ST record).  Check the file. Import cannot continue.", "Error ImportFile", MessageBoxButton.OK, MessageBoxImage.Error);
                                // If earlier lines were already imported, the code after the loop
                                // replaces these restored values with the first imported
                                // resident's values and reports the count.
                                importhic = save_hic;
                                importlastname = save_last;
                                break;
                            }
                        }
                        else
                        {
                            if (myImportRow.TheType == "" && assessment_stringIn.Trim() != "")
                            {
                                Share.ShowMessageBox("The record in the file must contain a valid MDS assessment record (B0, X0, M0, A0 or Z0 record) or a valid Swing Bed assessment record (B3, X3, M3, A3 or Z3 record).  Check the file. Import cannot continue.", "Error ImportFile", MessageBoxButton.OK, MessageBoxImage.Error);
                                importhic = save_hic;
                                importlastname = save_last;
                                break;
                            }
                        }


                        //MDS Import
                        if (myImportRow.TheType == "MDS")
                        {
                            // The facility fallback applies only when the file's first line is not
                            // an A0 header. One row object serves the whole file, so the header's
                            // facility and noA0 hold for every record after it.
                            if (linecnt == 1)  //First record for this import file
                            {
                                // linecnt is 1 only for the file's first physical line, so if that
                                // line is blank this fallback never runs and noA0 is not set here.
                                if (assessment_stringIn.Substring(0, 2) != "A0")
                                {
                                    myImportRow.FacState = "UK";
                                    myImportRow.FacName = "UNKNOWN";
                                    myImportRow.FacID = "UNKNOWN";
                                    myImportRow.noA0 = true;
                                }
                            }
                            // An A0 header supplies the facility for the records after it, and a
                            // later A0 line replaces it. The name is the 30 characters at 45, the
                            // state the 2 at 155, and the ID the 16 at 29.
                            if (assessment_stringIn.Substring(0, 2) == "A0")
                            {
                                myImportRow.FacName = assessment_stringIn.Substring(45, 30).Trim();
                                myImportRow.FacState = assessment_stringIn.Substring(155, 2).Trim();
                                myImportRow.FacID = assessment_stringIn.Substring(29, 16).Trim();
                            }
                            else if (assessment_stringIn.Substring(0, 2) == "Z0")
                            {
                            }
                            else if (assessment_stringIn.Substring(0, 2) == "B0" || assessment_stringIn.Substring(0, 2) == "M0" || assessment_stringIn.Substring(0, 2) == "X0")
                            {
                                // Only records exactly 1812 characters long are processed. Any
                                // other length, 1814 included, is reported and skipped, and the
                                // loop goes on to the next line.
                                if (assessment_stringIn.Length != 1812)
                                {
                                    Share.ShowMessageBox("Line " + linecnt.ToString() + "  in file does not contain valid MDS data for import type (not 1812/1814 or 3688/3690 byte string).  Line will be ignored by import.", "ImportFile", MessageBoxButton.OK, MessageBoxImage.Error);
                                }
                                else
                                {
                                    // Without an A0 header the facility comes from each record
                                    // itself: the ID from the 10 characters at 60, the name from
                                    // the 12 at 233, and the state from the 2 at 1767 (180 +
                                    // 1587). These replace the "UNKNOWN" values set on the first
                                    // line.
                                    if (myImportRow.noA0)
                                    {
                                        myImportRow.FacID = assessment_stringIn.Substring(60, 10).Trim();
                                        myImportRow.FacName = assessment_stringIn.Substring(233, 12).Trim();
                                        myImportRow.FacState = assessment_stringIn.Substring(180 + 1587, 2).Trim();
                                    }
                                    // Characters 2 and 3 give the assessment type. TaxStatus
                                    // becomes "Importing " + that type + " assessment for resident
                                    // " + the trimmed 18 characters at 166, which the duplicate
                                    // message later labels Last Name.
                                    myImportRow.AssessmentType = assessment_stringIn.Substring(2, 2).Trim();
                                    myImportRow.AssessmentStringType = " assessment for resident " + assessment_stringIn.Substring(166, 18).Trim();
                                    myImportRow.TaxStatus = "Importing " + myImportRow.AssessmentType + myImportRow.AssessmentStringType;
                                    // The character at 17 sets the RUG type passed to AddFacility
                                    // and AddAssessment: "U" maps to "A02", and any other
                                    // character, a space included, maps to "A01".
                                    myImportRow.RugType = assessment_stringIn.Substring(17, 1);
                                    if (myImportRow.RugType == "U")
                                    {
                                        myImportRow.RugType = "A02";
                                    }
                                    else
                                    {
                                        myImportRow.RugType = "A01";
                                    }
                                    // retvalAllOption tells the processor whether the user has
                                    // already chosen yes-to-all for duplicates.
                                    retval = ProccessValidFIMDSString(myImportGlobals, myImportRow, retvalAllOption);
                                    // "CONTINUE" matches none of these branches, so a skipped
                                    // duplicate just moves on to the next line. "CANCEL" comes
                                    // back both when the user cancels at a duplicate and when any
                                    // database lookup or insert fails, so either one ends the
                                    // whole import.
                                    if (retval == "OK")
                                    {
                                        nmbData = nmbData + 1;
                                    }
                                    else if (retval == "CONTINUE_ALL")
                                    {
                                        // Once set, it is never reset during this file, so every
                                        // later duplicate returns at once without a dialog.
                                        retvalAllOption = retval;
                                    }
                                    else if (retval == "CANCEL")
                                    {
                                        // Stops reading; later lines are not processed, but the
                                        // count so far is still reported after the loop.
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                if (assessment_stringIn.Trim() != "")
                                {
                                    Share.ShowMessageBox("Line " + linecnt.ToString() + "in file does not contain valid MDS data for import(Each String must contain an A0, X0, B0,M0 in first 2 characters). Line will be ignored by import.", "Import File", MessageBoxButton.OK, MessageBoxImage.Error);
                                }
                            }
                        }
                        // Swing Bed Import
                        else if (myImportRow.TheType == "SWB")
                        {
                            // Swing Bed files follow the same rules as the MDS branch, with the
                            // A3, Z3, B3, X3 and M3 codes taking the place of the MDS ones.
                            if (linecnt == 1)  //First record for this import file
                            {
                                if (assessment_stringIn.Substring(0, 2) != "A3")
                                {
                                    myImportRow.FacState = "UK";
                                    myImportRow.FacName = "UNKNOWN";
                                    myImportRow.FacID = "UNKNOWN";
                                    myImportRow.noA0 = true;
                                }
                            }
                            if (assessment_stringIn.Substring(0, 2) == "A3")
                            {
                                myImportRow.FacName = assessment_stringIn.Substring(45, 30).Trim();
                                myImportRow.FacState = assessment_stringIn.Substring(155, 2).Trim();
                                myImportRow.FacID = assessment_stringIn.Substring(29, 16).Trim();
                            }
                            else if (assessment_stringIn.Substring(0, 2) == "Z3")
                            {
                            }
                            else if (assessment_stringIn.Substring(0, 2) == "B3" || assessment_stringIn.Substring(0, 2) == "X3" || assessment_stringIn.Substring(0, 2) == "M3")
                            {
                                if (assessment_stringIn.Length != 1812)
                                {
                                    Share.ShowMessageBox("Line " + linecnt.ToString() + "  in file does not contain valid MDS data for import type (not 1812/1814 or 3688/3690 byte string).  Line will be ignored by import.", "ImportFile", MessageBoxButton.OK, MessageBoxImage.Error);
                                }
                                else
                                {
                                    // Without an A3 header, FacID and FacName are taken from the
                                    // 12 characters at 218, and the state from the 2 at 1229 (612
                                    // + 617).
                                    if (myImportRow.noA0)  //Not recorded
                                    {
                                        myImportRow.FacID = assessment_stringIn.Substring(218, 12).Trim();
                                        myImportRow.FacName = assessment_stringIn.Substring(218, 12).Trim();
                                        myImportRow.FacState = assessment_stringIn.Substring(612 + 617, 2).Trim();  //Not Mapped
                                    }
                                    myImportRow.AssessmentType = assessment_stringIn.Substring(2, 2).Trim();
                                    myImportRow.AssessmentStringType = " assessment for resident " + assessment_stringIn.Substring(166, 18).Trim();
                                    myImportRow.TaxStatus = "Importing " + myImportRow.AssessmentType + myImportRow.AssessmentStringType;


                                    // Swing Bed records get no RUG type here, so AddFacility and
                                    // AddAssessment receive an empty string.
                                    myImportRow.RugType = "";
                                    retval = ProccessValidFIMDSString(myImportGlobals, myImportRow, retvalAllOption);
                                    if (retval == "OK")
                                    {
                                        nmbData = nmbData + 1;
                                    }
                                    else if (retval == "CONTINUE_ALL")
                                    {
                                        retvalAllOption = retval;
                                    }
                                    else if (retval == "CANCEL")
                                    {
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                // A line that reaches this point is already non-empty, so the
                                // message appears for any record code other than the ones handled
                                // above.
                                if (assessment_stringIn != "")
                                {
                                    Share.ShowMessageBox("Line " + linecnt.ToString() + "  in file does not contain valid MDS data for import type (not 1812/1814 or 3688/3690 byte string).  Line will be ignored by import.", "ImportFile", MessageBoxButton.OK, MessageBoxImage.Error);
                                }
                            }
                        }
                        else if (ReviewAssessments.AssessmentMDS30_Check.Contains(";" + myImportRow.TheType + ";") || ReviewAssessments.AssessmentSWB30_Check.Contains(";" + myImportRow.TheType + ";"))
                        {
                            // Types found in either MDS 3.0 check string use a different layout:
                            // the state is the 2 characters at 34 and the facility ID the 16 at
                            // 36. The name is set to "UNKNOWN" for every record in this branch, so
                            // GetFacilityID matches these records on that name plus the state.
                            myImportRow.FacState = assessment_stringIn.Substring(34, 2).Trim();
                            myImportRow.FacName = "UNKNOWN";
                            myImportRow.FacID = assessment_stringIn.Substring(36, 16).Trim();
                            // Lines starting with "XX" are accepted but neither processed nor
                            // counted.
                            if (assessment_stringIn.Substring(0, 2) == "XX")
                            {
                            }
                            else
                            {
                                // In this layout the assessment type is the 3 characters at 10,
                                // which the duplicate message calls the item subset code, and the
                                // resident name is the 18 characters at 292.
                                myImportRow.AssessmentType = assessment_stringIn.Substring(10, 3).Trim();
                                myImportRow.AssessmentStringType = " assessment for resident " + assessment_stringIn.Substring(292, 18).Trim();
                                myImportRow.TaxStatus = "Importing " + myImportRow.AssessmentType + myImportRow.AssessmentStringType;
                                // The RUG flag sits at 3053 in this layout but maps the same way:
                                // "U" to "A02", anything else to "A01".
                                myImportRow.RugType = assessment_stringIn.Substring(3053, 1);
                                if (myImportRow.RugType == "U")
                                {
                                    myImportRow.RugType = "A02";
                                }
                                else
                                {
                                    myImportRow.RugType = "A01";
                                }
                                // Uses the same return handling as the other two branches.
                                retval = ProccessValidFIMDS30String(myImportGlobals, myImportRow, retvalAllOption);
                                if (retval == "OK")
                                {
                                    nmbData = nmbData + 1;
                                }
                                else if (retval == "CONTINUE_ALL")
                                {
                                    retvalAllOption = retval;
                                }
                                else if (retval == "CANCEL")
                                {
                                    break;
                                }
                            }
                        }
                    }
                } while (assessment_stringIn != null);

                // nmbData is 0 when every line was skipped, was a duplicate or failed, or when the
                // user cancelled before the first success.
                if (nmbData == 0)
                {
                    Share.ShowMessageBox("No assessments imported", "Import File", MessageBoxButton.OK, MessageBoxImage.Error);
                    importhic = save_hic;
                    importlastname = save_last;
                }
                else
                {
                    Share.ShowMessageBox("Import complete.  Number of  assessments imported = " + nmbData.ToString() + ".", "Import File", MessageBoxButton.OK, MessageBoxImage.Information);
                    // "!" tells the main screen that there is no HIC to search by.
                    importhic = string.IsNullOrEmpty(myImportRow.FirstImportHIC) ? "!" : myImportRow.FirstImportHIC;
                    // Falls back to "" when no processor set FirstImportLastname.
                    importlastname = myImportRow.FirstImportLastname ?? "";
                }
                return true;

            }
            catch (Exception e)
            {
                // Any exception inside the try ends up here, including one thrown while reading a
                // line or by a processor. The reader is disposed by its using declaration before
                // this runs.
                Share.ShowMessageBox("Import File" + ImportFilename + " could not be read: " + e.Message + ".", "Error ImportFile", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }
        // ProccessValidFIMDSString

        public static string ProccessValidFIMDSString(Globals myGlobals, ImportAssessmentItem myImportRow, String retValAllOption)
        {
            //parse string MDS to get its Parts
            //Then Get IDs
            string status = "CANCEL";
            // Finds or creates, in this order, the facility, resident, stay and assessment IDs for
            // one MDS or SWB record, because each insert needs the IDs found before it. It then
            // links the assessment to the stay. status starts as "CANCEL", so every early return
            // after an "ERROR" lookup or a failed insert reports cancel, and only a full pass sets
            // "OK". This method does not remove rows it inserted before a later failure.
            string refdate = "";
            string myMessage = "";
            FuYesToAllMsgBox dupAssessmentBox = new FuYesToAllMsgBox();   // Used to controll yes all option for duplicate assessments.
            string st = "";

            myImportRow.AssessmentStringMDS = ""; //this replaces each asterisk with a blank
            // Copying one character at a time keeps the string the same length, so the fixed
            // offsets read below still line up; for example "A*B" becomes "A B".
            for (int i = 0; i <= myImportRow.AssessmentString.Length - 1; i++)
            {
                st = myImportRow.AssessmentString.Substring(i, 1);
                if (st == "*")
                {
                    st = " ";
                }
                myImportRow.AssessmentStringMDS = myImportRow.AssessmentStringMDS + st;
            }

            // Blank facility values get fallbacks first, so GetFacilityID and AddFacility never
            // receive a null or empty name or state.
            if (myImportRow.FacState == null || myImportRow.FacState == "")
            {
                myImportRow.FacState = "UK";
            }
            if (myImportRow.FacID == null || myImportRow.FacID == "")
            {
                myImportRow.FacID = "UKNOWN";
            }
            if (myImportRow.FacName == null || myImportRow.FacName == "")
            {
                myImportRow.FacName = "UKNOWN";
            }
            //Get Facility Id
            myImportRow.Davefac_id = MDSReadData.GetFacilityID(myGlobals.QCDataConn, myImportRow.FacName, myImportRow.FacState);
            // GetFacilityID signals failure with "ERROR" and no match with "". Only the empty case
            // creates a facility, using a new "F" ID from GetNextFIID. FacID is filled in above,
            // but the lookup uses only the name and the state.
            if (myImportRow.Davefac_id == "ERROR")
            {
                return status;
            }
            if (myImportRow.Davefac_id == "")
            {
                myImportRow.Davefac_id = MDSReadData.GetNextFIID(myGlobals.QCDataConn, "F");
                if (!MDSSaveData.AddFacility(myGlobals.QCDataConn, myImportRow.Davefac_id, myImportRow.FacName, myImportRow.FacState, myImportRow.RugType))
                {
                    return status;
                }
            }
            // Resident fields come from the asterisk-free copy. They are the 18 characters at 166
            // (Last Name in the duplicate message), 1 at 187, 8 at 188 (Birth Date), and 12 at
            // 206, which becomes the first-import HIC.
            myImportRow.Loc_aa1c = myImportRow.AssessmentStringMDS.Substring(166, 18);
            myImportRow.Loc_aa2 = myImportRow.AssessmentStringMDS.Substring(187, 1);
            myImportRow.Loc_aa3 = myImportRow.AssessmentStringMDS.Substring(188, 8);
            myImportRow.Mcare_num = myImportRow.AssessmentStringMDS.Substring(206, 12);
            string temp = "";
            // The 8-character date is read year first. For example, "19450317" becomes
            // "03/17/1945", "194503" plus two blanks becomes "03/  /1945", and "1945" plus four
            // blanks becomes "  /  /1945". Any other trimmed length keeps the raw value.
            if (myImportRow.Loc_aa3.Trim().Length == 8)
            {
                temp = myImportRow.Loc_aa3;
                myImportRow.Loc_aa3 = temp.Substring(4, 2) + "/" + temp.Substring(6, 2) + "/" + temp.Substring(0, 4);
            }
            else if (myImportRow.Loc_aa3.Trim().Length == 6)
            {
                temp = myImportRow.Loc_aa3;
                myImportRow.Loc_aa3 = temp.Substring(4, 2) + "/  /" + temp.Substring(0, 4);
            }
            else if (myImportRow.Loc_aa3.Trim().Length == 4)
            {
                temp = myImportRow.Loc_aa3;
                myImportRow.Loc_aa3 = "  /  /" + temp.Substring(0, 4);
            }
            // Loc_aa4 is read only for MDS records; SWB records store an empty value.
            if (myImportRow.TheType == "MDS")
            {
                myImportRow.Loc_aa4 = myImportRow.AssessmentStringMDS.Substring(196, 1);
            }
            else
            {
                myImportRow.Loc_aa4 = "";
            }

            //GET PATIENT ID
            myImportRow.Res_id = MDSReadData.GetPatientID(myGlobals.QCDataConn, myImportRow.Loc_aa1c, myImportRow.Loc_aa2, myImportRow.Loc_aa3, myImportRow.Mcare_num);

            // Follows the same convention as the facility lookup: "ERROR" aborts, and "" creates a
            // resident with a new "P" ID. AddPatient gets false here, while the MDS 3.0 processor
            // passes true.
            if (myImportRow.Res_id == "ERROR")
            {
                return status;
            }
            if (myImportRow.Res_id == "")
            {
                myImportRow.Res_id = MDSReadData.GetNextFIID(myGlobals.QCDataConn, "P");
                if (!MDSSaveData.AddPatient(myGlobals.QCDataConn, myImportRow.Res_id, myImportRow.Loc_aa1c, myImportRow.Loc_aa2, myImportRow.Loc_aa3, myImportRow.Loc_aa4, myImportRow.FacState, myImportRow.AssessmentStringMDS, false))
                {
                    return status;
                }
            }

            //Get Stay ID
            myImportRow.Stay_id = MDSReadData.GetStayID(myGlobals.QCDataConn, myImportRow.Davefac_id, myImportRow.Res_id);
            // The stay is keyed on the facility and resident IDs just found, so it must come after
            // both.
            if (myImportRow.Stay_id == "ERROR")
            {
                return status;
            }
            if (myImportRow.Stay_id == "")
            {
                myImportRow.Stay_id = MDSReadData.GetNextFIID(myGlobals.QCDataConn, "S");
                if (!MDSSaveData.AddStay(myGlobals.QCDataConn, myImportRow.Stay_id, myImportRow.Davefac_id, myImportRow.Res_id))
                {
                    return status;
                }
            }

            if (myImportRow.TheType == "MDS")
            {
                //GET ASSESSMENT ID
                myImportRow.Asmt_id = MDSReadData.GetAssessmentIDMDS(myGlobals.QCDataConn, myImportRow.AssessmentStringMDS, myImportRow.AssessmentStringMDS.Substring(259, 2), myImportRow.AssessmentStringMDS.Substring(261, 1), myImportRow.Res_id, ref refdate);

                // GetAssessmentIDMDS fills refdate through the ref argument. The value is used
                // both in the duplicate message and in AddAssessment.
                myImportRow.Refdate = refdate;
                // A non-empty ID means the assessment already exists. In that case the record is
                // never inserted, and the return value only decides whether the import goes on.
                // The 2 characters at 259 and the 1 at 261 are the reason codes named in the
                // message.
                if (myImportRow.Asmt_id != "")
                {
                    // If yes-to-all was already chosen, the duplicate is skipped without a dialog.
                    if (retValAllOption == "CONTINUE_ALL")
                    {
                        return retValAllOption;
                    }
                    else
                    {
                        myMessage = "Duplicate assessment - ID: Last Name=" + myImportRow.Loc_aa1c.Trim() + ", Birth Date=" + myImportRow.Loc_aa3 + ", Primary Reason For Assessment=" + myImportRow.AssessmentStringMDS.Substring(259, 2) + ", Special Reason for Assessment Code=" + myImportRow.AssessmentStringMDS.Substring(261, 1) + ", Reference Date=" + myImportRow.Refdate + ".  Record will not be imported. \n\nContinue?";
                        dupAssessmentBox.tbxImportDupAssessment.Text = myMessage;
                        dupAssessmentBox.ShowDialog();
                        // Any retAction other than the two continue choices is treated as cancel.
                        if (dupAssessmentBox.retAction == "CONTINUE_ALL")
                        {
                            // The parameter is a by-value copy, so this assignment does not reach
                            // ImportFile; ImportFile keeps the choice by storing the returned
                            // value.
                            retValAllOption = dupAssessmentBox.retAction;
                            return retValAllOption;
                        }
                        else if (dupAssessmentBox.retAction == "CONTINUE")
                        {
                            return "CONTINUE";
                        }
                        else
                        {
                            return "CANCEL";
                        }
                    }
                }
                // Reached only when no existing assessment was found.
                myImportRow.Asmt_id = MDSReadData.GetNextFIID(myGlobals.QCDataConn, "A");
                if (!MDSSaveData.AddAssessment(myGlobals.QCDataConn, myImportRow.Asmt_id, myImportRow.Davefac_id, myImportRow.Res_id, myImportRow.FacState, myImportRow.AssessmentStringMDS, myImportRow.Refdate, myImportRow.RugType, false))
                {
                    return status;
                }
                // Because the row object is shared across lines, the first assessment inserted in
                // the whole import fixes the HIC and last name that ImportFile hands back. It is
                // set before the cross-reference insert, so it stays set even if that insert
                // fails.
                if (string.IsNullOrEmpty(myImportRow.FirstImportLastname))
                {
                    myImportRow.FirstImportHIC = myImportRow.Mcare_num.Trim();
                    myImportRow.FirstImportLastname = myImportRow.Loc_aa1c.Trim();
                }

                // A failure here returns "CANCEL" after the assessment row has already been added.
                if (!MDSSaveData.AddAssessmentXRef(myGlobals.QCDataConn, myImportRow.Asmt_id, myImportRow.Stay_id))
                {
                    return status;
                }
            }
            else if (myImportRow.TheType == "SWB")
            {
                //GET ASSESSMENT ID
                myImportRow.Asmt_id = MDSReadData.GetAssessmentIDSWB(myGlobals.QCDataConn, myImportRow.AssessmentStringMDS, myImportRow.AssessmentStringMDS.Substring(259, 2), myImportRow.AssessmentStringMDS.Substring(261, 1), myImportRow.Res_id, ref refdate);

                // Follows the same sequence as the MDS branch, but the duplicate lookup is
                // GetAssessmentIDSWB, and the message names the character at 261 as the PPS
                // scheduled assessment.
                myImportRow.Refdate = refdate;
                if (myImportRow.Asmt_id != "")
                {
                    if (retValAllOption == "CONTINUE_ALL")
                    {
                        return retValAllOption;
                    }
                    else
                    {
                        myMessage = "Duplicate assessment - ID: Last Name=" + myImportRow.Loc_aa1c.Trim() + ", Birth Date=" + myImportRow.Loc_aa3 + ", Primary Reason For Assessment=" + myImportRow.AssessmentStringMDS.Substring(259, 2) + ",  PPS Scheduled Assessments=" + myImportRow.AssessmentStringMDS.Substring(261, 1) + ", Reference Date=" + myImportRow.Refdate + ".  Record will not be imported. \n\nContinue?";
                        dupAssessmentBox.tbxImportDupAssessment.Text = myMessage;
                        dupAssessmentBox.ShowDialog();
                        if (dupAssessmentBox.retAction == "CONTINUE_ALL")
                        {
                            retValAllOption = dupAssessmentBox.retAction;
                            return retValAllOption;
                        }
                        else if (dupAssessmentBox.retAction == "CONTINUE")
                        {
                            return "CONTINUE";
                        }
                        else
                        {
                            return "CANCEL";
                        }
                    }
                }
                myImportRow.Asmt_id = MDSReadData.GetNextFIID(myGlobals.QCDataConn, "A");
                if (!MDSSaveData.AddAssessment(myGlobals.QCDataConn, myImportRow.Asmt_id, myImportRow.Davefac_id, myImportRow.Res_id, myImportRow.FacState, myImportRow.AssessmentStringMDS, myImportRow.Refdate, myImportRow.RugType, false))
                {
                    return status;
                }
                if (string.IsNullOrEmpty(myImportRow.FirstImportLastname))
                {
                    myImportRow.FirstImportHIC = myImportRow.Mcare_num.Trim();
                    myImportRow.FirstImportLastname = myImportRow.Loc_aa1c.Trim();
                }

                if (!MDSSaveData.AddAssessmentXRef(myGlobals.QCDataConn, myImportRow.Asmt_id, myImportRow.Stay_id))
                {
                    return status;
                }
            }

            status = "OK";
            return status;
        }   // end  ProccessValidFIMDSString

        /// <summary>
        /// Handles one record whose type is in the MDS 3.0 check strings, using the same facility,
        /// resident, stay, assessment and cross-reference sequence and the same return values as
        /// ProccessValidFIMDSString. It reads fields at different offsets, straight from
        /// AssessmentString without replacing asterisks. It passes true to AddPatient and
        /// AddAssessment where the older format passes false.
        /// </summary>
        public static string ProccessValidFIMDS30String(Globals myGlobals, ImportAssessmentItem myImportRow, string retValAllOption)
        {
            //parse string MDS to get its Parts
            //Then Get IDs
            string status = "CANCEL";
            string refdate = "";
            string myMessage = "";
            FuYesToAllMsgBox dupAssessmentBox = new FuYesToAllMsgBox();   // Used to controll yes all option for duplicate assessments.

            // Only empty strings are replaced here; the values ImportFile sets for this layout
            // come from Substring or a literal and are never null.
            if (myImportRow.FacState == "")
            {
                myImportRow.FacState = "UK";
            }

            if (myImportRow.FacID == "")
            {
                myImportRow.FacID = "UKNOWN";
            }

            if (myImportRow.FacName == "")
            {
                myImportRow.FacName = "UKNOWN";
            }

            // Uses the same "ERROR"/"" convention as the other processor. Since ImportFile sets
            // the name to "UNKNOWN" for this layout, facilities here are told apart only by state.
            myImportRow.Davefac_id = MDSReadData.GetFacilityID(myGlobals.QCDataConn, myImportRow.FacName, myImportRow.FacState);
            if (myImportRow.Davefac_id == "ERROR")
            {
                return status;
            }
            if (myImportRow.Davefac_id == "")
            {
                myImportRow.Davefac_id = MDSReadData.GetNextFIID(myGlobals.QCDataConn, "F");
                if (!MDSSaveData.AddFacility(myGlobals.QCDataConn, myImportRow.Davefac_id, myImportRow.FacName, myImportRow.FacState, myImportRow.RugType))
                {
                    return status;
                }
            }
            // Resident fields for this layout are the 18 characters at 292 (Last Name in the
            // duplicate message), 1 at 349, 8 at 350 (Birth Date), and 12 at 322, which becomes
            // the first-import HIC.
            myImportRow.Loc_aa1c = myImportRow.AssessmentString.Substring(292, 18);
            myImportRow.Loc_aa2 = myImportRow.AssessmentString.Substring(349, 1);
            myImportRow.Loc_aa3 = myImportRow.AssessmentString.Substring(350, 8);
            myImportRow.Mcare_num = myImportRow.AssessmentString.Substring(322, 12);
            string temp = "";
            // Uses the same year-first date reshaping as the older format, so "19450317" becomes
            // "03/17/1945".
            if (myImportRow.Loc_aa3.Trim().Length == 8)
            {
                temp = myImportRow.Loc_aa3;
                myImportRow.Loc_aa3 = temp.Substring(4, 2) + "/" + temp.Substring(6, 2) + "/" + temp.Substring(0, 4);
            }
            else if (myImportRow.Loc_aa3.Trim().Length == 6)
            {
                temp = myImportRow.Loc_aa3;
                myImportRow.Loc_aa3 = temp.Substring(4, 2) + "/  /" + temp.Substring(0, 4);
            }
            else if (myImportRow.Loc_aa3.Trim().Length == 4)
            {
                temp = myImportRow.Loc_aa3;
                myImportRow.Loc_aa3 = "  /  /" + temp.Substring(0, 4);
            }

            // Always empty for this layout.
            myImportRow.Loc_aa4 = "";

            //GET PATIENT ID

            myImportRow.Res_id = MDSReadData.GetPatientID(myGlobals.QCDataConn, myImportRow.Loc_aa1c, myImportRow.Loc_aa2, myImportRow.Loc_aa3, myImportRow.Mcare_num);
            if (myImportRow.Res_id == "ERROR")
            {
                return status;
            }
            if (myImportRow.Res_id == "")
            {
                myImportRow.Res_id = MDSReadData.GetNextFIID(myGlobals.QCDataConn, "P");
                if (!MDSSaveData.AddPatient(myGlobals.QCDataConn, myImportRow.Res_id, myImportRow.Loc_aa1c, myImportRow.Loc_aa2, myImportRow.Loc_aa3, myImportRow.Loc_aa4, myImportRow.FacState, myImportRow.AssessmentString, true))
                {
                    return status;
                }
            }

            //Get Stay ID
            myImportRow.Stay_id = MDSReadData.GetStayID(myGlobals.QCDataConn, myImportRow.Davefac_id, myImportRow.Res_id);
            if (myImportRow.Stay_id == "ERROR")
            {
                return status;
            }
            if (myImportRow.Stay_id == "")
            {
                myImportRow.Stay_id = MDSReadData.GetNextFIID(myGlobals.QCDataConn, "S");
                if (!MDSSaveData.AddStay(myGlobals.QCDataConn, myImportRow.Stay_id, myImportRow.Davefac_id, myImportRow.Res_id))
                {
                    return status;
                }
            }

            //GET ASSESSMENT ID

            myImportRow.Asmt_id = MDSReadData.GetAssessmentIDMDS30(myGlobals.QCDataConn, myImportRow.AssessmentString, myImportRow.AssessmentString.Substring(269, 2), myImportRow.AssessmentString.Substring(271, 2), myImportRow.Res_id, ref refdate);
            // The duplicate lookup uses the 2 characters at 269 and the 2 at 271, which the
            // message calls the OBRA and PPS assessment types. refdate comes back through the ref
            // argument.
            myImportRow.Refdate = refdate;
            if (myImportRow.Asmt_id != "")
            {
                if (retValAllOption == "CONTINUE_ALL")
                {
                    return retValAllOption;
                }
                else
                {
                    myMessage = "Duplicate assessment - ID: Last Name=" + myImportRow.Loc_aa1c.Trim() + ", Birth Date=" + myImportRow.Loc_aa3 + ", Item subset code=" + myImportRow.AssessmentString.Substring(10, 3) + ", Type of assessment: OBRA=" + myImportRow.AssessmentString.Substring(269, 2) + ", Type of assessment: PPS=" + myImportRow.AssessmentString.Substring(271, 2) + ", Reference Date=" + myImportRow.Refdate + ".  Record will not be imported. \n\nContinue?";
                    dupAssessmentBox.tbxImportDupAssessment.Text = myMessage;
                    dupAssessmentBox.ShowDialog();
                    if (dupAssessmentBox.retAction == "CONTINUE_ALL")
                    {
                        retValAllOption = dupAssessmentBox.retAction;
                        return retValAllOption;
                    }
                    else if (dupAssessmentBox.retAction == "CONTINUE")
                    {
                        return "CONTINUE";
                    }
                    else
                    {
                        return "CANCEL";
                    }
                }
            }

            myImportRow.Asmt_id = MDSReadData.GetNextFIID(myGlobals.QCDataConn, "A");
            // Stores the raw string, asterisks included, together with the RUG type that
            // ImportFile mapped from the character at 3053.
            if (!MDSSaveData.AddAssessment(myGlobals.QCDataConn, myImportRow.Asmt_id, myImportRow.Davefac_id, myImportRow.Res_id, myImportRow.FacState, myImportRow.AssessmentString, myImportRow.Refdate, myImportRow.RugType, true))
            {
                return status;
            }
            // The first-import values are captured here, before the cross-reference insert, just
            // as in the older format.
            if (string.IsNullOrEmpty(myImportRow.FirstImportLastname))
            {
                myImportRow.FirstImportHIC = myImportRow.Mcare_num.Trim();
                myImportRow.FirstImportLastname = myImportRow.Loc_aa1c.Trim();
            }

            // status becomes "OK" only when the cross-reference insert succeeds.
            if (!MDSSaveData.AddAssessmentXRef(myGlobals.QCDataConn, myImportRow.Asmt_id, myImportRow.Stay_id))
            {
                return status;
            }
            else
            {
                status = "OK";
                return status;
            }
        }   // end  ProccessValidFIMDS30String
    }
}
#endregion
