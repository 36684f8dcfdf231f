/*
 * Imports and writes a line-based exchange file wrapped in a <QCExchange> element.
 * Import_exchange_file reads the file line by line, collects the lines between each <TABLE=name>
 * and </TABLE> marker into one XML block, and passes each block at once to import_exchange_format.
 * That method finds or allocates an ID for the block by table name, asks before overwriting an
 * existing assessment or review, and inserts or updates the row. One ExchangeFileItem carries
 * state from block to block: the facility, patient, stay and assessment IDs resolved by earlier
 * blocks link the later ones, and add and update counts are summed for the closing message. For
 * export, WriteExchangeFile saves text built by MDSReadData, and the header and trailer helpers
 * write the wrapper lines the reader looks for.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows;

namespace MDSQCT.Modules
{
    /// <summary>
    /// Has only static members and no fields. All state shared between table blocks lives in the
    /// ExchangeFileItem passed by ref.
    /// </summary>
    internal class ExchangeData
    {
        /// <summary>
        /// Returns false if the header line is wrong, if a table block fails to import, or if
        /// anything throws. Otherwise it returns true, even when nothing was imported. On the
        /// header and failed-block paths, and when no assessment was counted, the ref outputs
        /// become "!" and "". After a successful import they get the first imported patient's HIC
        /// and last name. The catch path leaves both ref arguments as the caller passed them.
        /// </summary>
        public static bool Import_exchange_file(string locconnection, string filename, ref string first_import_hic, ref string first_import_lastnameinc)
        {
            try
            {
                DataModel.ExchangeFileItem thisExchangeFile = new DataModel.ExchangeFileItem();
                using StreamReader myFile = new StreamReader(filename);
                int lfilecnt = 0;
                bool bcontinue = false;
                bool ret = false;
                // These two are never reassigned. They are the values handed back through the ref
                // arguments on every failure path and when nothing was processed.
                string this_hic = "!";
                string this_lastname = "";

                // These fields start as "" because import_exchange_format calls Trim and Contains
                // on them. A null value there would throw for the first PATIENT block.
                thisExchangeFile = new DataModel.ExchangeFileItem
                {
                    First_import_hic = "",
                    First_import_lastname = "",
                    Patient_list = ""
                };

                do
                {
                    // ReadLine returns null at end of file, and the break below is what actually
                    // ends the loop in that case.
                    thisExchangeFile.Locdatastring = myFile.ReadLine();
                    if (thisExchangeFile.Locdatastring == null)
                        break;
                    lfilecnt++;
                    if (lfilecnt == 1)
                    {
                        // The first line must equal the opening tag exactly after upper-casing,
                        // with no trimming. WriteExportHeader's "<QCExchange>" passes, but leading
                        // spaces or a BOM-less mismatch would not. After this check the line still
                        // falls through to the tests below, where it matches none of them.
                        if (thisExchangeFile.Locdatastring.ToUpperInvariant() != "<QCEXCHANGE>")
                        {
                            HelperClasses.Share.ShowMessageBox("Exchange complete. There were no assessments processed.", "Exchange File", MessageBoxButton.OK, MessageBoxImage.Error);
                            first_import_hic = this_hic;
                            first_import_lastnameinc = this_lastname;
                            myFile.Close();
                            return false;
                        }
                    }
                    else
                    {
                        // The trailer ends reading even if lines follow it. It is compared whole,
                        // like the header, so WriteExportTrailer's "</QCExchange>" matches. A
                        // missing trailer is also accepted, because end of file breaks the loop
                        // too.
                        if (thisExchangeFile.Locdatastring.ToUpperInvariant() == "</QCEXCHANGE>")
                            break;
                    }

                    // The match is case-sensitive and looks only for "<TABLE". A closing
                    // "</TABLE>" does not match, because of its slash. The name is the text
                    // between the first "=" and the first ">". For "<TABLE=PATIENT>", "=" is at 6
                    // and ">" at 14, so Substring(7, 7) gives "PATIENT". A line with no ">", or
                    // with ">" before "=", gives a negative length and throws into the catch
                    // below.
                    if (thisExchangeFile.Locdatastring.Trim().Contains("<TABLE"))
                    {
                        bcontinue = true;
                        thisExchangeFile.Tablename = thisExchangeFile.Locdatastring.Substring(thisExchangeFile.Locdatastring.IndexOf("=") + 1, thisExchangeFile.Locdatastring.IndexOf(">") - thisExchangeFile.Locdatastring.IndexOf("=") - 1);
                    }
                    else if (thisExchangeFile.Locdatastring.Trim().Contains("</TABLE>"))
                    {
                        thisExchangeFile.Statustext = "Importing record for Table=" + thisExchangeFile.Tablename;
                        // Each block is written as soon as it closes. A false result stops the
                        // whole file, but blocks already imported before it are not undone here. A
                        // true result covers both "written" and "skipped on purpose".
                        ret = import_exchange_format(locconnection, ref thisExchangeFile);
                        bcontinue = false;
                        // This is the only place Xmlset is cleared. Without it, the next block
                        // would carry this block's XML in front of its own.
                        thisExchangeFile.Xmlset = "";
                        if (!ret)
                        {
                            HelperClasses.Share.ShowMessageBox("Exchange Import stopped.", "Exchange Import Stopped", MessageBoxButton.OK, MessageBoxImage.Error);
                            first_import_hic = this_hic;
                            first_import_lastnameinc = this_lastname;
                            myFile.Close();
                            return false;
                        }
                    }
                    else if (bcontinue)
                    {
                        // ReadLine also splits the review XML at its "\n" line ends: rejoin with "\n"
                        // so it comes back as it was written.
                        thisExchangeFile.Xmlset = thisExchangeFile.Xmlset + thisExchangeFile.Locdatastring + "\n";
                    }
                    else
                    {
                        // Outside a table block, only the Export_Date line is read. Export_Type,
                        // Export_Time and Export_User lines are passed over.
                        if (thisExchangeFile.Locdatastring.Contains("<Export_Date>"))
                        {
                            thisExchangeFile.Exportdate =HelperClasses.XMLHelper.GetXMLString(thisExchangeFile.Locdatastring, "Export_Date");
                        }
                    }
                } while (thisExchangeFile.Locdatastring != null)
                        ;
                // Only assessment adds and updates decide this branch. A file whose only imports
                // were reviews shows the "no assessments" message, and the review counts appear
                // only in the other message.
                if ((thisExchangeFile.Totalcntadd + thisExchangeFile.Totalcntupdate) == 0)
                {
                    HelperClasses.Share.ShowMessageBox("Exchange complete. There were no assessments processed.", "Exchange File", MessageBoxButton.OK, MessageBoxImage.Error);
                    first_import_hic = this_hic;
                    first_import_lastnameinc = this_lastname;
                }
                else
                {
                    HelperClasses.Share.ShowMessageBox("Exchange complete." + Environment.NewLine + Environment.NewLine + "Number of total assessments imported =" + (thisExchangeFile.Totalcntadd + thisExchangeFile.Totalcntupdate).ToString() + Environment.NewLine + thisExchangeFile.Totalcntadd.ToString() + " Added" + Environment.NewLine + thisExchangeFile.Totalcntupdate.ToString() + " Updated" + Environment.NewLine + Environment.NewLine + Environment.NewLine + "Number of total reviews imported = " + (thisExchangeFile.Reviewcntadd + thisExchangeFile.Reviewcntupdate).ToString() + Environment.NewLine + thisExchangeFile.Reviewcntadd.ToString() + " Added " + Environment.NewLine + thisExchangeFile.Reviewcntupdate.ToString() + " Updated", "Exchange Data", MessageBoxButton.OK, MessageBoxImage.Information);
                    // "!" tells the main screen that there is no HIC to search by.
                    first_import_hic = thisExchangeFile.First_import_hic.Trim() == "" ? "!" : thisExchangeFile.First_import_hic.Trim();
                    // Unlike the HIC, a blank last name is passed on as "" with no marker.
                    first_import_lastnameinc = thisExchangeFile.First_import_lastname.Trim();
                }

                myFile.Close();
                return true;
            }
            catch (Exception ex)
            {
                // Covers failure to open the file, a malformed TABLE line, and any other exception
                // raised here. import_exchange_format catches its own exceptions.
                HelperClasses.Share.ShowMessageBox("Exchange File " + filename + " could not be read:" + ex.Message, "Exchange File", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }

        /// <summary>
        /// Handles one table block, chosen by an exact, case-sensitive match on Tablename. A return
        /// of true means "go on with the next block", whether the row was written or deliberately
        /// skipped; false means stop the import. lwhere is set only when a matching row already
        /// exists, which switches the final write from insert to update. lxmladd holds the resolved
        /// ID elements sent along with the block's XML.
        /// </summary>
        public static bool import_exchange_format(string locconnection, ref DataModel.ExchangeFileItem inExItem)
        {
            bool boktowrite = false;
            bool bcancel = false;
            bool brecordexists = false;
            string lkey = "";
            string lfacilityid = "";
            string lfacilityname = "";
            string lfiid = "";
            string lwhere = "";
            string lxmladd = "";
            string llastname = "";
            string lgender = "";
            string ldob = "";
            string lhic = "";
            string lpatientid = "";
            string lmrid = "";
            string lexportid = "";
            string lasmtid = "";
            string lassminfo = "";
            string lasmttype = "";
            string lasmtsecondary = "";

            string lrefdate = "";

            try
            {
                boktowrite = false;
                bcancel = false;
                brecordexists = false;
                // A facility is matched by name and state ID. The resolved ID is kept in the item
                // so later STAY, ASSESSMENT and EXPORT blocks link to it.
                if (inExItem.Tablename == "FACILITY")
                {
                    boktowrite = true;
                    lfacilityid = HelperClasses.XMLHelper.GetXMLString(inExItem.Xmlset, "STATE_id");
                    lfacilityname = HelperClasses.XMLHelper.GetXMLString(inExItem.Xmlset, "NAME");

                    lfiid = MDSReadData.GetFacilityID(locconnection, lfacilityname, lfacilityid);
                    // An "ERROR" lookup returns bcancel, which is still false at this point, so
                    // the whole import stops.
                    if (lfiid == "ERROR")
                        return bcancel;
                    if (lfiid == "")
                    {
                        // No match means a new row. A fresh ID is taken with the "F" argument, and
                        // lwhere stays "" so the write below inserts.
                        lfiid = MDSReadData.GetNextFIID(locconnection, "F");
                        inExItem.Fu_faciility_id = lfiid;
                    }
                    else
                    {
                        inExItem.Fu_faciility_id = lfiid;
                        lwhere = " fu_facility_ID = '" + lfiid + "'";
                        brecordexists = true;
                    }
                    lxmladd = "<fu_facility_id>" + lfiid + "</fu_facility_id>";
                }
                else if (inExItem.Tablename == "PATIENT")
                {
                    boktowrite = true;
                    llastname = HelperClasses.XMLHelper.GetXMLString(inExItem.Xmlset, "LAST_NAME");
                    lgender = HelperClasses.XMLHelper.GetXMLString(inExItem.Xmlset, "GENDER");
                    ldob = HelperClasses.XMLHelper.GetXMLString(inExItem.Xmlset, "DOB");

                    lhic = HelperClasses.XMLHelper.GetXMLString(inExItem.Xmlset, "MEDICARE_NUM");
                    // Records the first patient whose HIC or last name is non-blank. If both are
                    // blank for one patient, the next patient gets the chance, and once set the
                    // values stay for the rest of the file.
                    if (inExItem.First_import_hic.Trim() == "" && inExItem.First_import_lastname.Trim() == "")
                    {
                        inExItem.First_import_hic = lhic;
                        inExItem.First_import_lastname = llastname;
                    }
                    // A patient is matched on last name, gender, date of birth and HIC together.
                    lpatientid = MDSReadData.GetPatientID(locconnection, llastname, lgender, ldob, lhic);
                    if (lpatientid == "ERROR")
                        return bcancel;
                    if (lpatientid == "")
                    {
                        lpatientid = MDSReadData.GetNextFIID(locconnection, "P");
                        inExItem.Fu_patient_id = lpatientid;
                    }
                    else
                    {
                        inExItem.Fu_patient_id = lpatientid;
                        // Patient_list holds the ";"-terminated IDs of patients already handled in
                        // this file. A repeat block for a known patient returns true without
                        // writing. Fu_patient_id has already been set, so the following blocks
                        // still link to that patient.
                        if (inExItem.Patient_list.Contains(lpatientid + ";"))
                        {
                            bcancel = true;
                            return bcancel;
                        }

                        lwhere = " fu_patient_ID='" + lpatientid + "'";
                        brecordexists = true;
                    }

                    lxmladd = "<fu_patient_id>" + lpatientid + "</fu_patient_id>";
                    // Both new and existing patients are added, so only the first block for a
                    // given patient in the file is written.
                    inExItem.Patient_list = inExItem.Patient_list + lpatientid + ";";
                }
                else if (inExItem.Tablename == "STAY")
                {
                    boktowrite = true;

                    // A stay is looked up by the facility and patient IDs left in the item by the
                    // earlier FACILITY and PATIENT blocks.
                    lmrid = MDSReadData.GetStayID(locconnection, inExItem.Fu_faciility_id, inExItem.Fu_patient_id);
                    if (lmrid == "ERROR")
                        return bcancel;
                    if (lmrid == "")
                    {
                        lmrid = MDSReadData.GetNextFIID(locconnection, "S");
                        inExItem.Fu_mr_id = lmrid;
                    }
                    else
                    {
                        inExItem.Fu_mr_id = lmrid;
                        lwhere = " fu_mr_id='" + lmrid + "'";
                        brecordexists = true;
                    }


                    lxmladd = "<fu_mr_id>" + lmrid + "</fu_mr_id><mr_id>" + lmrid + "</mr_id><fu_patient_id>" + inExItem.Fu_patient_id + "</fu_patient_id><fu_facility_id>" + inExItem.Fu_faciility_id + "</fu_facility_id>";
                }
                else if (inExItem.Tablename == "CLAIM")
                {
                }
                else if (inExItem.Tablename == "ASSESSMENT")
                {
                    // CLAIM blocks above, and assessments whose type is empty or in none of the
                    // lists below, leave boktowrite false. They return true without writing
                    // anything.
                    lassminfo = HelperClasses.XMLHelper.GetXMLString(inExItem.Xmlset, "ASMT_PRIMARY_REASON");
                    lasmtsecondary = HelperClasses.XMLHelper.GetXMLString(inExItem.Xmlset, "ASMT_SECONDARY_REASON");
                    lkey = HelperClasses.XMLHelper.GetXMLString(inExItem.Xmlset, "ASMT_STRING");

                    // The type is taken from the ASMT_STRING key. Each list is tested with ";" on
                    // both sides of the type, so a type matches only a whole ";"-separated entry
                    // and never part of a longer one.
                    lasmttype = ReviewAssessments.GetAssessmentType(lkey);
                    if (lasmttype == "")
                    {
                    }
                    else if (ReviewAssessments.AssessmentMDS_Check.Contains(";" + lasmttype + ";"))
                    {
                        boktowrite = true;

                        // Besides the ID, this lookup fills lrefdate, which is used only in the
                        // prompt text.
                        lasmtid = MDSReadData.GetAssessmentIDMDS(locconnection, lkey, lassminfo, lasmtsecondary, inExItem.Fu_patient_id, ref lrefdate);
                        if (lasmtid == "ERROR")
                            return bcancel;
                        if (lasmtid == "")
                        {
                            lasmtid = MDSReadData.GetNextFIID(locconnection, "A");
                            inExItem.Fu_assessment_id = lasmtid;
                        }
                        else
                        {
                            inExItem.Fu_assessment_id = lasmtid;
                            lwhere = " fu_asmt_ID='" + lasmtid + "'";
                            brecordexists = true;
                            // Once Ignorewarnings is true it stays in the item, and every later
                            // existing assessment or review is overwritten without asking.
                            if (!inExItem.Ignorewarnings)
                            {
                                UserControls.ExchangeWarningDisplay frmexchange = new UserControls.ExchangeWarningDisplay();
                                // The last name is read from key positions 166–183 and the birth
                                // date from 188–195. A key shorter than 196 characters makes
                                // Substring throw, which the catch turns into a stopped import.
                                // The text is kept in the item for the EXPORT block's prompt.
                                inExItem.Assessment_descrption = "MDS Assessment with Last Name=" + lkey.Substring(166, 18).Trim() + ", Birth Date=" + lkey.Substring(188, 8) + ", Primary Reason For Assessment=" + lassminfo + ", Special Reason for Assessment Code=" + lasmtsecondary + ", Reference Date=" + lrefdate;
                                frmexchange.txbPrompt.Text = inExItem.Assessment_descrption + " already exists.  Update this assessment with Exchange Data?";
                                frmexchange.Title = "Warning";
                                var ret = frmexchange.ShowDialog();
                                // ShowDialog returns a nullable bool, and only an explicit false
                                // counts as declining. Declining returns true, so this block is
                                // skipped and the import goes on. The checkbox state is still
                                // copied, so declining with the box ticked also silences later
                                // prompts.
                                if (ret == false)
                                {
                                    inExItem.Ignorewarnings = frmexchange.pubignorewarnings;
                                    bcancel = true;
                                    return bcancel;
                                }
                                else
                                {
                                    inExItem.Ignorewarnings = frmexchange.pubignorewarnings;
                                    // Accepting without ticking "ignore warnings" brings up a
                                    // second confirmation. Its checkbox is hidden, so the flag
                                    // copied afterwards reflects whatever that dialog holds.
                                    if (inExItem.Ignorewarnings == false)
                                    {
                                        frmexchange = new UserControls.ExchangeWarningDisplay();
                                        frmexchange.txbPrompt.Text = "Are you sure you want to update the assessment data?";
                                        frmexchange.Title = "Warning";
                                        frmexchange.ChbxIgnoreWarnings.Visibility = System.Windows.Visibility.Hidden;
                                        ret = frmexchange.ShowDialog();
                                        if (ret == false)
                                        {
                                            inExItem.Ignorewarnings = frmexchange.pubignorewarnings;
                                            bcancel = true;
                                            return bcancel;
                                        }
                                        else
                                        {
                                            inExItem.Ignorewarnings = frmexchange.pubignorewarnings;
                                        }

                                        frmexchange = null;
                                    }
                                }
                            }
                        }

                        lxmladd = "<fu_asmt_id>" + lasmtid + "</fu_asmt_id><fu_facility_id>" + inExItem.Fu_faciility_id + "</fu_facility_id><fu_patient_id>" + inExItem.Fu_patient_id + "</fu_patient_id><asmt_id>" + lasmtid + "</asmt_id>";
                    }
                    else if (ReviewAssessments.AssessmentMDS30_Check.Contains(";" + lasmttype + ";") || ReviewAssessments.AssessmentSWB30_Check.Contains(";" + lasmttype + ";"))
                    {
                        boktowrite = true;

                        // MDS30 and SWB30 types share this lookup. Their key layout differs: last
                        // name at 292–309 and birth date at 350–357. So the prompt path needs a
                        // key of at least 358 characters.
                        lasmtid = MDSReadData.GetAssessmentIDMDS30(locconnection, lkey, lassminfo, lasmtsecondary, inExItem.Fu_patient_id, ref lrefdate);
                        if (lasmtid == "ERROR")
                            return bcancel;
                        if (lasmtid == "")
                        {
                            lasmtid = MDSReadData.GetNextFIID(locconnection, "A");
                            inExItem.Fu_assessment_id = lasmtid;
                        }
                        else
                        {
                            inExItem.Fu_assessment_id = lasmtid;
                            lwhere = " fu_asmt_ID='" + lasmtid + "'";
                            brecordexists = true;
                            if (!inExItem.Ignorewarnings)
                            {
                                UserControls.ExchangeWarningDisplay frmexchange = new UserControls.ExchangeWarningDisplay();
                                inExItem.Assessment_descrption = "MDS Assessment with Last Name=" + lkey.Substring(292, 18).Trim() + ", Birth Date=" + lkey.Substring(350, 8) + ", Type of assessment: OBRA=" + lassminfo + ", Type of assessment: PPS=" + lasmtsecondary + ", Assessment reference date=" + lrefdate;
                                frmexchange.txbPrompt.Text = inExItem.Assessment_descrption + " already exists.  Update this assessment with Exchange Data?";
                                frmexchange.Title = "Warning";
                                var ret = frmexchange.ShowDialog();
                                if (ret == false)
                                {
                                    inExItem.Ignorewarnings = frmexchange.pubignorewarnings;
                                    bcancel = true;
                                    return bcancel;
                                }
                                else
                                {
                                    inExItem.Ignorewarnings = frmexchange.pubignorewarnings;
                                    if (inExItem.Ignorewarnings == false)
                                    {
                                        frmexchange = new UserControls.ExchangeWarningDisplay();
                                        frmexchange.txbPrompt.Text = "Are you sure you want to update the assessment data?";
                                        frmexchange.Title = "Warning";
                                        frmexchange.ChbxIgnoreWarnings.Visibility = System.Windows.Visibility.Hidden;
                                        ret = frmexchange.ShowDialog();
                                        if (ret == false)
                                        {
                                            inExItem.Ignorewarnings = frmexchange.pubignorewarnings;
                                            bcancel = true;
                                            return bcancel;
                                        }
                                        else
                                        {
                                            inExItem.Ignorewarnings = frmexchange.pubignorewarnings;
                                        }

                                        frmexchange = null;
                                    }
                                }
                            }
                        }

                        lxmladd = "<fu_asmt_id>" + lasmtid + "</fu_asmt_id><fu_facility_id>" + inExItem.Fu_faciility_id + "</fu_facility_id><fu_patient_id>" + inExItem.Fu_patient_id + "</fu_patient_id><asmt_id>" + lasmtid + "</asmt_id>";
                    }
                    else if (ReviewAssessments.AssessmentSWB_Check.Contains(";" + lasmttype + ";"))
                    {
                        boktowrite = true;

                        // SWB keys are read at the same positions as the MDS branch, 166 and 188,
                        // when the prompt is built.
                        lasmtid = MDSReadData.GetAssessmentIDSWB(locconnection, lkey, lassminfo, lasmtsecondary, inExItem.Fu_patient_id, ref lrefdate);
                        if (lasmtid == "ERROR")
                            return bcancel;
                        if (lasmtid == "")
                        {
                            lasmtid = MDSReadData.GetNextFIID(locconnection, "A");
                            inExItem.Fu_assessment_id = lasmtid;
                        }
                        else
                        {
                            inExItem.Fu_assessment_id = lasmtid;
                            lwhere = " fu_asmt_ID='" + lasmtid + "'";
                            brecordexists = true;
                            if (!inExItem.Ignorewarnings)
                            {
                                UserControls.ExchangeWarningDisplay frmexchange = new UserControls.ExchangeWarningDisplay();
                                inExItem.Assessment_descrption = "SWB Assessment with Last Name=" + lkey.Substring(166, 18).Trim() + ", Birth Date=" + lkey.Substring(188, 8) + ", Type of assessment: OBRA=" + lassminfo + ", Primary Reasons For Assessment=" + lassminfo + ", PPS Scheduled Assessments=" + lasmtsecondary + ", Reference Date=" + lrefdate;
                                frmexchange.txbPrompt.Text = inExItem.Assessment_descrption + " already exists.  Update this assessment with Exchange Data?";
                                frmexchange.Title = "Warning";
                                var ret = frmexchange.ShowDialog();
                                if (ret == false)
                                {
                                    inExItem.Ignorewarnings = frmexchange.pubignorewarnings;
                                    bcancel = true;
                                    return bcancel;
                                }
                                else
                                {
                                    inExItem.Ignorewarnings = frmexchange.pubignorewarnings;
                                    if (inExItem.Ignorewarnings == false)
                                    {
                                        frmexchange = new UserControls.ExchangeWarningDisplay();
                                        frmexchange.txbPrompt.Text = "Are you sure you want to update the assessment data?";
                                        frmexchange.Title = "Warning";
                                        frmexchange.ChbxIgnoreWarnings.Visibility = System.Windows.Visibility.Hidden;
                                        ret = frmexchange.ShowDialog();
                                        if (ret == false)
                                        {
                                            inExItem.Ignorewarnings = frmexchange.pubignorewarnings;
                                            bcancel = true;
                                            return bcancel;
                                        }
                                        else
                                        {
                                            inExItem.Ignorewarnings = frmexchange.pubignorewarnings;
                                        }

                                        frmexchange = null;
                                    }
                                }
                            }

                        }

                        lxmladd = "<fu_asmt_id>" + lasmtid + "</fu_asmt_id><fu_facility_id>" + inExItem.Fu_faciility_id + "</fu_facility_id><fu_patient_id>" + inExItem.Fu_patient_id + "</fu_patient_id><asmt_id>" + lasmtid + "</asmt_id>";
                    }
                }
                else if (inExItem.Tablename == "STAY_ASMT_XREF")
                {
                    boktowrite = true;

                    // Links the assessment and stay resolved by earlier blocks. When no link
                    // exists, it is added directly, not through the generic write below. Both
                    // outcomes return true without reaching that write, and only a failed add
                    // (false) stops the import.
                    lmrid = MDSReadData.GetXRefID(locconnection, inExItem.Fu_assessment_id, inExItem.Fu_mr_id);
                    if (lmrid == "ERROR")
                        return bcancel;
                    if (lmrid == "")
                    {
                        if (!MDSSaveData.AddAssessmentXRef(locconnection, inExItem.Fu_assessment_id, inExItem.Fu_mr_id))
                        {
                            lmrid = "ERROR";
                            return bcancel;
                        }

                        bcancel = true;
                        return bcancel;
                    }

                    bcancel = true;
                    return bcancel;
                }
                else if (inExItem.Tablename == "EXPORT")
                {
                    boktowrite = true;

                    // The review row is found by the current assessment's ID, so it belongs to the
                    // assessment block that came before it. No match leaves lwhere empty and the
                    // row is inserted.
                    lexportid = MDSReadData.GetExportID(locconnection, " fu_asmt_id='" + inExItem.Fu_assessment_id + "' ");
                    if (lexportid == "ERROR")
                        return bcancel;

                    if (lexportid == "") { 
                    }
                    else
                    {
                        lwhere = " fu_asmt_ID='" + inExItem.Fu_assessment_id + "' ";
                        brecordexists = true;
                        if (!inExItem.Ignorewarnings)
                        {
                            UserControls.ExchangeWarningDisplay frmexchange = new UserControls.ExchangeWarningDisplay();
                            // The description is whatever the last existing-assessment prompt
                            // stored in the item.
                            frmexchange.txbPrompt.Text = "Review for " + inExItem.Assessment_descrption + " already exists.  Update this review with Exchange Data?";
                            frmexchange.Title = "Warning";
                            var ret = frmexchange.ShowDialog();
                            if (ret == false)
                            {
                                inExItem.Ignorewarnings = frmexchange.pubignorewarnings;
                                bcancel = true;
                                return bcancel;
                            }
                            else
                            {
                                inExItem.Ignorewarnings = frmexchange.pubignorewarnings;
                                if (inExItem.Ignorewarnings == false)
                                {
                                    frmexchange = new UserControls.ExchangeWarningDisplay();
                                    frmexchange.txbPrompt.Text = "Are you sure you want to update the Review data?";
                                    frmexchange.Title = "Warning";
                                    frmexchange.ChbxIgnoreWarnings.Visibility = System.Windows.Visibility.Hidden;
                                    ret = frmexchange.ShowDialog();
                                    if (ret == false)
                                    {
                                        inExItem.Ignorewarnings = frmexchange.pubignorewarnings;
                                        bcancel = true;
                                        return bcancel;
                                    }
                                    else
                                    {
                                        inExItem.Ignorewarnings = frmexchange.pubignorewarnings;
                                    }

                                    frmexchange = null;
                                }
                            }
                        }
                    }

                    // QID joins the patient and assessment IDs with "-". For example, patient ID
                    // 12 and assessment ID 34 give "12-34".
                    lxmladd = "<fu_asmt_id>" + inExItem.Fu_assessment_id + "</fu_asmt_id><QID>" + inExItem.Fu_patient_id + "-" + inExItem.Fu_assessment_id + "</QID>";
                }

                // Existing rows are updated using lwhere, with the insert flag false. New rows are
                // inserted with the flag true and an empty where clause. A failed write returns
                // false and stops the import. Only ASSESSMENT and REVIEW (EXPORT) writes change
                // the counters used in the closing message.
                if (boktowrite == true)
                {
                    if (brecordexists)
                    {
                        if (!MDSSaveData.UpdateInsertTableFromXML(locconnection, inExItem.Tablename, inExItem.Xmlset, lxmladd, false, lwhere))
                        {
                            return false;
                        }
                        if (inExItem.Tablename == "ASSESSMENT")
                        {
                            inExItem.Totalcntupdate++;
                        }
                        else if (inExItem.Tablename == "EXPORT")
                        {
                            inExItem.Reviewcntupdate++;
                        }
                    }
                    else
                    {
                        if (!MDSSaveData.UpdateInsertTableFromXML(locconnection, inExItem.Tablename, inExItem.Xmlset, lxmladd, true, lwhere))
                        {
                            return false;
                        }
                        if (inExItem.Tablename == "ASSESSMENT")
                        {
                            inExItem.Totalcntadd++;
                        }
                        else if (inExItem.Tablename == "EXPORT")
                        {
                            inExItem.Reviewcntadd++;
                        }
                    }
                }

                // Every written or deliberately skipped block that reaches this point reports
                // true, so the import continues.
                bcancel = true;
                return bcancel;
            }
            catch (Exception ex)
            {
                HelperClasses.Share.ShowMessageBox("Could not import table " + inExItem.Tablename + ": " + ex.Message, "Exchange Import", MessageBoxButton.OK, MessageBoxImage.Error);
                // bcancel is set to true only right before a return, so it is always false when an
                // exception lands here. Any exception therefore stops the whole file import.
                return bcancel;
            }
        }

        /// <summary>
        /// cnt is filled through ref by WriteExchangeTable with the number of assessments written.
        /// On "ERROR" nothing is saved and no message is shown here. The message wording picks
        /// singular or plural from cnt.
        /// </summary>
        public static void WriteExchangeFile(string locconnection, string exchangefile, bool fromexport, ArrayList selectedAssessments, string userid)
        {
            string locstring = "";
            int cnt = 0;


            locstring = MDSReadData.WriteExchangeTable(locconnection, selectedAssessments, ref cnt, userid);
            if (locstring != "ERROR")
            {
                HelperClasses.XMLHelper.SaveTextFile(exchangefile, locstring);
                if (cnt == 0)
                {
                    HelperClasses.Share.ShowMessageBox("Assessment File " + exchangefile + " created." + Environment.NewLine + Environment.NewLine + "No assessments were added to file.", "Exchange Data", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else if (cnt == 1)
                {
                    HelperClasses.Share.ShowMessageBox("Assessment File " + exchangefile + " created." + Environment.NewLine + Environment.NewLine + cnt.ToString() + " assessment was added to file.", "Exchange Data", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    HelperClasses.Share.ShowMessageBox("Assessment File " + exchangefile + " created." + Environment.NewLine + Environment.NewLine + cnt.ToString() + " assessments were added to file.", "Exchange Data", MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
        }

        /// <summary>
        /// Appends the opening tag and four header lines, each ended with Environment.NewLine,
        /// which ReadLine splits on. The "/" in the date format is replaced by the current
        /// culture's date separator. The importer reads back only Export_Date.
        /// </summary>
        public static void WriteExportHeader(ref string locstring, string userid)
        {
            locstring = locstring + "<QCExchange>" + Environment.NewLine;
            locstring = locstring + "\t<Export_Type>MDS</Export_Type>" + Environment.NewLine;
            locstring = locstring + "\t<Export_Date>" + string.Format("{0:MM/dd/yyyy}", DateTime.Now) + "</Export_Date>" + Environment.NewLine;
            locstring = locstring + "\t<Export_Time>" + string.Format("{0:HH:mm:ss}", DateTime.Now) + "</Export_Time>" + Environment.NewLine;
            locstring = locstring + "\t<Export_User>" + userid + "</Export_User>" + Environment.NewLine;
        }

        /// <summary>
        /// Adds the closing tag with no newline after it, so it is the file's last line. The
        /// importer compares it whole, upper-cased, to end reading.
        /// </summary>
        public static void WriteExportTrailer(ref string locstring)
        {
            locstring = locstring + "</QCExchange>";
        }
    }

}
