/*
 * Helper routines for reviewing a stored assessment record against a reviewer's adjudicated
 * values. They open manual and form PDFs from the Documents folder beside the program, add up
 * elapsed review time, and drive the default-items options dialog. They also parse fixed-width
 * record strings for the record type, RUG codes, reference dates and an ADL score with a text
 * explanation. Per variable in a Review's Mvars1 collection, BuildMatchAll calls BuildMatch to set
 * denominator and match counts, which SumItemScore adds into the Review's numerators, while
 * BuildMatchText and GetValidVariables decide agreement and filtering.
 * BuildReviewStringFromCollection rebuilds a fixed-width record by formatting each value through
 * BuildReviewStringValue.
 */
using MDSQCT.DataModel;
using MDSQCT.HelperClasses;
using MDSQCT.UserControls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using static MDSQCT.Modules.ReviewAssessments;

namespace MDSQCT.Modules
{
    /// <summary>
    /// Holds no fields of its own; every method but ReviewAssessmentPostActions is static and
    /// shares state only through the Review, ReviewHelper or list arguments passed to it, so calls
    /// can be made in any order as long as the data they read has been filled in first.
    /// </summary>
    public class MDSReview
    {
        /// <summary>
        /// Opens a manual chapter PDF with the shell's default viewer. The path resolves against
        /// the program's folder, and "INTRO" selects the introduction file.
        /// </summary>
        public static void ViewRAIManual(string section)
        {
            try
            {
                string fileaddr = "";
                // The comparison is exact and case-sensitive, so only the literal "INTRO" picks
                // the introduction file; any other text, including an empty string, is spliced
                // into the section file name after "Section ".
                if (section == "INTRO")
                {
                    fileaddr = Share.QualifyPath(AppDomain.CurrentDomain.BaseDirectory) + "Documents\\MDS 3 0 Chapter 3  Introduction.pdf";
                }
                else
                {
                    fileaddr = Share.QualifyPath(AppDomain.CurrentDomain.BaseDirectory) + "Documents\\MDS 3.0 Chapter 3 Section " + section + ".PDF";
                }

                // Checking first means a missing document gives a reinstall message that names the
                // full path, instead of an error from the shell launch.
                if (!File.Exists(fileaddr))
                {
                    Share.ShowMessageBox("Cannot find file " + fileaddr + ". Re-install software.", "RAI Manual Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    return;
                }

                // UseShellExecute lets the operating system open the PDF with whatever program is
                // associated with the extension, so no viewer path is needed here.
                Process myProcess = new Process();
                myProcess.StartInfo.FileName = fileaddr;
                myProcess.StartInfo.UseShellExecute = true;
                myProcess.Start();
                // Close and Dispose release this Process object's handle only; the viewer that was
                // started keeps running on its own.
                myProcess.Close();
                myProcess.Dispose();

            }
            catch (Exception ex)
            {
                // Any failure while launching, such as no program being associated with PDF files,
                // ends here with a message and no rethrow.
                Share.ShowMessageBox("Error occurred in ViewRAIManual " + ex.Message, "RAI Manual Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }

        }

        /// <summary>
        /// Opens the blank assessment form PDF for a type code. "MDS30" and "SWB30" use filename
        /// unchanged, each numbered pair "MDS30_n"/"SWB30_n" appends the same suffix, and an
        /// unlisted type also leaves filename unchanged. Example: filename "X" with type "SWB30_3"
        /// opens "Documents\X_v1.11.2.PDF" under the program folder. Errors are reported in a
        /// message box and the method returns normally.
        /// </summary>
        public static void ViewRAIForm(string filename, string theType, string version)
        {
            try
            {
                string fileaddr = "";
                if (theType == "MDS30" || theType == "SWB30")
                {
                }
                else if (theType == "MDS30_1" || theType == "SWB30_1")
                {
                    filename = filename + "_v1.00.6";
                }
                else if (theType == "MDS30_2" || theType == "SWB30_2")
                {
                    filename = filename + "_v1.10.4";
                }
                else if (theType == "MDS30_3" || theType == "SWB30_3")
                {
                    filename = filename + "_v1.11.2";
                }
                else if (theType == "MDS30_4" || theType == "SWB30_4")
                {
                    filename = filename + "_v1.12.0";
                }
                else if (theType == "MDS30_5" || theType == "SWB30_5")
                {
                    filename = filename + "_v1.13.0";
                }
                else if (theType == "MDS30_6" || theType == "SWB30_6")
                {
                    filename = filename + "_v1.14.1";
                }
                else if (theType == "MDS30_7" || theType == "SWB30_7")
                {
                    filename = filename + "_v1.15.0";
                }
                else if (theType == "MDS30_8" || theType == "SWB30_8")
                {
                    filename = filename + "_v1.16.1";
                }
                else if (theType == "MDS30_9" || theType == "SWB30_9")
                {
                    // Only the _9 types look at version; it is a substring test, so any version
                    // text containing "9.13.", "9.14." or "9.15." picks the first suffix. A null
                    // version throws here and lands in the catch with a message.
                    if (version.Contains("9.13.") || version.Contains("9.14.") || version.Contains("9.15."))
                    {
                        filename = filename + "_v1.17.2";
                    }
                    else
                    {
                        filename = filename + "_v1.17.1";
                    }
                }
                else if (theType == "MDS30_10" || theType == "SWB30_10")
                {
                    // For the _10 types a filename containing "OSA" takes its own item-set suffix
                    // instead of the numbered one; the test is case-sensitive.
                    if (filename.Contains("OSA"))
                    {
                        filename = filename + "_Item_Set_version_1.0";
                    }
                    else
                        filename = filename + "_v1.18.11";
                }
                else if (theType == "MDS30_11" || theType == "SWB30_11")
                {
                    filename = filename + "_v1.19.1";
                }
                else if (theType == "MDS30_12" || theType == "SWB30_12")
                {
                    filename = filename + "_v1.20.1";
                }
                // The file name always gets an upper-case ".PDF" extension after the suffix chosen
                // above.
                fileaddr = Share.QualifyPath(AppDomain.CurrentDomain.BaseDirectory) + "Documents\\" + filename + ".PDF";

                // A missing form file shows the full path it looked for and returns without
                // launching anything.
                if (!File.Exists(fileaddr))
                {
                    Share.ShowMessageBox("Cannot find file " + fileaddr + ". Re-install software.", "Assessment Form Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    return;
                }

                // Launch works as in ViewRAIManual: the shell opens the file with the associated
                // program, and disposing the Process object does not close the viewer.
                Process myProcess = new Process();
                myProcess.StartInfo.FileName = fileaddr;
                myProcess.StartInfo.UseShellExecute = true;
                myProcess.Start();
                myProcess.Close();
                myProcess.Dispose();

            }
            catch (Exception ex)
            {
                Share.ShowMessageBox("Error occurred in ViewRAIForm " + ex.Message, "Assessment Form Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }

        }

        /// <summary>
        /// Adds the time from timestart to timefinish to the "HH:MM:SS" total loctotcumtime, e.g.
        /// "00:10:00" plus 90 seconds gives "00:11:30". Hours go past 24; a finish before the start
        /// adds nothing, and an empty total counts as "00:00:00".
        /// </summary>
        public static string TimeCalc(DateTime timestart, DateTime timefinish, string loctotcumtime)
        {
            // The input total is kept so that a parse failure returns it unchanged rather than a
            // partial result.
            string tot_time;
            tot_time = loctotcumtime;
            try
            {
                // The total must split into exactly three numeric parts; fewer parts throw
                // IndexOutOfRangeException and non-numbers throw FormatException, both caught
                // below. Extra parts after the third are ignored.
                string[] parts = (string.IsNullOrEmpty(loctotcumtime) ? "00:00:00" : loctotcumtime).Split(':');
                TimeSpan total = new TimeSpan(int.Parse(parts[0]), int.Parse(parts[1]), int.Parse(parts[2]));
                // Equal times also add nothing, so a zero-length session returns the total
                // reformatted, e.g. "0:5:3" comes back as "00:05:03".
                if (timefinish > timestart)
                {
                    total += timefinish - timestart;
                }
                // TotalHours is cast rather than using Hours so whole days fold into the hour
                // count; a span of 1 day 1 hour 3 minutes 4 seconds gives "25:03:04". The "00"
                // format pads to at least two digits and keeps more, so 100 hours prints as "100".
                tot_time = ((int)total.TotalHours).ToString("00") + ":" + total.Minutes.ToString("00") + ":" + total.Seconds.ToString("00");
                return tot_time;
            }
            catch (Exception ex)
            {
                // On failure the user sees a message and the caller gets back the total it passed
                // in, including null if null was passed.
                Share.ShowMessageBox("Error occurred in TimeCalc." + ex.Message, "Error TimeCalc", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                return tot_time;
            }
        }

        /// <summary>
        /// Settles which screen set and screens a review uses, either from fixed defaults or by
        /// letting the user pick them in the ReviewOptions dialog. When in_review is false it first
        /// loads the assessment into selAsmntSettings. Returns false when the data can't be read,
        /// the record type is "SPE", the dialog is cancelled while ReviewOption is empty, or an
        /// exception occurs; otherwise true.
        /// </summary>
        public static bool GetAssessmentDefaultItems(ref Globals myGlobals, ref ReviewHelper selAsmntSettings, bool in_review, bool in_report)
        {
            // Created here so the variable is never unassigned; it is replaced by a fresh dialog
            // before use.
            ReviewOptions aOption = new ReviewOptions();

            try
            {
                // Outside a review the demographic data must be loaded first, because Rectype is
                // derived from the Assessment_string and TheType that this read fills in.
                if (!in_review)
                {
                    //obtain demographic values
                    bool results = MDSReadData.GetAssessmentData(ref selAsmntSettings);
                    if (!results)
                    {
                        return false;
                    }
                    selAsmntSettings.Rectype = GetRecType(selAsmntSettings.Assessment_string, selAsmntSettings.TheType);
                    // An "SPE" record stops the process with false before any screen set is
                    // chosen.
                    if (selAsmntSettings.Rectype == "SPE")
                    {
                        return false;
                    }
                }
                // Uses the non-short-circuit "|", which gives the same result as "||" for two
                // plain bools. The block runs when no screens are stored yet or when called from a
                // review; otherwise the stored choice is kept and true is returned.
                if (selAsmntSettings.Screens == "" | in_review)
                {
                    if (!in_review)
                    {
                        // Marks the settings as a new selection only when they were not already
                        // being reviewed.
                        selAsmntSettings.Add_record = true;
                    }
                    // For plain "SWB" records, discharge ("D") and re-entry ("R") get a fixed
                    // screen set and return without the dialog; any other SWB record type falls
                    // through to the dialog.
                    if (selAsmntSettings.TheType == "SWB")
                    {
                        //no ABAC or EX
                        if (selAsmntSettings.Rectype == "D")
                        {
                            // Inside a review the user is told there is nothing to choose, since
                            // the set is fixed.
                            selAsmntSettings.Screenset = "DISCH1";
                            selAsmntSettings.Screens = "3";
                            if (in_review)
                                Share.ShowMessageBox("No default options to set.", "Default Items", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                            return true;
                        }
                        else if (selAsmntSettings.Rectype == "R")
                        {
                            selAsmntSettings.Screenset = "REENTRY1";
                            selAsmntSettings.Screens = "5";
                            if (in_review)
                                Share.ShowMessageBox("No default options to set.", "Default Items", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                            return true;
                        }
                    }
                    else if (AssessmentMDS30_Check.Contains(";" + selAsmntSettings.TheType + ";") || AssessmentSWB30_Check.Contains(";" + selAsmntSettings.TheType + ";"))
                    {
                        //no ABAC
                        selAsmntSettings.Screenset = "NONE";
                        // MDS 3.0 and SWB 3.0 types preset "NONE" with screens "999". Inside a
                        // review that is final; outside one, record types SPE, ND, NT, SD and ST
                        // return with it, and other record types go on to the dialog with these
                        // values already set.
                        selAsmntSettings.Screens = "999";
                        if (in_review)
                        {
                            Share.ShowMessageBox("No default options to set.", "Default Items", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                            return true;
                        }
                        else if (selAsmntSettings.Rectype == "SPE" || selAsmntSettings.Rectype == "ND" || selAsmntSettings.Rectype == "NT" || selAsmntSettings.Rectype == "SD" || selAsmntSettings.Rectype == "ST")
                        { return true; }
                    }
                    else
                    {
                        // Types that are neither plain "SWB" nor in the 3.0 lists handle discharge
                        // and re-entry like the SWB case above, but with their own screen sets and
                        // counts.
                        if (selAsmntSettings.Rectype == "D")
                        {
                            selAsmntSettings.Screenset = "DISCH2";
                            selAsmntSettings.Screens = "12";
                            if (in_review)
                                Share.ShowMessageBox("No default options to set.", "Default Items", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                            return true;
                        }
                        else if (selAsmntSettings.Rectype == "R")
                        {
                            selAsmntSettings.Screenset = "REENTER";
                            selAsmntSettings.Screens = "13";
                            if (in_review)
                                Share.ShowMessageBox("No default options to set.", "Default Items", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                            return true;
                        }
                    }

                    // The dialog receives the same settings and globals, and its public properties
                    // are filled before ReviewSetup runs.
                    aOption = new ReviewOptions();
                    aOption.myReviewSettings = selAsmntSettings;
                    aOption.myReviewOptionGlobals = myGlobals;

                    // The current facility and standard options are always passed in so the dialog
                    // starts from them.
                    aOption.PubROMdstandu = selAsmntSettings.Mdstandu;
                    aOption.PubROMdsfacop = selAsmntSettings.Mdsfacop;

                    // Only a review preloads the stored screens and screen set; a first-time
                    // selection starts from the dialog's own list.
                    if (in_review)
                    {
                        aOption.PubROScreens = selAsmntSettings.Screens;
                        aOption.PubROScreenSet = selAsmntSettings.Screenset;
                    }

                    // Report callers only change the dialog's title; the rest of the flow is the
                    // same.
                    if (in_report)
                    {
                        aOption.Title = "Report Default Item Set (and Options):";
                    }
                    // ReviewSetup is called after every property above is set; in a review the
                    // settings' Screens and Screenset are then written into the dialog's own
                    // settings object.
                    aOption.ReviewSetup();
                    if (in_review)
                    {
                        aOption.myReviewSettings.Screens = selAsmntSettings.Screens;
                        aOption.myReviewSettings.Screenset = selAsmntSettings.Screenset;
                    }

                    // With nothing selected the first entry is chosen and focused, so confirming
                    // without clicking still yields a screen set.
                    if (aOption.Lstv_ScreenSet.SelectedItems.Count == 0)
                    {
                        aOption.Lstv_ScreenSet.SelectedIndex = 0;
                        aOption.Lstv_ScreenSet.Focus();
                    }

                    // Only an accepted dialog copies its five results back; Rugsfilter is set only
                    // on this path.
                    if (aOption.ShowDialog().Value)
                    {
                        selAsmntSettings.Screens = aOption.PubROScreens;
                        selAsmntSettings.Screenset = aOption.PubROScreenSet;
                        selAsmntSettings.Mdsfacop = aOption.PubROMdsfacop;
                        selAsmntSettings.Mdstandu = aOption.PubROMdstandu;
                        selAsmntSettings.Rugsfilter = aOption.PubRORugsfilter;
                    }
                    else
                    {
                        // A cancelled dialog fails only when no review option is recorded yet;
                        // with one recorded, the old settings stay and true is returned.
                        if (aOption.myReviewSettings.ReviewOption == "")
                        {
                            aOption = null;
                            return false;
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // Any exception, including one from the data read or the dialog, becomes a message
                // and false.
                Share.ShowMessageBox("Could not get default items: " + ex.Message, "GetAssessmentDefaultItems Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                return false;
            }
        }
        /// <summary>
        /// Pulls the record type code out of the fixed-width assessment string, choosing the
        /// position by assessment type. Strings too short for the chosen position throw
        /// ArgumentOutOfRangeException, which this method does not catch.
        /// </summary>
        public static string GetRecType(string assessment_string, string assessment_type)
        {
            string vrectype = "";
            // Both 3.0 lists are ";"-separated, and the type is wrapped in ";" so only whole
            // entries match, not parts of longer codes.
            if (AssessmentMDS30_Check.Contains(";" + assessment_type + ";") || AssessmentSWB30_Check.Contains(";" + assessment_type + ";"))
            {
                // 3.0 types keep three characters starting at index 10, trimmed, so a one- or
                // two-letter code comes back without padding.
                vrectype = assessment_string.Substring(10, 3).Trim();
            }
            else
            {
                if (assessment_type == "SWB")
                {
                    // Plain "SWB" uses the single character at index 2, untrimmed, so a space
                    // there returns " " rather than an empty string.
                    vrectype = assessment_string.Substring(2, 1);
                }
                else
                {
                    // All other types take two characters from index 2 and trim, e.g. "R " becomes
                    // "R".
                    vrectype = assessment_string.Substring(2, 2).Trim();
                }
            }
            return vrectype;

        }
        /// <summary>
        /// Maps the extended screen names that ScreenConversion produces back to their base names,
        /// e.g. "QUART2X" to "QUARTER2" and "DISCH2" to "DISCHARG". The screen number is not
        /// touched.
        /// </summary>
        public static void ScreenConversionReverse(string inscreename, ref string outscreename)
        {
            if (inscreename == "ADMITEX")
            {
                outscreename = "ADMISSIO";
            }
            else if (inscreename == "ANNUALEX")
            {
                outscreename = "ANNUAL";
            }
            else if (inscreename == "QUART1X")
            {
                outscreename = "QUARTER1";
            }
            else if (inscreename == "QUART2X")
            {
                outscreename = "QUARTER2";
            }
            else if (inscreename == "QUART3X")
            {
                outscreename = "QUARTER3";
            }
            else if (inscreename == "QUART4X")
            {
                outscreename = "QUARTER4";
            }
            else if (inscreename == "MPAFBX")
            {
                outscreename = "MPAFB";
            }
            else if (inscreename == "DISCH2")
            {
                outscreename = "DISCHARG";
            }
            else
            {
                // Names with no mapping, including ones that are already base names, pass through
                // unchanged.
                outscreename = inscreename;
            }
        }

        /// <summary>
        /// Sets the review defaults Mdstandu and Mdsfacop from the current Screenset. Mdsfacop is
        /// "3" only for "ADMISSIO" and "0" otherwise. Mdstandu is "T" only when chk_t is true and
        /// the set is not "DISCHARG", "REENTER", "DAVE108" or "MPAFB"; otherwise it is emptied.
        /// Example: "ADMISSIO" with chk_t true gives "T" and "3"; "MPAFB" gives "" and "0" whatever
        /// chk_t is.
        /// </summary>
        public static bool GetDefaultOptions(ref ReviewHelper myReviewSettings, bool chk_t)
        {
            try
            {
                bool chk_s = false;
                bool chk_tt = false;
                // Discharge and re-entry sets leave both flags false, so both options are reset to
                // their empty or zero values.
                if (myReviewSettings.Screenset == "DISCHARG" || myReviewSettings.Screenset == "REENTER")
                {

                }
                else
                {
                    // "DAVE108" is excluded from both options, like the discharge sets.
                    if (myReviewSettings.Screenset != "DAVE108")
                    {
                        if (myReviewSettings.Screenset == "ADMISSIO")
                        {
                            chk_s = true;
                        }
                        // "MPAFB" can never get the "T" option, but it still reaches the checks
                        // above.
                        if (myReviewSettings.Screenset == "MPAFB")
                        {

                        }
                        else
                        {
                            if (chk_t)
                            {
                                chk_tt = true;
                            }
                        }
                    }
                }
                // Both outputs are always written, so any earlier value in the settings is
                // replaced, never kept.
                if (chk_tt)
                {
                    myReviewSettings.Mdstandu = "T";
                }
                else
                {
                    myReviewSettings.Mdstandu = "";
                }
                if (chk_s)
                {
                    myReviewSettings.Mdsfacop = "3";
                }
                else
                {
                    myReviewSettings.Mdsfacop = "0";
                }
                return true;
            }
            catch (Exception ex)
            {
                Share.ShowMessageBox("Error occurred in GetDefaultOptions: " + ex.Message, "Review Options Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                return false;
            }
        }

        /// <summary>
        /// Returns the facility RUG code, three characters at a fixed offset that depends on
        /// whether the type is in a 3.0 list. A null or empty original string, or three blanks,
        /// gives "None"; a string too short for the offset throws ArgumentOutOfRangeException,
        /// which is not caught here.
        /// </summary>
        public static string GetFacilityRUG(ref Review myRevAssess)
        {

            string locrug = string.Empty;

            // Only the original assessment string is read; the review string plays no part in this
            // code.
            if (myRevAssess.Pubassessment_string_original == null || myRevAssess.Pubassessment_string_original == string.Empty)
            {
                locrug = "None";
            }
            else
            {
                if (AssessmentMDS30_Check.Contains(";" + myRevAssess.Pubtype + ";") || AssessmentSWB30_Check.Contains(";" + myRevAssess.Pubtype + ";"))
                {
                    locrug = myRevAssess.Pubassessment_string_original.Substring(1343, 3);
                }
                else
                {
                    locrug = myRevAssess.Pubassessment_string_original.Substring(1219, 3);
                }
            }
            // The returned code is not trimmed, so a partly blank code keeps its spaces; only an
            // all-blank one becomes "None".
            if (locrug.Trim() == string.Empty)
            {
                locrug = "None";
            }
            return locrug;
        }

        /// <summary>
        /// Same as GetFacilityRUG but reads the state RUG code at its own offsets, and also returns
        /// "None" for missing or blank data.
        /// </summary>
        public static string GetStateRUG(ref Review myRevAssess)
        {

            string locrug = string.Empty;

            if (myRevAssess.Pubassessment_string_original == null || myRevAssess.Pubassessment_string_original == string.Empty)
            {
                locrug = "None";
            }
            else
            {
                // 3.0 types read much further into the record than other types, so a shorter
                // record of a 3.0 type throws rather than returning "None".
                if (AssessmentMDS30_Check.Contains(";" + myRevAssess.Pubtype + ";") || AssessmentSWB30_Check.Contains(";" + myRevAssess.Pubtype + ";"))
                {
                    locrug = myRevAssess.Pubassessment_string_original.Substring(3072, 3);
                }
                else
                {
                    locrug = myRevAssess.Pubassessment_string_original.Substring(1224, 3);
                }
            }
            if (locrug.Trim() == string.Empty)
            {
                locrug = "None";
            }
            return locrug;
        }

        /// <summary>
        /// Sends ADL scoring to the routine for the record layout, checking plain "SWB" first, then
        /// the 3.0 lists, then everything else. Always returns true; a failure inside shows its own
        /// message and the result lands only in the Review's ADL fields.
        /// </summary>
        public static bool GetADLScore(ref Review myRevAssess, string OrigORReviewAssess)
        {

            if (myRevAssess.Pubtype == "SWB")
            {
                GetADLsSWB(ref myRevAssess, OrigORReviewAssess);
            }
            else if (AssessmentMDS30_Check.Contains(";" + myRevAssess.Pubtype + ";") || AssessmentSWB30_Check.Contains(";" + myRevAssess.Pubtype + ";"))
            {
                GetADLsMDS30(ref myRevAssess, OrigORReviewAssess);
            }
            else
            {
                GetADLsMDS(ref myRevAssess, OrigORReviewAssess);
            }
            return true;
        }

        /// <summary>
        /// Scores ADL from a fixed-width record. "O" reads Pubassessment_string_original and writes
        /// Fiqc_original_adl and Fiqc_original_explain; any other value reads
        /// Assessment_string_review and writes the review fields. Bed mobility, transfer and toilet
        /// each give 0, 1, 3, 4 or 5 and eating 0 to 3, so totals run from 0 to 18. A null record
        /// throws inside the try, so a message is shown, false is returned and no field is written.
        /// </summary>
        public static bool GetADLsSWB(ref Review myRevAssess, string OrigRevAssessType) //OrigorReviewAssess = "O" orig, "R" review
        {
            string BedMobSelfOrigVal = string.Empty;
            string BedMobResponOrigVal = string.Empty;
            string TransSelfOrigVal = string.Empty;
            string TransResponOrigVal = string.Empty;
            string ToiletSelfOrigVal = string.Empty;
            string ToiletResponOrigVal = string.Empty;
            string EatSelfOrigVal = string.Empty;
            string EatResponOrigVal = string.Empty;
            string plus_oral_feeding = string.Empty;
            string plus_tube_feeding = string.Empty;
            string plus_parent_status = string.Empty;
            string plus_parent_fit = string.Empty;

            try
            {
                int BedMobIndexScore = 0;
                int TransIndexScore = 0;
                int ToiletIndexScore = 0;
                int EatingIndexScore = 0;
                string eat_because = string.Empty;
                string as_relevant = string.Empty;
                string locadlscoretxt = string.Empty;
                string locadlexplaintxt = string.Empty;
                string recstr = string.Empty;
                // Any code other than "O" selects the review string, so callers need not pass
                // exactly "R".
                recstr = OrigRevAssessType == "O" ? myRevAssess.Pubassessment_string_original : myRevAssess.Assessment_string_review;

                // Only records of 1812 or 1814 characters are parsed; the two lengths differ only
                // after the positions read below.
                if (recstr.Length == 1812 || recstr.Length == 1814)
                {
                    BedMobIndexScore = 0; TransIndexScore = 0; ToiletIndexScore = 0; EatingIndexScore = 0;
                    // Each value is one character at a fixed offset, trimmed, so a blank position
                    // becomes an empty string, matches no scoring case, scores 0 and shows as
                    // "Blank" in the explanation.
                    BedMobSelfOrigVal = recstr.Substring(502, 1).Trim();
                    BedMobResponOrigVal = recstr.Substring(503, 1).Trim();
                    TransSelfOrigVal = recstr.Substring(504, 1).Trim();
                    TransResponOrigVal = recstr.Substring(505, 1).Trim();
                    ToiletSelfOrigVal = recstr.Substring(518, 1).Trim();
                    ToiletResponOrigVal = recstr.Substring(519, 1).Trim();
                    EatSelfOrigVal = recstr.Substring(516, 1).Trim();
                    EatResponOrigVal = recstr.Substring(517, 1).Trim();
                    plus_oral_feeding = recstr.Substring(719, 1).Trim();
                    plus_tube_feeding = recstr.Substring(718, 1).Trim();
                    plus_parent_status = recstr.Substring(727, 1).Trim();
                    plus_parent_fit = recstr.Substring(728, 1).Trim();

                    // Self-performance "-", "0" or "1" scores 1 and "2" scores 3. For "3", "4" or
                    // "8" the support character decides: "-", "0", "1" or "2" scores 4, "3" or "8"
                    // scores 5, and anything else leaves 0. Example: self "4" with support "8"
                    // gives 5.
                    if (BedMobSelfOrigVal == "-" || BedMobSelfOrigVal == "0" || BedMobSelfOrigVal == "1")
                    {  //independent/setup-util-max-total assts          -
                        BedMobIndexScore = 1;
                    }
                    else if (BedMobSelfOrigVal == "2")
                    {   //dependent - never perform                   2..
                        BedMobIndexScore = 3;
                    }
                    else if (BedMobSelfOrigVal == "3" || BedMobSelfOrigVal == "4" || BedMobSelfOrigVal == "8")
                    {  //dependent - none or 1 dep perform             38
                        if (BedMobResponOrigVal == "-" || BedMobResponOrigVal == "0" || BedMobResponOrigVal == "1" || BedMobResponOrigVal == "2")
                        {   //  adult does it entire                        -01.2
                            BedMobIndexScore = 4;
                        }
                        else if (BedMobSelfOrigVal == "3" || BedMobSelfOrigVal == "4" || BedMobSelfOrigVal == "8")
                        {  //dependent - none or 1 dep perform            38
                            if (BedMobResponOrigVal == "3" || BedMobResponOrigVal == "8")
                            {
                                BedMobIndexScore = 5;
                            }
                        }
                    }
                    //TRANSFER INDEX
                    if (TransSelfOrigVal == "-" || TransSelfOrigVal == "0" || TransSelfOrigVal == "1")
                    {  //independent/setup-util-max-total assts          -
                        // Transfer uses the same rule on the next two characters; for example self
                        // "2" gives 3 whatever the support value is.
                        TransIndexScore = 1;
                    }
                    else if (TransSelfOrigVal == "2")
                    {   //dependent - never perform                   2..
                        TransIndexScore = 3;
                    }
                    else if (TransSelfOrigVal == "3" || TransSelfOrigVal == "4" || TransSelfOrigVal == "8")
                    {  //dependent - none or 1 dep perform             38
                        if (TransResponOrigVal == "-" || TransResponOrigVal == "0" || TransResponOrigVal == "1" || TransResponOrigVal == "2")
                        {   //  adult does it entire                        -01.2
                            TransIndexScore = 4;
                        }
                        else if (TransSelfOrigVal == "3" || TransSelfOrigVal == "4" || TransSelfOrigVal == "8")
                        {  //dependent - none or 1 dep perform            38
                            if (TransResponOrigVal == "3" || TransResponOrigVal == "8")
                            {
                                TransIndexScore = 5;
                            }
                        }
                    }
                    //TOILET INDEX
                    if (ToiletSelfOrigVal == "-" || ToiletSelfOrigVal == "0" || ToiletSelfOrigVal == "1")
                    {  //independent/setup-util-max-total assts          -
                        // Toilet use follows the same rule, read from offsets after the eating
                        // pair.
                        ToiletIndexScore = 1;
                    }
                    else if (ToiletSelfOrigVal == "2")
                    {   //dependent - never perform                   2..
                        ToiletIndexScore = 3;
                    }
                    else if (ToiletSelfOrigVal == "3" || ToiletSelfOrigVal == "4" || ToiletSelfOrigVal == "8")
                    {  //dependent - none or 1 dep perform             38
                        if (ToiletResponOrigVal == "-" || ToiletResponOrigVal == "0" || ToiletResponOrigVal == "1" || ToiletResponOrigVal == "2")
                        {   //  adult does it entire                        -01.2
                            ToiletIndexScore = 4;
                        }
                        else if (ToiletSelfOrigVal == "3" || ToiletSelfOrigVal == "4" || ToiletSelfOrigVal == "8")
                        {  //dependent - none or 1 dep perform            38
                            if (ToiletResponOrigVal == "3" || ToiletResponOrigVal == "8")
                            {
                                ToiletIndexScore = 5;
                            }
                        }
                    }
                    //EATING INDEX
                    as_relevant = "   (Relevant values 29a=" + (plus_tube_feeding == string.Empty ? "Blank" : plus_tube_feeding) + ", 29b=" + (plus_oral_feeding == string.Empty ? "Blank" : plus_oral_feeding) + ", 30a=" + (plus_parent_status == string.Empty ? "Blank" : plus_parent_status) + ",30b=" + (plus_parent_fit == string.Empty ? "Blank" : plus_parent_fit) + ", 23cA=" + (EatSelfOrigVal == string.Empty ? "Blank" : EatSelfOrigVal) + ")\n";
                    // Feeding items are tested before the eating self-performance: a tube-feeding
                    // "1" gives 3 outright, and the other items are then only listed as extra
                    // context.
                    if (plus_tube_feeding == "1") //2.20d1  29a
                    {
                        EatingIndexScore = 3;
                        eat_because = "29a = 1";
                        as_relevant = "   (Other relevant values 29b=" + (plus_oral_feeding == string.Empty ? "Blank" : plus_oral_feeding) + ", 30a=" + (plus_parent_status == string.Empty ? "Blank" : plus_parent_status) + ",30b=" + (plus_parent_fit == string.Empty ? "Blank" : plus_parent_fit) + ", 23cA=" + (EatSelfOrigVal == string.Empty ? "Blank" : EatSelfOrigVal) + ")\n";
                    }
                    else if (plus_oral_feeding == "1") //29b
                    {
                        // With oral feeding "1", a status of "3" or "4" gives 3, and a status of
                        // "2" gives 3 only if the fit character is "2" through "5"; any other
                        // combination leaves the score at 0 for the fallback below.
                        if (plus_parent_status == "3" || plus_parent_status == "4")
                        {
                            EatingIndexScore = 3;
                            eat_because = "29b = 1 and 30a = " + plus_parent_status;
                            as_relevant = "   (Other relevant values 29a=" + (plus_tube_feeding == string.Empty ? "Blank" : plus_tube_feeding) + ", 30b=" + (plus_parent_fit == string.Empty ? "Blank" : plus_parent_fit) + ", 23cA=" + (EatSelfOrigVal == string.Empty ? "Blank" : EatSelfOrigVal) + ")\n";
                        }
                        else if (plus_parent_status == "2")
                        {
                            if (plus_parent_fit == "2" || plus_parent_fit == "3" || plus_parent_fit == "4" || plus_parent_fit == "5")
                            {
                                EatingIndexScore = 3;
                                eat_because = "29b = 1 and 30a = 2 and K6b = " + plus_parent_fit;
                                as_relevant = "   (Other relevant values 29a=" + (plus_tube_feeding == string.Empty ? "Blank" : plus_tube_feeding) + ", 23cA=" + (EatSelfOrigVal == string.Empty ? "Blank" : EatSelfOrigVal) + ")\n";
                            }
                        }
                    }
                    // Reached only when no feeding rule applied: self "-", "0" or "1" gives 1, "2"
                    // gives 2, and "3", "4" or "8" gives 3. If nothing matches, the score stays 0,
                    // the reason stays empty and the full relevant-values text built earlier is
                    // kept.
                    if (EatingIndexScore == 0)
                    {
                        if (EatSelfOrigVal == "-" || EatSelfOrigVal == "0" || EatSelfOrigVal == "1") // 23cA EATING
                        {
                            EatingIndexScore = 1;
                            eat_because = "23cA = " + EatSelfOrigVal;
                        }
                        else if (EatSelfOrigVal == "2")
                        {
                            EatingIndexScore = 2;
                            eat_because = "23cA = " + EatSelfOrigVal;
                        }
                        else if (EatSelfOrigVal == "3" || EatSelfOrigVal == "4" || EatSelfOrigVal == "8")
                        {
                            EatingIndexScore = 3;
                            eat_because = "23cA = " + EatSelfOrigVal;
                        }
                        // as_relevant is rewritten so it lists only the feeding values that did
                        // not decide the score.
                        if (EatingIndexScore != 0)
                        {
                            as_relevant = "   (Other relevant values 29a=" + (plus_tube_feeding == string.Empty ? "Blank" : plus_tube_feeding) + ", 29b=" + (plus_oral_feeding == string.Empty ? "Blank" : plus_oral_feeding) + ", 30a=" + (plus_parent_status == string.Empty ? "Blank" : plus_parent_status) + ",30b=" + (plus_parent_fit == string.Empty ? "Blank" : plus_parent_fit) + ")\n";
                        }
                    }

                    // Plain sum of the four areas, e.g. bed 4 + transfer 1 + toilet 3 + eating 3 =
                    // 11, kept as text so the same fields can hold "N/A".
                    int locadlscore = BedMobIndexScore + TransIndexScore + ToiletIndexScore + EatingIndexScore;
                    locadlscoretxt = locadlscore + "";
                    // The explanation is tab-indented text: one line per area naming the
                    // characters it used ("Blank" for empty), the relevant-values line, then the
                    // total written out term by term.
                    locadlexplaintxt = "\t" + "\t" + "Bed Mobility Index Score" + "\t" + "=" + BedMobIndexScore + " BECAUSE 23aa=" + (BedMobSelfOrigVal == string.Empty ? "Blank" : BedMobSelfOrigVal) + ", 23ab=" + (BedMobResponOrigVal == string.Empty ? "Blank" : BedMobResponOrigVal) + "\n";
                    locadlexplaintxt = locadlexplaintxt + "\t" + "\t" + "Transfer Index Score" + "\t" + "=" + TransIndexScore + " BECAUSE 23ba=" + (TransSelfOrigVal == string.Empty ? "Blank" : TransSelfOrigVal) + ", 23bb=" + (TransResponOrigVal == string.Empty ? "Blank" : TransResponOrigVal) + "\n";
                    locadlexplaintxt = locadlexplaintxt + "\t" + "\t" + "Toilet Use Index Score" + "\t" + "=" + ToiletIndexScore + " BECAUSE 23da=" + (ToiletSelfOrigVal == string.Empty ? "Blank" : ToiletSelfOrigVal) + ", 23db=" + (ToiletResponOrigVal == string.Empty ? "Blank" : ToiletResponOrigVal) + "\n";
                    locadlexplaintxt = locadlexplaintxt + "\t" + "\t" + "Eating Index Score" + "\t" + "\t" + "=" + EatingIndexScore + " BECAUSE " + (EatingIndexScore == 0 ? " " : eat_because) + "\n";
                    locadlexplaintxt = locadlexplaintxt + "\t" + "\t" + as_relevant + "\n";
                    locadlexplaintxt = locadlexplaintxt + "\n" + "\t" + "\t" + "ADL Index Score (" + locadlscoretxt + ")= " + "\n";
                    locadlexplaintxt = locadlexplaintxt + "\t" + "\t" + "   Bed Mobility Index Score (" + BedMobIndexScore + ") + " + "\n";
                    locadlexplaintxt = locadlexplaintxt + "\t" + "\t" + "   Transfer Index Score (" + TransIndexScore + ") +" + "\n";
                    locadlexplaintxt = locadlexplaintxt + "\t" + "\t" + "   Toilet Index Score (" + ToiletIndexScore + ") + " + "\n";
                    locadlexplaintxt = locadlexplaintxt + "\t" + "\t" + "   Eating Index Score (" + EatingIndexScore + ")" + "\n";

                }
                else
                {
                    // Records of any other length, including an empty string, are not scored; both
                    // fields are still written, so older results are replaced.
                    locadlscoretxt = "N/A";
                    locadlexplaintxt = "ADL Score Not Applicable";
                }
                // The score and explanation go to the original or the review fields, never both,
                // so each side needs its own call.
                if (OrigRevAssessType == "O")
                {
                    myRevAssess.Fiqc_original_adl = locadlscoretxt;
                    myRevAssess.Fiqc_original_explain = locadlexplaintxt;
                }
                else
                {
                    myRevAssess.Fiqc_review_adl = locadlscoretxt;
                    myRevAssess.Fiqc_review_explain = locadlexplaintxt;
                }

                return true;
            }
            catch (Exception ex)
            {
                // The message title is fixed text shared with the other two ADL routines.
                Share.ShowMessageBox("Could not calculate ADL score: " + ex.Message, "GetADLsSQB Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                return false;
            }
        }

        /// <summary>
        /// Returns the reference date for the assessment, taking the adjudicated value when it is
        /// non-empty and the original value otherwise. Which item holds the date depends on the
        /// type and, for older layouts, on the reason code. An eight-character value is returned as
        /// stored; any other length goes through Share.DateFormat. A reason code with no rule below
        /// returns an empty string.
        /// </summary>
        public static string GetARDReview(ref Review myRevAssess)
        {
            string locaa8a = string.Empty;
            string locard = string.Empty;
            if (myRevAssess.Pubtype == "SWB")
            {
                // For plain "SWB" the reason code comes from the original value of "11a" only,
                // never the adjudicated one.
                locaa8a = myRevAssess.Mvars1["11a"].origval; // obra
                if (locaa8a == "00" || locaa8a == "11") // none
                {
                    // Codes "00" and "11" read item "10a", "06" and "07" read "15", and "09" reads
                    // "16".
                    locard = !string.IsNullOrEmpty(myRevAssess.Mvars1["10a"].ajudval) ? myRevAssess.Mvars1["10a"].ajudval : myRevAssess.Mvars1["10a"].origval;
                    if (locard.Length == 8)
                    {
                        return locard;
                    }
                    else
                    {
                        locard = Share.DateFormat(locard);
                    }
                }
                else if (locaa8a == "06" || locaa8a == "07") // pps
                {
                    locard = !string.IsNullOrEmpty(myRevAssess.Mvars1["15"].ajudval) ? myRevAssess.Mvars1["15"].ajudval : myRevAssess.Mvars1["15"].origval;
                    if (locard.Length == 8)
                    {
                        return locard;
                    }
                    else
                    {
                        locard = Share.DateFormat(locard);
                    }
                }
                else if (locaa8a == "09") // underivable
                {
                    locard = !string.IsNullOrEmpty(myRevAssess.Mvars1["16"].ajudval) ? myRevAssess.Mvars1["16"].ajudval : myRevAssess.Mvars1["16"].origval;
                    if (locard.Length == 8)
                    {
                        return locard;
                    }
                    else
                    {
                        locard = Share.DateFormat(locard);
                    }
                }
            }
            else if (AssessmentMDS30_Check.Contains(";" + myRevAssess.Pubtype + ";") || AssessmentSWB30_Check.Contains(";" + myRevAssess.Pubtype + ";"))
            {
                // 3.0 types have a single date item, with no reason code involved.
                locard = !string.IsNullOrEmpty(myRevAssess.Mvars1["A2300"].ajudval) ? myRevAssess.Mvars1["A2300"].ajudval : myRevAssess.Mvars1["A2300"].origval;
                if (locard.Length == 8)
                {
                    return locard;
                }
                else
                {
                    locard = Share.DateFormat(locard);
                }
            }
            else
            {
                // Other types read code "AA8a": "00" to "05" and "10" use "A3a", "06" to "08" use
                // "R4", and "09" uses "A4a".
                locaa8a = myRevAssess.Mvars1["AA8a"].origval; // obra
                if (locaa8a == "00" || locaa8a == "01" || locaa8a == "02" || locaa8a == "03" || locaa8a == "04" || locaa8a == "05" || locaa8a == "10") // none
                {
                    locard = !string.IsNullOrEmpty(myRevAssess.Mvars1["A3a"].ajudval) ? myRevAssess.Mvars1["A3a"].ajudval : myRevAssess.Mvars1["A3a"].origval;
                    if (locard.Length == 8)
                    {
                        return locard;
                    }
                    else
                    {
                        locard = Share.DateFormat(locard);
                    }
                }
                else if (locaa8a == "06" || locaa8a == "07" || locaa8a == "08") // pps
                {
                    locard = !string.IsNullOrEmpty(myRevAssess.Mvars1["R4"].ajudval) ? myRevAssess.Mvars1["R4"].ajudval : myRevAssess.Mvars1["R4"].origval;
                    if (locard.Length == 8)
                    {
                        return locard;
                    }
                    else
                    {
                        locard = Share.DateFormat(locard);
                    }
                }
                else if (locaa8a == "09") // underivable
                {
                    locard = !string.IsNullOrEmpty(myRevAssess.Mvars1["A4a"].ajudval) ? myRevAssess.Mvars1["A4a"].ajudval : myRevAssess.Mvars1["A4a"].origval;
                    if (locard.Length == 8)
                    {
                        return locard;
                    }
                    else
                    {
                        locard = Share.DateFormat(locard);
                    }
                }
            }
            return locard;
        }
        /// <summary>
        /// Same record lengths, character offsets and scoring as GetADLsSWB, for types that are
        /// neither "SWB" nor in a 3.0 list; only the item labels written into the reason and
        /// explanation text differ. Eating is again decided by feeding items first, then
        /// self-performance, so totals also run from 0 to 18.
        /// </summary>
        public static bool GetADLsMDS(ref Review myRevAssess, string OrigRevAssessType) //OrigorReviewAssess = "O" orig, "R" review
        {
            string BedMobSelfOrigVal = string.Empty;
            string BedMobResponOrigVal = string.Empty;
            string TransSelfOrigVal = string.Empty;
            string TransResponOrigVal = string.Empty;
            string ToiletSelfOrigVal = string.Empty;
            string ToiletResponOrigVal = string.Empty;
            string EatSelfOrigVal = string.Empty;
            string EatResponOrigVal = string.Empty;
            string plus_oral_feeding = string.Empty;
            string plus_tube_feeding = string.Empty;
            string plus_parent_status = string.Empty;
            string plus_parent_fit = string.Empty;

            try
            {
                int BedMobIndexScore = 0;
                int TransIndexScore = 0;
                int ToiletIndexScore = 0;
                int EatingIndexScore = 0;
                string eat_because = string.Empty;
                string as_relevant = string.Empty;
                string locadlscoretxt = string.Empty;
                string locadlexplaintxt = string.Empty;
                string recstr = string.Empty;
                recstr = OrigRevAssessType == "O" ? myRevAssess.Pubassessment_string_original : myRevAssess.Assessment_string_review;

                if (recstr.Length == 1812 || recstr.Length == 1814)
                {
                    BedMobIndexScore = 0; TransIndexScore = 0; ToiletIndexScore = 0; EatingIndexScore = 0;
                    // These offsets match the SWB layout exactly; a change to one routine's
                    // positions does not carry over to the other.
                    BedMobSelfOrigVal = recstr.Substring(502, 1).Trim();
                    BedMobResponOrigVal = recstr.Substring(503, 1).Trim();
                    TransSelfOrigVal = recstr.Substring(504, 1).Trim();
                    TransResponOrigVal = recstr.Substring(505, 1).Trim();
                    ToiletSelfOrigVal = recstr.Substring(518, 1).Trim();
                    ToiletResponOrigVal = recstr.Substring(519, 1).Trim();
                    EatSelfOrigVal = recstr.Substring(516, 1).Trim();
                    EatResponOrigVal = recstr.Substring(517, 1).Trim();
                    plus_oral_feeding = recstr.Substring(719, 1).Trim();
                    plus_tube_feeding = recstr.Substring(718, 1).Trim();
                    plus_parent_status = recstr.Substring(727, 1).Trim();
                    plus_parent_fit = recstr.Substring(728, 1).Trim();

                    // Scores as in the SWB routine: self "-", "0" or "1" gives 1, "2" gives 3, and
                    // "3", "4" or "8" gives 4 or 5 depending on support ("-" to "2" versus "3" or
                    // "8").
                    if (BedMobSelfOrigVal == "-" || BedMobSelfOrigVal == "0" || BedMobSelfOrigVal == "1")
                    {  //independent/setup-util-max-total assts          -
                        BedMobIndexScore = 1;
                    }
                    else if (BedMobSelfOrigVal == "2")
                    {   //dependent - never perform                   2..
                        BedMobIndexScore = 3;
                    }
                    else if (BedMobSelfOrigVal == "3" || BedMobSelfOrigVal == "4" || BedMobSelfOrigVal == "8")
                    {  //dependent - none or 1 dep perform             38
                        if (BedMobResponOrigVal == "-" || BedMobResponOrigVal == "0" || BedMobResponOrigVal == "1" || BedMobResponOrigVal == "2")
                        {   //  adult does it entire                        -01.2
                            BedMobIndexScore = 4;
                        }
                        else if (BedMobSelfOrigVal == "3" || BedMobSelfOrigVal == "4" || BedMobSelfOrigVal == "8")
                        {  //dependent - none or 1 dep perform            38
                            if (BedMobResponOrigVal == "3" || BedMobResponOrigVal == "8")
                            {
                                BedMobIndexScore = 5;
                            }
                        }
                    }
                    // Transfer applies the identical rule to its own two characters.
                    if (TransSelfOrigVal == "-" || TransSelfOrigVal == "0" || TransSelfOrigVal == "1")
                    {  //independent/setup-util-max-total assts          -
                        TransIndexScore = 1;
                    }
                    else if (TransSelfOrigVal == "2")
                    {   //dependent - never perform                   2..
                        TransIndexScore = 3;
                    }
                    else if (TransSelfOrigVal == "3" || TransSelfOrigVal == "4" || TransSelfOrigVal == "8")
                    {  //dependent - none or 1 dep perform             38
                        if (TransResponOrigVal == "-" || TransResponOrigVal == "0" || TransResponOrigVal == "1" || TransResponOrigVal == "2")
                        {   //  adult does it entire                        -01.2
                            TransIndexScore = 4;
                        }
                        else if (TransSelfOrigVal == "3" || TransSelfOrigVal == "4" || TransSelfOrigVal == "8")
                        {  //dependent - none or 1 dep perform            38
                            if (TransResponOrigVal == "3" || TransResponOrigVal == "8")
                            {
                                TransIndexScore = 5;
                            }
                        }
                    }
                    //TOILET INDEX
                    if (ToiletSelfOrigVal == "-" || ToiletSelfOrigVal == "0" || ToiletSelfOrigVal == "1")
                    {  //independent/setup-util-max-total assts          -
                        // Toilet use repeats the rule; for example self "3" with a blank support
                        // character gives 0.
                        ToiletIndexScore = 1;
                    }
                    else if (ToiletSelfOrigVal == "2")
                    {   //dependent - never perform                   2..
                        ToiletIndexScore = 3;
                    }
                    else if (ToiletSelfOrigVal == "3" || ToiletSelfOrigVal == "4" || ToiletSelfOrigVal == "8")
                    {  //dependent - none or 1 dep perform             38
                        if (ToiletResponOrigVal == "-" || ToiletResponOrigVal == "0" || ToiletResponOrigVal == "1" || ToiletResponOrigVal == "2")
                        {   //  adult does it entire                        -01.2
                            ToiletIndexScore = 4;
                        }
                        else if (ToiletSelfOrigVal == "3" || ToiletSelfOrigVal == "4" || ToiletSelfOrigVal == "8")
                        {  //dependent - none or 1 dep perform            38
                            if (ToiletResponOrigVal == "3" || ToiletResponOrigVal == "8")
                            {
                                ToiletIndexScore = 5;
                            }
                        }
                    }
                    //EATING INDEX
                    as_relevant = "   (Relevant values K5a=" + (plus_tube_feeding == string.Empty ? "Blank" : plus_tube_feeding) + ", K5b=" + (plus_oral_feeding == string.Empty ? "Blank" : plus_oral_feeding) + ", K6a=" + (plus_parent_status == string.Empty ? "Blank" : plus_parent_status) + ",K6b=" + (plus_parent_fit == string.Empty ? "Blank" : plus_parent_fit) + ", G1ha=" + (EatSelfOrigVal == string.Empty ? "Blank" : EatSelfOrigVal) + ")\n";
                    // Tube feeding "1" decides eating at 3, and the text then lists the other
                    // feeding items as context.
                    if (plus_tube_feeding == "1") //2.20d1  K5a
                    {
                        EatingIndexScore = 3;
                        eat_because = "K5a = 1";
                        as_relevant = "   (Other relevant values K5b=" + (plus_oral_feeding == string.Empty ? "Blank" : plus_oral_feeding) + ", K6a=" + (plus_parent_status == string.Empty ? "Blank" : plus_parent_status) + ",K6b=" + (plus_parent_fit == string.Empty ? "Blank" : plus_parent_fit) + ", G1ha=" + (EatSelfOrigVal == string.Empty ? "Blank" : EatSelfOrigVal) + ")\n";
                    }
                    else if (plus_oral_feeding == "1") //K5b
                    {
                        // Oral feeding "1" gives 3 with status "3" or "4", or with status "2" and
                        // fit "2" to "5"; otherwise the fallback below decides.
                        if (plus_parent_status == "3" || plus_parent_status == "4")
                        {
                            EatingIndexScore = 3;
                            eat_because = "K5b = 1 and K6a = " + plus_parent_status;
                            as_relevant = "   (Other relevant values K5a=" + (plus_tube_feeding == string.Empty ? "Blank" : plus_tube_feeding) + ", K6b=" + (plus_parent_fit == string.Empty ? "Blank" : plus_parent_fit) + ", G1ha=" + (EatSelfOrigVal == string.Empty ? "Blank" : EatSelfOrigVal) + ")\n";
                        }
                        else if (plus_parent_status == "2")
                        {
                            if (plus_parent_fit == "2" || plus_parent_fit == "3" || plus_parent_fit == "4" || plus_parent_fit == "5")
                            {
                                EatingIndexScore = 3;
                                eat_because = "K5b = 1 and K6a = 2 and K6b = " + plus_parent_fit;
                                as_relevant = "   (Other relevant values K5a=" + (plus_tube_feeding == string.Empty ? "Blank" : plus_tube_feeding) + ", G1ha=" + (EatSelfOrigVal == string.Empty ? "Blank" : EatSelfOrigVal) + ")\n";
                            }
                        }
                    }
                    // Fallback as in SWB: self "-", "0" or "1" gives 1, "2" gives 2, and "3", "4"
                    // or "8" gives 3; no match leaves 0.
                    if (EatingIndexScore == 0)
                    {
                        if (EatSelfOrigVal == "-" || EatSelfOrigVal == "0" || EatSelfOrigVal == "1") // G1ha EATING
                        {
                            EatingIndexScore = 1;
                            eat_because = "G1ha = " + EatSelfOrigVal;
                        }
                        else if (EatSelfOrigVal == "2")
                        {
                            EatingIndexScore = 2;
                            eat_because = "G1ha = " + EatSelfOrigVal;
                        }
                        else if (EatSelfOrigVal == "3" || EatSelfOrigVal == "4" || EatSelfOrigVal == "8")
                        {
                            EatingIndexScore = 3;
                            eat_because = "G1ha = " + EatSelfOrigVal;
                        }
                        if (EatingIndexScore != 0)
                        {
                            as_relevant = "   (Other relevant values K5a=" + (plus_tube_feeding == string.Empty ? "Blank" : plus_tube_feeding) + ", K5b=" + (plus_oral_feeding == string.Empty ? "Blank" : plus_oral_feeding) + ", K6a=" + (plus_parent_status == string.Empty ? "Blank" : plus_parent_status) + ",K6b=" + (plus_parent_fit == string.Empty ? "Blank" : plus_parent_fit) + ")\n";
                        }
                    }

                    // Example: bed 1 + transfer 5 + toilet 4 + eating 1 gives "11".
                    int locadlscore = BedMobIndexScore + TransIndexScore + ToiletIndexScore + EatingIndexScore;
                    locadlscoretxt = locadlscore + "";
                    locadlexplaintxt = "\t" + "\t" + "Bed Mobility Index Score" + "\t" + "=" + BedMobIndexScore + " BECAUSE G1aa=" + (BedMobSelfOrigVal == string.Empty ? "Blank" : BedMobSelfOrigVal) + ", G1ab=" + (BedMobResponOrigVal == string.Empty ? "Blank" : BedMobResponOrigVal) + "\n";
                    locadlexplaintxt = locadlexplaintxt + "\t" + "\t" + "Transfer Index Score" + "\t" + "=" + TransIndexScore + " BECAUSE G1ba=" + (TransSelfOrigVal == string.Empty ? "Blank" : TransSelfOrigVal) + ", G1bb=" + (TransResponOrigVal == string.Empty ? "Blank" : TransResponOrigVal) + "\n";
                    locadlexplaintxt = locadlexplaintxt + "\t" + "\t" + "Toilet Use Index Score" + "\t" + "=" + ToiletIndexScore + " BECAUSE G1ia=" + (ToiletSelfOrigVal == string.Empty ? "Blank" : ToiletSelfOrigVal) + ", G1ib=" + (ToiletResponOrigVal == string.Empty ? "Blank" : ToiletResponOrigVal) + "\n";
                    locadlexplaintxt = locadlexplaintxt + "\t" + "\t" + "Eating Index Score" + "\t" + "\t" + "=" + EatingIndexScore + " BECAUSE " + (EatingIndexScore == 0 ? " " : eat_because) + "\n";
                    locadlexplaintxt = locadlexplaintxt + "\t" + "\t" + as_relevant + "\n";
                    locadlexplaintxt = locadlexplaintxt + "\n" + "\t" + "\t" + "ADL Index Score (" + locadlscoretxt + ")= " + "\n";
                    locadlexplaintxt = locadlexplaintxt + "\t" + "\t" + "   Bed Mobility Index Score (" + BedMobIndexScore + ") + " + "\n";
                    locadlexplaintxt = locadlexplaintxt + "\t" + "\t" + "   Transfer Index Score (" + TransIndexScore + ") +" + "\n";
                    locadlexplaintxt = locadlexplaintxt + "\t" + "\t" + "   Toilet Index Score (" + ToiletIndexScore + ") + " + "\n";
                    locadlexplaintxt = locadlexplaintxt + "\t" + "\t" + "   Eating Index Score (" + EatingIndexScore + ")" + "\n";

                }
                else
                {
                    // Wrong-length records report "N/A" instead of a number.
                    locadlscoretxt = "N/A";
                    locadlexplaintxt = "ADL Score Not Applicable";
                }
                if (OrigRevAssessType == "O")
                {
                    myRevAssess.Fiqc_original_adl = locadlscoretxt;
                    myRevAssess.Fiqc_original_explain = locadlexplaintxt;
                }
                else
                {
                    myRevAssess.Fiqc_review_adl = locadlscoretxt;
                    myRevAssess.Fiqc_review_explain = locadlexplaintxt;
                }

                return true;
            }
            catch (Exception ex)
            {
                Share.ShowMessageBox("Could not calculate ADL score: " + ex.Message, "GetADLsSQB Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                return false;
            }
        }

        /// <summary>
        /// ADL scoring for the 3.0 layouts, from a record of 3688 or 3690 characters at offsets of
        /// their own. Each area scores 0 to 4 from a self-performance and a support character, so
        /// totals run from 0 to 16. No feeding items are read, and eating uses both its characters
        /// rather than self-performance alone. Output fields and the "O" switch work as in
        /// GetADLsSWB.
        /// </summary>
        public static bool GetADLsMDS30(ref Review myRevAssess, string OrigRevAssessType) //OrigorReviewAssess = "O" orig, "R" review
        {
            string BedMobSelfOrigVal = string.Empty;
            string BedMobResponOrigVal = string.Empty;
            string TransSelfOrigVal = string.Empty;
            string TransResponOrigVal = string.Empty;
            string ToiletSelfOrigVal = string.Empty;
            string ToiletResponOrigVal = string.Empty;
            string EatSelfOrigVal = string.Empty;
            string EatResponOrigVal = string.Empty;

            try
            {
                int BedMobIndexScore = 0;
                int TransIndexScore = 0;
                int ToiletIndexScore = 0;
                int EatingIndexScore = 0;
                string as_relevant = string.Empty;
                string locadlscoretxt = string.Empty;
                string locadlexplaintxt = string.Empty;
                string recstr = string.Empty;
                recstr = OrigRevAssessType == "O" ? myRevAssess.Pubassessment_string_original : myRevAssess.Assessment_string_review;

                if (recstr.Length == 3688 || recstr.Length == 3690)
                {
                    BedMobIndexScore = 0; TransIndexScore = 0; ToiletIndexScore = 0; EatingIndexScore = 0;
                    // Trimmed single characters again, so a blank position becomes empty and
                    // scores 0 in every area.
                    BedMobSelfOrigVal = recstr.Substring(645, 1).Trim();
                    BedMobResponOrigVal = recstr.Substring(646, 1).Trim();
                    TransSelfOrigVal = recstr.Substring(647, 1).Trim();
                    TransResponOrigVal = recstr.Substring(648, 1).Trim();
                    ToiletSelfOrigVal = recstr.Substring(661, 1).Trim();
                    ToiletResponOrigVal = recstr.Substring(662, 1).Trim();
                    EatSelfOrigVal = recstr.Substring(659, 1).Trim();
                    EatResponOrigVal = recstr.Substring(660, 1).Trim();
                    // Self "-", "0", "1", "7" or "8" scores 0 and "2" scores 1; "3" with support
                    // "-", "0", "1" or "2" scores 2, and "4" with the same supports scores 3.
                    // Other pairings, such as self "3" with support "8", leave 0 unless the check
                    // below applies.
                    if (BedMobSelfOrigVal == "-" || BedMobSelfOrigVal == "0" || BedMobSelfOrigVal == "1" || BedMobSelfOrigVal == "7" || BedMobSelfOrigVal == "8")
                    {  //independent/setup-util-max-total assts          -
                        BedMobIndexScore = 0;
                    }
                    else if (BedMobSelfOrigVal == "2")
                    {   //dependent - never perform                   2..
                        BedMobIndexScore = 1;
                    }
                    else if (BedMobSelfOrigVal == "3")
                    {  //dependent - none or 1 dep perform             38
                        if (BedMobResponOrigVal == "-" || BedMobResponOrigVal == "0" || BedMobResponOrigVal == "1" || BedMobResponOrigVal == "2")
                        {   //  adult does it entire                        -01.2
                            BedMobIndexScore = 2;
                        }
                    }
                    else if (BedMobSelfOrigVal == "4")
                    {  //dependent - none or 1 dep perform             38
                        if (BedMobResponOrigVal == "-" || BedMobResponOrigVal == "0" || BedMobResponOrigVal == "1" || BedMobResponOrigVal == "2")
                        {   //  adult does it entire                        -01.2
                            BedMobIndexScore = 3;
                        }
                    }
                    // Runs after the chain, so support "3" with self "3" or "4" always ends at 4;
                    // e.g. self "4" with support "3" scores 0 in the chain and 4 here.
                    if (BedMobSelfOrigVal == "3" || BedMobSelfOrigVal == "4")
                    {  //dependent - none or 1 dep perform             38
                        if (BedMobResponOrigVal == "3")
                        {
                            BedMobIndexScore = 4;
                        }
                    }
                    // Transfer uses the same five-level rule and the same later upgrade to 4.
                    if (TransSelfOrigVal == "-" || TransSelfOrigVal == "0" || TransSelfOrigVal == "1" || TransSelfOrigVal == "7" || TransSelfOrigVal == "8")
                    {  //independent/setup-util-max-total assts          -
                        TransIndexScore = 0;
                    }
                    else if (TransSelfOrigVal == "2")
                    {   //dependent - never perform                   2..
                        TransIndexScore = 1;
                    }
                    else if (TransSelfOrigVal == "3")
                    {  //dependent - none or 1 dep perform             38
                        if (TransResponOrigVal == "-" || TransResponOrigVal == "0" || TransResponOrigVal == "1" || TransResponOrigVal == "2")
                        {   //  adult does it entire                        -01.2
                            TransIndexScore = 2;
                        }
                    }
                    else if (TransSelfOrigVal == "4")
                    {  //dependent - none or 1 dep perform             38
                        if (TransResponOrigVal == "-" || TransResponOrigVal == "0" || TransResponOrigVal == "1" || TransResponOrigVal == "2")
                        {   //  adult does it entire                        -01.2
                            TransIndexScore = 3;
                        }
                    }
                    if (TransSelfOrigVal == "3" || TransSelfOrigVal == "4")
                    {  //dependent - none or 1 dep perform             38
                        if (TransResponOrigVal == "3")
                        {
                            TransIndexScore = 4;
                        }
                    }
                    //TOILET INDEX
                    if (ToiletSelfOrigVal == "-" || ToiletSelfOrigVal == "0" || ToiletSelfOrigVal == "1" || ToiletSelfOrigVal == "7" || ToiletSelfOrigVal == "8")
                    {  //independent/setup-util-max-total assts          -
                        // Toilet use repeats the rule on its own two characters.
                        ToiletIndexScore = 0;
                    }
                    else if (ToiletSelfOrigVal == "2")
                    {   //dependent - never perform                   2..
                        ToiletIndexScore = 1;
                    }
                    else if (ToiletSelfOrigVal == "3")
                    {  //dependent - none or 1 dep perform             38
                        if (ToiletResponOrigVal == "-" || ToiletResponOrigVal == "0" || ToiletResponOrigVal == "1" || ToiletResponOrigVal == "2")
                        {   //  adult does it entire                        -01.2
                            ToiletIndexScore = 2;
                        }
                    }
                    else if (ToiletSelfOrigVal == "4")
                    {  //dependent - none or 1 dep perform             38
                        if (ToiletResponOrigVal == "-" || ToiletResponOrigVal == "0" || ToiletResponOrigVal == "1" || ToiletResponOrigVal == "2")
                        {   //  adult does it entire                        -01.2
                            ToiletIndexScore = 3;
                        }
                    }
                    if (ToiletSelfOrigVal == "3" || ToiletSelfOrigVal == "4")
                    {  //dependent - none or 1 dep perform             38
                        if (ToiletResponOrigVal == "3")
                        {
                            ToiletIndexScore = 4;
                        }
                    }
                    //EATING INDEX
                    bool chk_eat = true;
                    // Eating scores 0 when self-performance is low ("-", "0", "1", "2", "7" or
                    // "8") and support is "-", "0", "1" or "8".
                    if (EatSelfOrigVal == "-" || EatSelfOrigVal == "0" || EatSelfOrigVal == "1" || EatSelfOrigVal == "2" || EatSelfOrigVal == "7" || EatSelfOrigVal == "8")
                    {
                        if (EatResponOrigVal == "-" || EatResponOrigVal == "0" || EatResponOrigVal == "1" || EatResponOrigVal == "8")
                        {
                            chk_eat = false;
                        }
                    }
                    if (!chk_eat)
                    {
                        EatingIndexScore = 0;
                    }
                    else
                    {
                        // Otherwise: low self with support "2" or "3" gives 2; self "3" gives 2
                        // with support "-", "0" or "1" and 3 with "2" or "3"; self "4" gives 2 or
                        // 4 the same way. Any other pair, such as a blank self value with support
                        // "2", leaves 0.
                        if ((EatSelfOrigVal == "-" || EatSelfOrigVal == "0" || EatSelfOrigVal == "1" || EatSelfOrigVal == "2" || EatSelfOrigVal == "7" || EatSelfOrigVal == "8") && (EatResponOrigVal == "2" || EatResponOrigVal == "3"))
                        {
                            EatingIndexScore = 2;
                        }
                        else if (EatSelfOrigVal == "3" && (EatResponOrigVal == "-" || EatResponOrigVal == "0" || EatResponOrigVal == "1"))
                        {
                            EatingIndexScore = 2;
                        }
                        else if (EatSelfOrigVal == "3" && (EatResponOrigVal == "2" || EatResponOrigVal == "3"))
                        {
                            EatingIndexScore = 3;
                        }
                        else if (EatSelfOrigVal == "4" && (EatResponOrigVal == "-" || EatResponOrigVal == "0" || EatResponOrigVal == "1"))
                        {
                            EatingIndexScore = 2;
                        }
                        else if (EatSelfOrigVal == "4" && (EatResponOrigVal == "2" || EatResponOrigVal == "3"))
                        {
                            EatingIndexScore = 4;
                        }
                    }


                    // Example: bed "4"/"3" gives 4, transfer "3"/"1" gives 2, toilet "2" gives 1,
                    // eating "1"/"0" gives 0, for a total of 7.
                    int locadlscore = BedMobIndexScore + TransIndexScore + ToiletIndexScore + EatingIndexScore;
                    locadlscoretxt = locadlscore + "";
                    locadlexplaintxt = "\t" + "\t" + "Bed Mobility Index Score" + "\t" + "=" + BedMobIndexScore + " BECAUSE G0110A1=" + (BedMobSelfOrigVal == string.Empty ? "Blank" : BedMobSelfOrigVal) + ", G0110A2=" + (BedMobResponOrigVal == string.Empty ? "Blank" : BedMobResponOrigVal) + "\n";
                    locadlexplaintxt = locadlexplaintxt + "\t" + "\t" + "Transfer Index Score" + "\t" + "=" + TransIndexScore + " BECAUSE G0110B1=" + (TransSelfOrigVal == string.Empty ? "Blank" : TransSelfOrigVal) + ", G0110B2=" + (TransResponOrigVal == string.Empty ? "Blank" : TransResponOrigVal) + "\n";
                    locadlexplaintxt = locadlexplaintxt + "\t" + "\t" + "Toilet Use Index Score" + "\t" + "=" + ToiletIndexScore + " BECAUSE G0110I1=" + (ToiletSelfOrigVal == string.Empty ? "Blank" : ToiletSelfOrigVal) + ", G0110I2=" + (ToiletResponOrigVal == string.Empty ? "Blank" : ToiletResponOrigVal) + "\n";
                    locadlexplaintxt = locadlexplaintxt + "\t" + "\t" + "Eating Index Score" + "\t" + "=" + EatingIndexScore + " BECAUSE G0110H1=" + (EatSelfOrigVal == string.Empty ? "Blank" : EatSelfOrigVal) + ", G0110H2=" + (EatResponOrigVal == string.Empty ? "Blank" : EatResponOrigVal) + "\n";
                    // as_relevant is never filled in this routine, so this line of the explanation
                    // holds only tabs.
                    locadlexplaintxt = locadlexplaintxt + "\t" + "\t" + as_relevant + "\n";
                    locadlexplaintxt = locadlexplaintxt + "\n" + "\t" + "\t" + "ADL Index Score (" + locadlscoretxt + ")= " + "\n";
                    locadlexplaintxt = locadlexplaintxt + "\t" + "\t" + "   Bed Mobility Index Score (" + BedMobIndexScore + ") + " + "\n";
                    locadlexplaintxt = locadlexplaintxt + "\t" + "\t" + "   Transfer Index Score (" + TransIndexScore + ") +" + "\n";
                    locadlexplaintxt = locadlexplaintxt + "\t" + "\t" + "   Toilet Index Score (" + ToiletIndexScore + ") + " + "\n";
                    locadlexplaintxt = locadlexplaintxt + "\t" + "\t" + "   Eating Index Score (" + EatingIndexScore + ")" + "\n";

                }
                else
                {
                    locadlscoretxt = "N/A";
                    locadlexplaintxt = "ADL Score Not Applicable";
                }
                if (OrigRevAssessType == "O")
                {
                    myRevAssess.Fiqc_original_adl = locadlscoretxt;
                    myRevAssess.Fiqc_original_explain = locadlexplaintxt;
                }
                else
                {
                    myRevAssess.Fiqc_review_adl = locadlscoretxt;
                    myRevAssess.Fiqc_review_explain = locadlexplaintxt;
                }

                return true;
            }
            catch (Exception ex)
            {
                Share.ShowMessageBox("Could not calculate ADL score: " + ex.Message, "GetADLsSQB Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                return false;
            }
        }

        /// <summary>
        /// Opens the ReviewItem dialog for one data-entry item of the given Review and waits until
        /// it closes. Returns true after the dialog closes, or false with a message if creating,
        /// loading or showing it throws.
        /// </summary>
        public static bool ReviewItem(ref Review myRevAssess, ref MDSQCT.DataModel.ReviewDataEntryItem myReviewDEItem)
        {
            try
            {
                MDSQCT.Views.ReviewItem itemView = new MDSQCT.Views.ReviewItem();
                itemView.myRevAssess = myRevAssess;
                itemView.myRevDEItem = myReviewDEItem;

                // The dialog is shown whatever ReviewItemLoad returns.
                if (itemView.ReviewItemLoad()) { }

                itemView.ShowDialog();

                return true;

            }
            catch (Exception ex)
            {
                Share.ShowMessageBox("An error occurred in Review Item " + ex.Message, "Review Item Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                return false;
            }
        }

        /// <summary>
        /// Turns a base screen name and number into the extended form used when Mdstandu is set,
        /// adding 5 to the number. Example: ("T", "QUARTER2", "7") gives "QUART2X" and "12";
        /// "RUGS"-prefixed names map to the same targets as their base names. A non-numeric number
        /// throws FormatException from Convert.ToInt32, which is not caught here.
        /// </summary>
        public static void ScreenConversion(string inmdstandu, string inscreenname, string inscreenumber, ref string outscreenname, ref string outscreennumber, bool discharge_noabac)
        {
            int int_screen_number;
            // Discharge without the ABAC screens is converted even when Mdstandu is empty, so it
            // always becomes "DISCH2" with the number raised by 5.
            if (discharge_noabac && inscreenname == "DISCHARG")
            {
                outscreenname = "DISCH2";
                int_screen_number = Convert.ToInt32(inscreenumber) + 5;
                outscreennumber = int_screen_number.ToString();
            }
            else if (inmdstandu == "" || inscreenname == "DAVE108")
            {
                outscreenname = inscreenname;
                outscreennumber = inscreenumber;
                return;
            }
            else
            {
                // The number is raised before the name is matched, so for an unlisted name it has
                // to be reset to the input, as done below.
                int_screen_number = Convert.ToInt32(inscreenumber) + 5;
                outscreennumber = int_screen_number.ToString();
                if (inscreenname == "ADMISSIO" || inscreenname == "RUGSADMISSIO")
                {
                    outscreenname = "ADMITEX";
                }
                else if (inscreenname == "ANNUAL" || inscreenname == "RUGSANNUAL")
                {
                    outscreenname = "ANNUALEX";
                }
                else if (inscreenname == "QUARTER1" || inscreenname == "RUGSQUARTER1")
                {
                    outscreenname = "QUART1X";
                }
                else if (inscreenname == "QUARTER2" || inscreenname == "RUGSQUARTER2")
                {
                    outscreenname = "QUART2X";
                }
                else if (inscreenname == "QUARTER3" || inscreenname == "RUGSQUARTER3")
                {
                    outscreenname = "QUART3X";
                }
                else if (inscreenname == "QUARTER4" || inscreenname == "RUGSQUARTER4")
                {
                    outscreenname = "QUART4X";
                }
                else if (inscreenname == "MPAFB" || inscreenname == "RUGSMPAFB")
                {
                    outscreenname = "MPAFBX";
                }
                else if (inscreenname == "DISCHARG")
                {
                    outscreenname = "DISCH2";
                }
                else
                {
                    // Names with no extended form keep both their name and their original number.
                    outscreenname = inscreenname;
                    outscreennumber = inscreenumber;
                    return;
                }
                if (outscreenname.Contains("RUGS"))
                {
                    outscreenname = outscreenname.Substring(4, 999);
                }
            }
        }

        /// <summary>
        /// Builds the status text shown in the assessment list: an empty status means "Not
        /// Reviewed", "I" means in use, and any other value, null included, reads as completed. The
        /// user and date are inserted as given.
        /// </summary>
        public static string GetReviewStatus(string userid, string userdate, string status)
        {
            if (status == "")
            {
                return "Not Reviewed";
            }
            else if (status == "I")
            {
                return "Review In Use (User=" + userid + ", " + userdate + ")";
            }
            else
            {
                return "Review Completed (User=" + userid + ", " + userdate + ")";
            }
        }
        /// <summary>
        /// Recomputes match data for every variable in Mvars1 by calling BuildMatch with an empty
        /// re-abstracted value, then stores denomcnt, matchcnt, matchcod, matchcntadjudorig and
        /// matchcodadjudorig on each variable. SumItemScore reads these stored counts, so it
        /// reflects the last run of this method.
        /// </summary>
        public static void BuildMatchAll(ref Review myRevAssess, bool singleadjudicate, bool reviewmarkcomplete)
        {
            string matchstr = "";
            string denomstr = "";
            string matchcodstr = "";
            string matchstradjudorig = "";
            string matchcodstradjudorig = "";
            string matchstradjudreab = "";
            string matchcodstradjudreab = "";
            string mkey = "";
            foreach (var item in myRevAssess.Mvars1)
            {
                mkey = item.Key;
                // With an empty re-abstracted value, original and re-abstracted can agree only
                // when the original is blank once trimmed.
                BuildMatch(myRevAssess.Mvars1[mkey].edittype, myRevAssess.Mvars1[mkey].origval, "", ref matchstr, ref denomstr, ref matchcodstr, myRevAssess.Mvars1[mkey].ajudval, ref matchstradjudorig, ref matchcodstradjudorig, ref matchstradjudreab, ref matchcodstradjudreab, myRevAssess.Mvars1[mkey].reason, singleadjudicate, reviewmarkcomplete);
                // BuildMatch writes "0" or "1" into every count string before any comparison, so
                // these parses see digits even when BuildMatch stops on an exception.
                myRevAssess.Mvars1[mkey].denomcnt = Int32.Parse(denomstr);
                myRevAssess.Mvars1[mkey].matchcnt = Int32.Parse(matchstr);
                myRevAssess.Mvars1[mkey].matchcod = matchcodstr;
                myRevAssess.Mvars1[mkey].matchcntadjudorig = Int32.Parse(matchstradjudorig);
                myRevAssess.Mvars1[mkey].matchcodadjudorig = matchcodstradjudorig;
            }
        }

        /// <summary>
        /// Compares original, re-abstracted and adjudicated values for one variable and returns the
        /// results as "0"/"1" strings: locmatch is original versus re-abstracted, matchadjudorig is
        /// adjudicated versus original, and matchadjudreab is adjudicated versus re-abstracted.
        /// Comparisons ignore surrounding spaces and case. Numeric fields (edit type 7) also get
        /// codes: "1" for equal numbers, "2" for within 5 percent. Returns false on an exception,
        /// with the outputs as far as they were set.
        /// </summary>
        public static bool BuildMatch(int edittype, string locorigval, string locreabval, ref string locmatch, ref string locdenom, ref string locmatchcod, string adjudval, ref string matchadjudorig, ref string matchcodadjudorig, ref string matchadjudreab, ref string matchcodadjudreab, string reason, bool single_adjudicate, bool review_mark_complete)
        {
            bool origreab_match = false;
            bool origadjud_match_base = false;
            bool origadjudreab_match_base = false;

            try
            {
                // Every output is reset first, so stale values from a previous call never leak
                // through; locdenom is "1" unless the edit type excludes the item.
                locmatchcod = string.Empty;
                locmatch = "0"; matchcodadjudorig = string.Empty; matchadjudorig = "0"; matchcodadjudreab = string.Empty; matchadjudreab = "0";
                locdenom = "1";

                if (locreabval.Trim().ToUpperInvariant() == locorigval.Trim().ToUpperInvariant() && locreabval.Trim().Length == locorigval.Trim().Length)
                {
                    origreab_match = true;
                }

                // Two-reviewer path where original and re-abstracted already agree: with no
                // adjudicated value and no reason, both adjudication checks pass; with a blank
                // re-abstracted value and an adjudicated value equal to the original, the
                // adjudicated-versus-re-abstracted check passes.
                if ((!single_adjudicate) && origreab_match)
                {
                    if (adjudval.Trim() == string.Empty && reason.Trim() + string.Empty == string.Empty)
                    {
                        origadjud_match_base = true;
                        origadjudreab_match_base = true;
                    }
                    else if (locreabval.Trim() + string.Empty == string.Empty && adjudval.Trim().ToUpperInvariant() == locorigval.Trim().ToUpperInvariant())
                    {
                        origadjudreab_match_base = true;
                    }
                }
                // An adjudicated value equal to the original (a blank original accepted blank
                // included) agrees with the original, as do "@" for a blank original and, on the
                // single-adjudicator path, a blank value with no reason.
                if (adjudval.Trim().ToUpperInvariant() == locorigval.Trim().ToUpperInvariant() && adjudval.Trim().Length == locorigval.Trim().Length) // @ edit in menuitems
                {
                    origadjud_match_base = true;
                }
                else if (adjudval.Trim().ToUpperInvariant() == "@" && locorigval.Trim().ToUpperInvariant() == string.Empty)
                {
                    origadjud_match_base = true;
                }
                else if (single_adjudicate & review_mark_complete)
                {
                    if (adjudval.Trim() == string.Empty && reason.Trim() == string.Empty)
                    {
                        origadjud_match_base = true;
                    }
                }

                // Adjudicated equal to re-abstracted passes, and "@" passes only when both the
                // re-abstracted and original values are blank.
                if (locreabval.Trim().ToUpperInvariant() == adjudval.Trim().ToUpperInvariant() && locreabval.Trim().Length == adjudval.Trim().Length)  // @ edit in menuitems
                {
                    origadjudreab_match_base = true;
                }
                else if (adjudval.Trim().ToUpperInvariant() == "@" && locreabval.Trim().ToUpperInvariant() == string.Empty && locorigval.Trim().ToUpperInvariant() == string.Empty)
                {
                    origadjudreab_match_base = true;
                }
                // On the single-adjudicator path the two re-abstraction flags are cleared after
                // all checks; only the numeric checks under edit type 7 can still set locmatch or
                // the re-abstracted match code.
                if (single_adjudicate)
                {
                    origreab_match = false;
                    origadjudreab_match_base = false;
                }
                // Edit types 1, 2, 6, 10, 9, 18 and the default all copy the three flags into "1"
                // strings in the same way; only 4 and 7 behave differently.
                switch (edittype)
                {
                    case 1: //  alphanumeric  text edit                    //if not blank and same then matched else if not blank and not same then mismatched
                        if (origreab_match) { locmatch = "1"; }
                        if (origadjud_match_base) { matchadjudorig = "1"; }
                        if (origadjudreab_match_base) { matchadjudreab = "1"; }
                        break;
                    case 2: //  select checkboxes                  //if not blank and same then matched else if not blank and not same then mismatched
                        if (origreab_match) { locmatch = "1"; }
                        if (origadjud_match_base) { matchadjudorig = "1"; }
                        if (origadjudreab_match_base) { matchadjudreab = "1"; }
                        break;
                    case 4: //  checkbox is noneditable                     0
                        // Type 4 drops the item from scoring: its denominator is "0", so
                        // SumItemScore skips it.
                        locdenom = "0"; locmatch = "0"; matchadjudorig = "0"; matchadjudreab = "0";
                        break;
                    case 7: //  number is text edit only                    //if not blank and same then matched else if not blank and not same then mismatched
                        if (origreab_match) { locmatch = "1"; }
                        // The numeric check runs only when the strings differ and both values are
                        // non-empty; values that don't parse as whole numbers, such as "1.5", get
                        // no code.
                        if (locmatch != "1" && locorigval + string.Empty != string.Empty && locreabval + string.Empty != string.Empty)
                        {
                            if (int.TryParse(locorigval.Trim(), out int locorignum) && int.TryParse(locreabval.Trim(), out int locreabnum))
                            {
                                if (locorignum == locreabnum) { locmatch = "1"; }
                                if (locmatch == "1") { locmatchcod = "1"; }
                                // Equal numbers first set code "1", but for a non-negative
                                // original they also fall inside the band, so the code ends as
                                // "2". Example: original "100" and re-abstracted "104": not equal,
                                // 104 lies in 95 to 105, code "2", locmatch stays "0"; with "106"
                                // the code stays empty.
                                if (locreabnum >= (locorignum - (0.05 * locorignum)) && locreabnum <= (locorignum + (0.05 * locorignum))) { locmatchcod = "2"; }
                            }
                        }
                        // A base match from the checks above wins; numeric comparison is only
                        // tried when it failed.
                        if (origadjud_match_base) { matchadjudorig = "1"; }
                        // The adjudicated-versus-original tolerance check works like the one
                        // above: numeric equality sets matchadjudorig.
                        if (matchadjudorig != "1" && locorigval + string.Empty != string.Empty && adjudval + string.Empty != string.Empty)
                        {
                            if (int.TryParse(locorigval.Trim(), out int locorignum) && int.TryParse(adjudval.Trim(), out int locadjudnum))
                            {
                                if (locorignum == locadjudnum) { matchadjudorig = "1"; }
                                if (matchadjudorig == "1") { matchcodadjudorig = "1"; }
                                if (locadjudnum >= (locorignum - (0.05 * locorignum)) && locadjudnum <= (locorignum + (0.05 * locorignum))) { matchcodadjudorig = "2"; }
                            }
                        }
                        if (origadjudreab_match_base) { matchadjudreab = "1"; }
                        // This band is built around the re-abstracted number: adjudicated "95"
                        // with re-abstracted "100" lies in 95 to 105 and gives code "2". Only the
                        // code changes here; matchadjudreab keeps the value it had before.
                        if (adjudval + string.Empty != string.Empty && locreabval + string.Empty != string.Empty)
                        {
                            if (int.TryParse(adjudval.Trim(), out int locorignum) && int.TryParse(locreabval.Trim(), out int locadjudnum))
                            {
                                if (locorignum == locadjudnum) { matchcodadjudreab = "1"; }
                                if (matchadjudreab == "1") { matchcodadjudreab = "1"; }
                                if (locorignum >= (locadjudnum - (0.05 * locadjudnum)) && locorignum <= (locadjudnum + (0.05 * locadjudnum))) { matchcodadjudreab = "2"; }
                            }
                        }
                        break;
                    case 9: //  users not using
                    case 18: //  users not using
                        if (origadjud_match_base) { matchadjudorig = "1"; }
                        if (origadjudreab_match_base) { matchadjudreab = "1"; }
                        if (origreab_match) { locmatch = "1"; }
                        break;
                    case 10: //  date                 //if not blank and same then matched else if not blank and not same then mismatched 
                        if (origreab_match) { locmatch = "1"; }
                        if (origadjud_match_base) { matchadjudorig = "1"; }
                        if (origadjudreab_match_base) { matchadjudreab = "1"; }
                        break;
                    case 6: //  description                   //if not blank and same then matched else if not blank and not same then mismatched
                        if (origreab_match) { locmatch = "1"; }
                        if (origadjud_match_base) { matchadjudorig = "1"; }
                        if (origadjudreab_match_base) { matchadjudreab = "1"; }
                        break;
                    default:
                        if (origreab_match) { locmatch = "1"; }
                        if (origadjud_match_base) { matchadjudorig = "1"; }
                        if (origadjudreab_match_base) { matchadjudreab = "1"; }
                        break;
                }
                return true;

            }
            catch
            {
                // Failures, such as a null value reaching Trim, return false; the outputs keep the
                // defaults or partial results already written.
                return false;
            }
        }

        /// <summary>
        /// Decides whether variable newid passes the field-name, form and mismatch filters.
        /// "ALLVARS" includes everything; a non-empty mismatch filter overrides the rest; otherwise
        /// a listed item is marked "I" (include) or "E" (exclude) by its flag, and an unlisted one
        /// "D" when inclusion was asked for. Any "E" excludes. Any exception, such as an unknown
        /// newid, returns false.
        /// </summary>
        public static bool GetValidVariables(ref Review myrevassess, string newid, string filter_fieldnames, bool incfn, string filter_forms, bool incfr, string filter_mismatch, bool incmm, bool filter_all_variables, int export_order)
        {
            string filter_incfn = "";
            string filter_incfr = "";
            string filter_incmm = "";
            string loc_mismatch_found = "";
            try
            {
                // include_var_base is read before any filter test, so an unknown newid fails even
                // when the filter is "ALLVARS".
                bool mvard_match_base = myrevassess.Mvars1[newid].include_var_base;

                // This short-circuit makes every other filter argument irrelevant.
                if (filter_fieldnames == "ALLVARS")
                {
                    return true;
                }
                bool inc_fn = false;
                // For the listed type families the filter is matched against the item's master
                // key; other types match on newid itself. Both lists are ";"-separated and need
                // ";" on each side of every entry.
                if (filter_fieldnames != string.Empty)
                {
                    if (myrevassess.Pubtype == "MDS" || myrevassess.Pubtype == "SWB" || AssessmentMDS30_Check.Contains(";" + myrevassess.Pubtype + ";") || AssessmentSWB30_Check.Contains(";" + myrevassess.Pubtype + ";"))
                    {
                        if (filter_fieldnames.Contains(";" + myrevassess.Mvars1[newid].itm_mstr_key + ";"))
                        {
                            filter_incfn = incfn ? "I" : "E";
                        }
                        else
                        {
                            if (incfn) { filter_incfn = "D"; }
                        }
                    }
                    else
                    {
                        if (filter_fieldnames.Contains(";" + newid + ";"))
                        {
                            filter_incfn = incfn ? "I" : "E";
                        }
                        else
                        {
                            if (incfn) { filter_incfn = "D"; }
                        }
                    }
                }

                // The form filter works like the field-name filter, but on the item's screen name.
                if (filter_forms != string.Empty)
                {
                    if (filter_forms.Contains(";" + myrevassess.Mvars1[newid].screen + ";"))
                    {
                        filter_incfr = incfr ? "I" : "E";
                    }
                    else
                    {
                        if (incfr) { filter_incfr = "D"; }
                    }
                }
                // When a mismatch filter is given, a variable is included exactly when
                // BuildMatchText returns "No", i.e. its adjudicated value differs from the
                // original; the field and form results above are ignored.
                if (filter_mismatch != string.Empty)
                {
                    loc_mismatch_found = BuildMatchText(newid, ref myrevassess, true, true);
                    if (loc_mismatch_found.ToUpperInvariant() == "NO") { return true; }
                    return false;
                }
                // If either filter produced "I" or "D": an "I" includes the item, either outright
                // when all variables are wanted or by its base flag; "D" alone excludes it.
                // Example: incfn true and the item is not listed gives "D", so it is excluded
                // unless the form filter gave "I".
                if ((filter_incfn == "I" || filter_incfn == "D" || filter_incfr == "I") || filter_incfr == "D")
                {

                    if (filter_incfn == "I" || filter_incfr == "I")
                    {
                        if (filter_all_variables)
                        {
                            inc_fn = true;
                        }
                        else
                        {
                            inc_fn = mvard_match_base;
                        }

                    }
                    else
                    {
                        inc_fn = false;
                    }
                }
                else
                {
                    // With no field or form filter in effect, the variable's own base flag
                    // decides.
                    inc_fn = mvard_match_base;
                }

                if (inc_fn)
                {

                    if (filter_incmm == "I")
                    {
                        inc_fn = true;
                    }
                    else if (filter_incmm != string.Empty)
                    {
                        inc_fn = false;
                    }
                }

                // An explicit exclusion wins over any inclusion above, even when the other filter
                // said "I".
                if (filter_incfn == "E" || filter_incfr == "E")
                {

                    inc_fn = false;

                }
                return inc_fn;
            }
            catch
            {
                return false;
            }

        }
        /// <summary>
        /// Returns "Yes" when variable newid's adjudicated value agrees with the original and "No"
        /// otherwise. A variable with neither an adjudicated value nor a reason counts as agreeing
        /// without any comparison. The last two parameters are not read here.
        /// </summary>
        public static string BuildMatchText(string newid, ref Review myRevAssess, bool complete_on_filter, bool review_mark_complete)
        {

            string match_text = "";
            bool changemade = false;
            string locorigval, locadjudval;
            bool locsame = false;

            // A reason alone counts as a change, so a variable with a reason but no adjudicated
            // value is compared as an empty value against the original.
            if (myRevAssess.Mvars1[newid].ajudval != string.Empty || myRevAssess.Mvars1[newid].reason != string.Empty)
            {
                changemade = true;
            }
            if (!changemade)
            {
                match_text = "Yes";
            }
            else
            {
                locorigval = myRevAssess.Mvars1[newid].origval;
                locadjudval = myRevAssess.Mvars1[newid].ajudval;

                // "@" is treated as blank on both sides, so "@" against an empty original gives
                // "Yes".
                if (locorigval == "@") { locorigval = string.Empty; }
                if (locadjudval == "@") { locadjudval = string.Empty; }

                // The string test is exact: case and surrounding spaces count, unlike in
                // BuildMatch.
                if (locorigval == locadjudval) { locsame = true; }
                else
                {
                    // For numeric fields, differing text with the same whole number still agrees,
                    // e.g. "007" and "7" give "Yes".
                    if (myRevAssess.Mvars1[newid].edittype == 7)
                    {
                        if (int.TryParse(locorigval.Trim(), out int locorignum) && int.TryParse(locadjudval.Trim(), out int locadjudnum))
                        {
                            if (locorignum == locadjudnum) { locsame = true; }
                        }
                    }
                }
                if (locsame)
                {
                    match_text = "Yes";
                }
                else
                {
                    match_text = "No";
                }
            }
            return match_text;
        }
        /// <summary>
        /// Rebuilds the assessment record as one string by concatenating each variable's formatted
        /// value, using the adjudicated value when it is non-empty and the original otherwise.
        /// Record separators become "\n" and the end marker "%". Any exception shows a message and
        /// returns an empty string.
        /// </summary>
        public static string BuildReviewStringFromCollection(ref Review myRevAssess)
        {
            string locrvwstr = string.Empty;
            string locrvwstrval = string.Empty;
            string locvalstr = string.Empty;
            string mkey = string.Empty;
            string my_loc = string.Empty;
            try
            {

                // Types other than "MDS" follow the order of Mvars_export_collection; "MDS" walks
                // Mvars1 directly.
                if (myRevAssess.Pubtype != "MDS")
                {
                    foreach (KeyValuePair<string, ClsVarsShort> myvar in myRevAssess.Mvars_export_collection)
                    {
                        mkey = myvar.Key;
                        // For SWB and 3.0 types the Mvars1 key comes from the export entry's
                        // location; for the rest it comes from Mvars1's own location for the same
                        // key, upper-cased, so the export key must also exist in Mvars1.
                        if (myRevAssess.Pubtype == "SWB" || AssessmentMDS30_Check.Contains(";" + myRevAssess.Pubtype + ";") || AssessmentSWB30_Check.Contains(";" + myRevAssess.Pubtype + ";"))
                        {
                            my_loc = myRevAssess.Mvars_export_collection[mkey].location;
                        }
                        else
                        {
                            my_loc = myRevAssess.Mvars1[mkey].location.ToUpperInvariant();
                        }
                        // Variables with newid 0 add nothing to the string.
                        if (myRevAssess.Mvars1[my_loc].newid == 0) { continue; }
                        // Appending string.Empty turns a null adjudicated value into empty, so the
                        // original value is used.
                        locvalstr = myRevAssess.Mvars1[my_loc].ajudval + string.Empty;
                        // CR and LF fields skip formatting; locrvwstrval then still holds the
                        // previous piece until the switch below replaces it.
                        switch (myRevAssess.Mvars1[my_loc].fieldname.Trim())
                        {
                            case "CR":
                            case "LF":
                                break;
                            default:

                                if (string.IsNullOrEmpty(locvalstr))
                                {
                                    locrvwstrval = BuildReviewStringValue(myRevAssess.Mvars1[my_loc].origval, myRevAssess.Mvars1[my_loc].edittype, myRevAssess.Mvars1[my_loc].length, myRevAssess.Pubtype);
                                }
                                else
                                {
                                    locrvwstrval = BuildReviewStringValue(locvalstr, myRevAssess.Mvars1[my_loc].edittype, myRevAssess.Mvars1[my_loc].length, myRevAssess.Pubtype);
                                }
                                break;
                        }
                        // Separator fields replace the formatted text: "DATA_END" gives "%", and
                        // the other five names give "\n".
                        switch (myRevAssess.Mvars1[my_loc].fieldname.Trim())
                        {
                            case "DATA_END":
                            case "DATA_END_INDICATOR":
                            case "CRG_RTN":
                            case "LN_FD":
                            case "CR":
                            case "LF":
                                if (myRevAssess.Mvars1[my_loc].fieldname.Trim() == "DATA_END")
                                {
                                    locrvwstrval = "%";
                                }
                                else
                                {
                                    locrvwstrval = "\n";
                                }
                                break;

                        }
                        // Pieces are joined in loop order, so the record layout depends entirely
                        // on the collection's order.
                        locrvwstr = locrvwstr + locrvwstrval;
                    }
                }
                else // must use other to keep the order of aa4 - look back values
                {
                    // Same per-variable steps as above, except that keys always go through
                    // Mvars1's upper-cased location.
                    foreach (KeyValuePair<string, ClsVars> myvar in myRevAssess.Mvars1)
                    {
                        mkey = myvar.Key;
                        my_loc = myRevAssess.Mvars1[mkey].location.ToUpperInvariant();
                        if (myRevAssess.Mvars1[my_loc].newid == 0) { continue; }
                        locvalstr = myRevAssess.Mvars1[my_loc].ajudval + string.Empty;
                        switch (myRevAssess.Mvars1[my_loc].fieldname.Trim())
                        {
                            case "CR":
                            case "LF":
                                break;
                            default:

                                if (string.IsNullOrEmpty(locvalstr))
                                {
                                    locrvwstrval = BuildReviewStringValue(myRevAssess.Mvars1[my_loc].origval, myRevAssess.Mvars1[my_loc].edittype, myRevAssess.Mvars1[my_loc].length, myRevAssess.Pubtype);
                                }
                                else
                                {
                                    locrvwstrval = BuildReviewStringValue(locvalstr, myRevAssess.Mvars1[my_loc].edittype, myRevAssess.Mvars1[my_loc].length, myRevAssess.Pubtype);
                                }
                                break;
                        }
                        switch (myRevAssess.Mvars1[my_loc].fieldname.Trim())
                        {
                            case "DATA_END":
                            case "DATA_END_INDICATOR":
                            case "CRG_RTN":
                            case "LN_FD":
                            case "CR":
                            case "LF":
                                if (myRevAssess.Mvars1[my_loc].fieldname.Trim() == "DATA_END")
                                {
                                    locrvwstrval = "%";
                                }
                                else
                                {
                                    switch (myRevAssess.Mvars1[my_loc].fieldname.Trim())
                                    {
                                        case "CR":
                                        case "LF":
                                            locrvwstrval = "\n";
                                            break;
                                        default:
                                            locrvwstrval = "\n";
                                            break;

                                    }
                                }
                                break;

                        }
                        locrvwstr = locrvwstr + locrvwstrval;
                    }
                }
                return locrvwstr;
            }
            catch (Exception ex)
            {
                // On failure the caller receives an empty string rather than a partial record.
                Share.ShowMessageBox("Could not build review string. " + ex.Message, "Build Review Strig Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                return string.Empty;
            }
        }
        /// <summary>
        /// Formats one value into a field of fldlen characters for the rebuilt record. "@" becomes
        /// fldlen spaces. Dates become year-month-day, numbers are zero-padded on the left, codes
        /// are padded with "^", and everything else is padded with spaces on the right. A value
        /// longer than its field makes a padding count negative and throws, which ends in the catch
        /// and returns fldlen spaces.
        /// </summary>
        public static string BuildReviewStringValue(string value_to_use, int edittype, int fldlen, string thetype)
        {

            string value_to_use_collection = string.Empty;
            try
            {

                if (value_to_use.Trim() == "@")
                {
                    value_to_use_collection = new string(' ', fldlen);
                    return value_to_use_collection;
                }
                // 3.0 types have their own date, number and code rules; other types use the rules
                // in the else branch.
                if (AssessmentMDS30_Check.Contains(";" + thetype + ";") || AssessmentSWB30_Check.Contains(";" + thetype + ";"))
                {
                    // 3.0 date values longer than one character: "--------" is kept as is.
                    if (edittype == 10 && value_to_use.Trim().Length > 1)
                    {
                        if (value_to_use == "--------")
                        {
                            value_to_use_collection = value_to_use;
                        }
                        else if (Share.CountFor(value_to_use, "/") == 2)
                        {
                            // Two slashes mean "MM/DD/YYYY", rearranged to "YYYYMMDD" by taking
                            // characters 6 to 9, then 0 to 1, then 3 to 4.
                            value_to_use_collection = value_to_use.Substring(6, 4) + value_to_use.Substring(0, 2) + value_to_use.Substring(3, 2);
                        }
                        else if (Share.CountFor(value_to_use, "/") == 1)
                        {
                            // One slash means "MM/YYYY", rearranged to "YYYYMM" followed by two
                            // spaces, so the field stays eight wide.
                            value_to_use_collection = (value_to_use.Substring(3, 4) + value_to_use.Substring(0, 2) + "  ");
                        }
                        else if (value_to_use.Length == 4)
                        {
                            value_to_use_collection = (value_to_use + "    ");
                        }
                        else
                        {
                            // Any other date text is right-padded with spaces to the field width.
                            value_to_use_collection = (value_to_use.TrimEnd() + new string(' ', fldlen - value_to_use.TrimEnd().Length));
                        }

                    }
                    else if (edittype == 7 && !(string.IsNullOrEmpty(value_to_use)) && fldlen > 1 && value_to_use != "-" && value_to_use != "^")
                    {
                        // Numbers are zero-padded on the left, e.g. "42" in a five-wide field
                        // gives "00042"; "-" and "^" skip this and are space-padded instead.
                        value_to_use_collection = new string('0', fldlen - value_to_use.TrimEnd().Length) + value_to_use.Trim();
                    }
                    else if (edittype == 6 && !(string.IsNullOrEmpty(value_to_use)) && value_to_use != "-" && value_to_use != "^")
                    {
                        // Codes are trimmed, and a code that already fills the field gets no
                        // prefix.
                        value_to_use_collection = value_to_use.Trim();
                        // The prefix depends on the first character of the untrimmed value: "V"
                        // and other codes get "^^" if two more characters fit, "E" gets "^" if one
                        // fits, so a leading space falls into the "^^" rule.
                        if (value_to_use_collection.Length >= fldlen)
                        {

                        }
                        else if (value_to_use.Substring(0, 1) == "V" && value_to_use_collection.Length <= fldlen - 2)
                        {
                            value_to_use_collection = "^^" + value_to_use_collection;
                        }
                        else if (value_to_use.Substring(0, 1) == "E" && value_to_use_collection.Length <= fldlen - 1)
                        {
                            value_to_use_collection = "^" + value_to_use_collection;
                        }
                        else if (value_to_use_collection.Length <= fldlen - 2)
                        {
                            value_to_use_collection = "^^" + value_to_use_collection;
                        }
                        // Then "^" pads to the width, e.g. "E11" in seven gives "^E11^^^", "V123"
                        // gives "^^V123^" and "123" gives "^^123^^".
                        value_to_use_collection = (value_to_use_collection + new string('^', fldlen - value_to_use_collection.TrimEnd().Length));
                    }
                    else
                    {
                        // Plain values are right-padded with spaces, e.g. "AB" in four gives "AB
                        // ".
                        value_to_use_collection = (value_to_use.TrimEnd() + new string(' ', fldlen - value_to_use.TrimEnd().Length));

                    }
                }
                else
                {
                    // For the other types a lone "-" fills the whole field with dashes.
                    if (value_to_use.TrimEnd().Length == 1 && value_to_use.Trim() == "-")
                    {
                        value_to_use_collection = new string('-', fldlen);

                    }
                    else if (edittype == 10 && value_to_use.Trim().Length == 10)
                    {
                        // Only ten-character dates are converted, "MM/DD/YYYY" to "YYYYMMDD";
                        // other date text falls through to later rules.
                        value_to_use_collection = value_to_use.Substring(6, 4) + value_to_use.Substring(0, 2) + value_to_use.Substring(3, 2);
                    }
                    else if (edittype == 7 && fldlen > 1)
                    {
                        // Numbers are zero-padded as for 3.0 types, but without the "^" exclusion,
                        // so "^" is padded like a digit.
                        value_to_use_collection = new string('0', fldlen - value_to_use.TrimEnd().Length) + value_to_use.Trim();
                    }
                    else if (edittype == 6 && !(string.IsNullOrEmpty(value_to_use)) && value_to_use != "-" && value_to_use != "^")
                    {
                        value_to_use_collection = value_to_use.Trim();
                        // Codes starting with "V" or "E" keep their text; others shorter than
                        // seven characters get one leading space.
                        if (value_to_use.Substring(0, 1) == "V" || value_to_use.Substring(0, 1) == "E")
                        {

                        }
                        else
                        {
                            if (value_to_use_collection.Length < 7)
                            {
                                value_to_use_collection = " " + value_to_use_collection;
                            }
                        }
                        // The padding count includes the leading space added above, so the
                        // field is fldlen wide.
                        value_to_use_collection = (value_to_use_collection + new string('^', fldlen - value_to_use_collection.Length));
                    }
                    else
                    {
                        // Any remaining value, empty included, becomes spaces to the field width
                        // after its own text.
                        value_to_use_collection = (value_to_use.TrimEnd() + new string(' ', fldlen - value_to_use.TrimEnd().Length));

                    }

                }
                return value_to_use_collection;


            }
            catch (Exception ex)
            {
                // The blank fallback keeps the field width, so the rest of the record stays
                // aligned even when one value fails.
                Share.ShowMessageBox("Could not build review data item: " + ex.Message, "BuildReviewString Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                return (new string(' ', fldlen));
            }
        }
        /// <summary>
        /// Adds one variable's stored match counts into the Review totals: Denominator, Numerator,
        /// Numerator_5percent and Numerator_reason_adjusted. It reads the
        /// adjudicated-versus-original results that BuildMatchAll stored. Example: match 0 with
        /// code "2" adds 1 to the denominator and to both adjusted numerators, but 0 to Numerator.
        /// </summary>
        public static void SumItemScore(ref Review myReviewAssess, string mvarkeyname)
        {
            long locvarmatch;
            string locvarmatchcod;
            bool locvarmatchdone = false;
            string locvarmatchtxt = "";
            try
            {
                // Items with a zero denominator, such as edit type 4, leave every total untouched.
                if (myReviewAssess.Mvars1[mvarkeyname].denomcnt == 0) { return; }
                myReviewAssess.Denominator += myReviewAssess.Mvars1[mvarkeyname].denomcnt;
                locvarmatch = myReviewAssess.Mvars1[mvarkeyname].matchcntadjudorig;
                locvarmatchcod = myReviewAssess.Mvars1[mvarkeyname].matchcodadjudorig; 
                if (locvarmatch == 1)
                {
                    locvarmatchdone = true;  // count for 5 % and count for % with no reasons
                }
                // A full match adds 1 to all three numerators and marks the item as counted.
                myReviewAssess.Numerator += locvarmatch;
                myReviewAssess.Numerator_5percent += locvarmatch;
                myReviewAssess.Numerator_reason_adjusted += locvarmatch;

                if (!locvarmatchdone)
                {
                    // A non-matching item with code "1", "2" or "3" still counts for the 5 percent
                    // and reason-adjusted numerators, but not for Numerator.
                    if (locvarmatchcod == "1" || locvarmatchcod == "2" || locvarmatchcod == "3")
                    {
                        myReviewAssess.Numerator_5percent++;
                        myReviewAssess.Numerator_reason_adjusted++;
                        locvarmatchdone = true;  // count for 5 % and count for % with no reasons
                    }
                }
                // A reason whose looked-up value is "FALSE", in any case, adds to the
                // reason-adjusted numerator only, and only when the item was not already counted,
                // so it never adds twice.
                if (myReviewAssess.Mvars1[mvarkeyname].reason != string.Empty)
                {
                    locvarmatchtxt = MDSLoadData.GetReasonValue(myReviewAssess, myReviewAssess.Mvars1[mvarkeyname].reason);
                    if (locvarmatchtxt.ToUpperInvariant() == "FALSE")
                    {
                        if (!locvarmatchdone)
                        {
                            myReviewAssess.Numerator_reason_adjusted++;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Share.ShowMessageBox("Could not sum item score: " + ex.Message, "SumItScore Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);

            }
        }

        /// <summary>
        /// Tells whether a screen applies to a record type. The first switch allows screens by
        /// type, e.g. "Q" allows the three quarterly screens and "MPAFB". The second treats any
        /// screen outside the fixed list of standard names as valid for every type except "D" and
        /// "R". Example: type "Q" with "ANNUAL" is false, while a screen named "XYZ" is true. The
        /// last two parameters are not read.
        /// </summary>
        public static bool ValidScreen(string screenname, string locrectype, string aa8a, string aa8b)
        {
            bool valid_screen = false;
            // Unlisted types, "D" included, fall to the default, so "ANNUAL" is the only screen
            // allowed for a discharge.
            switch (locrectype)
            {
                case "A":
                case "AM":
                case "AO":
                    if (String.Format(";ADMISSIO;").Contains(";" + screenname + ";"))
                    {
                        valid_screen = true;
                    }
                    break;
                case "Q":
                case "QO":
                    if (String.Format(";QUARTER1;QUARTER2;QUARTER3;MPAFB;").Contains(";" + screenname + ";"))
                    {
                        valid_screen = true;
                    }
                    break;
                case "QM":
                    if (String.Format(";ANNUAL;MPAFB;").Contains(";" + screenname + ";"))
                    {
                        valid_screen = true;
                    }
                    break;
                case "R":
                    if (String.Format(";REENTER;").Contains(";" + screenname + ";"))
                    {
                        valid_screen = true;
                    }
                    break;
                case "O":
                case "OO":
                    if (String.Format(";ANNUAL;").Contains(";" + screenname + ";"))
                    {
                        valid_screen = true;
                    }
                    break;
                case "OM":
                    if (String.Format(";ANNUAL;MPAFB;").Contains(";" + screenname + ";"))
                    {
                        valid_screen = true;
                    }
                    break;

                default:
                    if (String.Format(";ANNUAL;").Contains(";" + screenname + ";"))
                    {
                        valid_screen = true;
                    }
                    break;

            }
            // "D" and "R" keep the first switch's answer; "R" allows only "REENTER".
            switch (locrectype)
            {
                case "D":
                case "R":
                    break;
                default:
                    if (!valid_screen)
                    {
                        // The names are ";"-delimited and matched whole, so only exact standard
                        // names stay invalid.
                        if (String.Format(";ANNUAL;ANNUALEX;QUART1X;QUART2X;QUART3X;QUARTER1;QUARTER2;QUARTER3;REENTER;ADMISSIO;ADMITEX;DISCH2;DISCHARG;MDSHEAD;MDSSS000;QUART4X;QUARTER4;RAPS;MPAF;MPAFX;MPAFB;MPAFBX;").Contains(";" + screenname + ";"))
                        {
                            valid_screen = false;
                        }
                        else
                        {
                            valid_screen = true;
                        }
                    }
                    break;
            }

            return valid_screen;
        }

        /// <summary>
        /// SWB screen check: only three exact pairs are valid, discharge "D" with "DISCH1", "S"
        /// with "SWBMAIN1" and re-entry "R" with "REENTRY1"; anything else, case differences
        /// included, is false.
        /// </summary>
        public static bool ValidScreenSWB(string screenname, string locrectype, string aa8a, string aa8b)
        {
            if (locrectype == "D" && screenname == "DISCH1")
            {
                return true;
            }
            else if (locrectype == "S" && screenname == "SWBMAIN1")
            {
                return true;
            }
            else if (locrectype == "R" && screenname == "REENTRY1")
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Runs after a review closes. Unless access rights are "V", it calls FreezeClearAssessment
        /// for the assessment and user. If the review finished, it rewrites the selected list
        /// entry's status using GetReviewStatus with today's date in MM/dd/yyyy form, puts the
        /// entry back into AssessmentList at the selected index and refreshes the ListView.
        /// </summary>
        public void ReviewAssessmentPostActions(bool pubreviewdone, string pubreviewstatus, string pubreviewrights, string pubassessmentid, string qcdataconn, string pubuserid, ref System.Windows.Controls.ListView Lstv_assessments, ref ObservableCollection<AssessmentListItem> AssessmentList)
        {
            bool theresult;
            string resultnote = "";
            string loctoday = "";
            AssessmentListItem theAssessment = new AssessmentListItem();

            theresult = pubreviewdone;
            resultnote = pubreviewstatus;
            // The call is skipped only for the rights value "V"; every other value, an empty one
            // included, calls FreezeClearAssessment.
            if (pubreviewrights != "V")
            {
                MDSSaveData.FreezeClearAssessment(qcdataconn, "", pubassessmentid, pubuserid);
            }
            // An unfinished review changes nothing in the list.
            if (theresult)  // refresh
            {
                theAssessment = (AssessmentListItem)Lstv_assessments.SelectedItem;
                // The date is formatted with the current culture's separator, so the slash may
                // render differently on some systems.
                loctoday = String.Format("{0:MM/dd/yyyy}", DateTime.Now);
                resultnote = GetReviewStatus(pubuserid, loctoday, resultnote);
                theAssessment.Status = resultnote;


                // Writes the entry back at the selected index; with no selection (index -1)
                // nothing is replaced.
                for (int i = 0; i <= AssessmentList.Count - 1; i++)
                {
                    if (i == Lstv_assessments.SelectedIndex)
                    {
                        AssessmentList[i] = theAssessment;
                        break;
                    }
                }
                // Reassigning the source and calling Items.Refresh makes the ListView re-read its
                // items, so the new Status shows even if the item raises no change notification.
                Lstv_assessments.ItemsSource = AssessmentList;
                Lstv_assessments.Items.Refresh();
            }
        }




    }
}
