/*
 * Loads an assessment review into the shared Review object and into WPF lists and combo boxes.
 * LoadDictionaryVars must run first, since it builds Mvars1, the item table that
 * LoadAssessmentDataToCollection fills from the fixed-width assessment string and
 * LoadReviewDataToCollection fills from the saved review text. LoadReasonsToCollection builds the
 * reason table used for reason descriptions. LoadReviewList or LoadReportAssessCollection then
 * mark the shown items and turn stored codes into display text, and LoadReviewScoresData reads the
 * totals summed by LoadReviewList. Types in the two check strings read versioned item tables and
 * tab-delimited review data; others use the older dictionary and ^.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using MDSQCT.DataModel;
using MDSQCT.HelperClasses;

namespace MDSQCT.Modules
{

    /// <summary>
    /// Holds only static helpers and the two check strings. All other state lives in the Review
    /// object and the controls passed in by ref, so these methods share data only through those
    /// arguments.
    /// </summary>
    public class MDSLoadData
    {
        /*
         Used for MDS30 assessments - data assembled differently
        */
        public static string AssessmentMDS30_Check = ";MDS30;MDS30_1;MDS30_2;MDS30_3;MDS30_4;MDS30_5;MDS30_6;MDS30_7;MDS30_8;MDS30_9;MDS30_10;MDS30_11;MDS30_12;";

        /*
         Used for SWB30 assessments - data assembled differently
        */
        public static string AssessmentSWB30_Check = ";SWB30;SWB30_1;SWB30_2;SWB30_3;SWB30_4;SWB30_5;SWB30_6;SWB30_7;SWB30_8;SWB30_9;SWB30_10;SWB30_11;SWB30_12;";
        /// <summary>
        /// Builds a code-to-label table from two parallel ';'-terminated lists: entry N of
        /// fielddata is the label and entry N of fieldvalue is the code. For BuildLookup("Yes;No;-
        /// UTD;", "1;0;-;") the result maps "1" to Yes, "0" to No and "-" to - UTD. The loop count
        /// comes from fielddata alone. A code that repeats makes Dictionary.Add throw
        /// ArgumentException, which is not caught here and reaches the caller's handler.
        /// </summary>
        public static Dictionary<string, ClsLookup> BuildLookup(string fielddata, string fieldvalue)
        {
            Dictionary<string, ClsLookup> LocVarLookup = new Dictionary<string, ClsLookup>();
            int locrec, locfor;
            string locvalue;
            ClsLookup loclookup = new ClsLookup();

            // LOAD BASIC VALUES
            locfor = Share.CountFor(fielddata, ";");
            // When the count is zero the loop body never runs and an empty table is returned
            // rather than an error.
            for (locrec = 0; locrec <= (locfor - 1); locrec++)
            {
                loclookup = new ClsLookup();

                // golookup is the label shown to users and govalue the stored code. Both are read
                // at the same index, so the pairs stay aligned only while the two lists are in the
                // same order.
                locvalue = Share.ParseChar(fielddata, locrec, ";");
                loclookup.golookup = locvalue;
                locvalue = Share.ParseChar(fieldvalue, locrec, ";");
                loclookup.govalue = locvalue;

                // Keys are upper-cased codes. GetItemLookup indexes with the code exactly as
                // given, so it finds a code with letters only when that code is passed in upper
                // case; numeric codes are unaffected.
                LocVarLookup.Add(locvalue.ToUpper(), loclookup);
                loclookup = null;
            }
            return LocVarLookup;
        }

        /// <summary>
        /// Translates a stored code into its label for one item, read from
        /// Mvars1[indexvar].lookup[itemvalue].golookup. A missing item, an item whose lookup table
        /// is null, or a code with no entry all throw, and the catch returns itemvalue unchanged.
        /// The report and review-list methods rely on this fallback: a value with no lookup entry
        /// is shown as stored.
        /// </summary>
        public static string GetItemLookup(Review myrevassess, string indexvar, string itemvalue)
        {
            // itemvalue is kept as the fallback before the lookup is attempted, so the catch can
            // hand back the raw code.
            string loclookup = itemvalue;
            try
            {
                return loclookup = myrevassess.Mvars1[indexvar].lookup[itemvalue].golookup;
            }
            catch
            {
                return loclookup;
            }
        }

        /// <summary>
        /// Turns a reason id into its description from Reason_collection, which
        /// LoadReasonsToCollection keys by reason_id. An id not in the table, or a collection that
        /// was never built, falls back to the id itself, so the review list shows the raw id
        /// instead of failing.
        /// </summary>
        public static string GetReasonLookup(Review myrevassess, string reason)
        {
            try
            {
                return myrevassess.Reason_collection[reason].golookup;
            }
            catch
            {
                return reason;
            }
        }

        /// <summary>
        /// Returns the value1 text of a reason, which LoadReasonsToCollection sets to "True" or
        /// "False" from the countinscore column. An unknown id returns the id itself, which
        /// compares unequal to "True", so a caller testing for "True" treats it as not counted.
        /// </summary>
        public static string GetReasonValue(Review myrevassess, string reason)
        {
            try
            {
                return myrevassess.Reason_collection[reason].value1;
            }
            catch
            {
                return reason;
            }
        }

        /// <summary>
        /// Fills the screenset ListView and returns 1 on success, or 0 after showing an error.
        /// Types in the two check strings get a single DEFAULT row whose text comes from the value
        /// table for that version, and return without a selection. Every other type lists the
        /// SCREENSETS rows except MDS300 that pass ValidScreen or ValidScreenSWB for the record's
        /// Rectype, Aa8a and Aa8b. It then selects either the first row or the row matching the
        /// passed screenset.
        /// </summary>
        public static int LoadReviewScreenSetsData(ref ReviewHelper myReviewOptions, ref ScreenSetsListItem myScreeenSets, ref ListView Lstv_ScreenSet)
        {

            System.Data.DataSet rstemp = new System.Data.DataSet();
            System.Data.DataRow dr;

            string loc;
            // Receives the converted screenset name from ScreenConversionReverse. It stays empty
            // when no screenset was passed and is read only when choosing which row to select.
            string tempScreenSet = "";
            // Every option's display string starts with this text, followed by a title or a PPS
            // label.
            string adddesc = " Default Item Set Description=";
            string wktitle = "";
            string fulltitle = adddesc;
            string ScreensetName = string.Empty;
            string errmsg = "";

            ScreenSetsListItem myScreensetList = new ScreenSetsListItem();
            List<ScreenSetsListItem> myScreenList = new List<ScreenSetsListItem>();

            try
            {
                // The conversion runs only for a non-empty screenset. The selection step at the
                // end uses the same test, so tempScreenSet is never compared while still empty.
                if (myReviewOptions.Screenset != "")
                {
                    //Reverse Screenset passed by then can use new one
                    MDSReview.ScreenConversionReverse(myReviewOptions.Screenset, ref tempScreenSet);
                }
                // Clearing the source first means an early return, an exception or a query with no
                // rows leaves the list empty instead of showing the previous assessment's
                // screensets.
                Lstv_ScreenSet.ItemsSource = null;

                // Wrapping the type in semicolons makes the test match whole entries only:
                // ";MDS30_1;" is found in the string, but it does not match inside ";MDS30_10;".
                // The bare MDS30 and SWB30 entries also pass this test. Because they match none of
                // the numbered branches below, they read the base MDS_D300VAL table.
                if (AssessmentMDS30_Check.Contains(";" + myReviewOptions.TheType + ";") || AssessmentSWB30_Check.Contains(";" + myReviewOptions.TheType + ";"))
                {
                    // Adding string.Empty turns a null Rectype into an empty string. Doubling
                    // single quotes keeps the value inside the SQL literal, so a Rectype of A'B is
                    // sent as A''B.
                    string locrectype = (myReviewOptions.Rectype + string.Empty).Replace("'", "''");

                    // Each MDS30 variant shares its value table with the SWB30 variant of the same
                    // number, so both families show the same default description for a given
                    // version.
                    if (myReviewOptions.TheType == "MDS30_1" || myReviewOptions.TheType == "SWB30_1")
                    {
                        loc = "SELECT * from MDS_D300VAL_1_02_1 where itm_mstr_key=2 and val_id='" + locrectype + "'";
                    }
                    else if (myReviewOptions.TheType == "MDS30_2" || myReviewOptions.TheType == "SWB30_2")
                    {
                        loc = "SELECT * from MDS_D300VAL_1_10_1 where itm_mstr_key=2 and val_id='" + locrectype + "'";
                    }
                    else if (myReviewOptions.TheType == "MDS30_3" || myReviewOptions.TheType == "SWB30_3")
                    {
                        loc = "SELECT * from MDS_D300VAL_1_13_1 where itm_mstr_key=2 and val_id='" + locrectype + "'";
                    }
                    else if (myReviewOptions.TheType == "MDS30_4" || myReviewOptions.TheType == "SWB30_4")
                    {
                        loc = "SELECT * from MDS_D300VAL_1_14_0 where itm_mstr_key=2 and val_id='" + locrectype + "'";
                    }
                    else if (myReviewOptions.TheType == "MDS30_5" || myReviewOptions.TheType == "SWB30_5")
                    {
                        loc = "SELECT * from MDS_D300VAL_1_15_0 where itm_mstr_key=2 and val_id='" + locrectype + "'";
                    }
                    else if (myReviewOptions.TheType == "MDS30_6" || myReviewOptions.TheType == "SWB30_6")
                    {
                        loc = "SELECT * from MDS_D300VAL_1_16_0 where itm_mstr_key=2 and val_id='" + locrectype + "'";
                    }
                    else if (myReviewOptions.TheType == "MDS30_7" || myReviewOptions.TheType == "SWB30_7")
                    {
                        loc = "SELECT * from MDS_D300VAL_2_01_0 where itm_mstr_key=2 and val_id='" + locrectype + "'";
                    }
                    else if (myReviewOptions.TheType == "MDS30_8" || myReviewOptions.TheType == "SWB30_8")
                    {
                        loc = "SELECT * from MDS_D300VAL_2_02_0 where itm_mstr_key=2 and val_id='" + locrectype + "'";
                    }
                    else if (myReviewOptions.TheType == "MDS30_9" || myReviewOptions.TheType == "SWB30_9")
                    {
                        loc = "SELECT * from MDS_D300VAL_3_00_0 where itm_mstr_key=2 and val_id='" + locrectype + "'";
                    }
                    else if (myReviewOptions.TheType == "MDS30_10" || myReviewOptions.TheType == "SWB30_10")
                    {
                        loc = "SELECT * from MDS_D300VAL_3_01_1 where itm_mstr_key=2 and val_id='" + locrectype + "'";
                    }
                    else if (myReviewOptions.TheType == "MDS30_11" || myReviewOptions.TheType == "SWB30_11")
                    {
                        loc = "SELECT * from MDS_D300VAL_3_01_2 where itm_mstr_key=2 and val_id='" + locrectype + "'";
                    }
                    else if (myReviewOptions.TheType == "MDS30_12" || myReviewOptions.TheType == "SWB30_12")
                    {
                        loc = "SELECT * from MDS_D300VAL_3_10_2 where itm_mstr_key=2 and val_id='" + locrectype + "'";
                    }
                    else
                    {
                        loc = "SELECT * from MDS_D300VAL where itm_mstr_key=2 and val_id='" + locrectype + "'";
                    }

                    // OpenRecordset reports failure by returning null and filling errmsg. The
                    // returned DataSet is always read through its BASE table.
                    rstemp = MDSTransactions.OpenRecordset(loc, myReviewOptions.DictConn, ref errmsg);

                    if (rstemp == null)
                    {
                        Share.ShowMessageBox("Cannot read screenset data: " + errmsg, "Load ScreenSet Data Error", MessageBoxButton.OK, MessageBoxImage.Error);
                        return 0;
                    }

                    // Only the first matching row is used, and its val_txt becomes the
                    // description. With no rows the method still returns 1 further down, and the
                    // list stays empty.
                    if (rstemp.Tables["BASE"].Rows.Count > 0)
                    {
                        dr = rstemp.Tables["BASE"].Rows[0];

                        myScreensetList = new ScreenSetsListItem();

                        myScreensetList.ScreenRowOrder = 1;
                        myScreensetList.ScreensetOptionDisplay = adddesc + " " + dr["val_txt"].ToString();
                        myScreensetList.Screenset = "";
                        myScreensetList.Screensetname = "DEFAULT";
                        // The DEFAULT row carries an empty Screenset and the id 01, the same shape
                        // as the rows built from SCREENSETS below.
                        myScreensetList.ScreensetID = "01";

                        myScreenList.Add(myScreensetList);
                        Lstv_ScreenSet.ItemsSource = myScreenList;
                        myScreensetList = null;
                        // Returning here skips the selection step at the end, so this single row
                        // is shown but this method does not select it.
                        return 1;

                    }
                }
                else
                {
                    // Rows come back in the table's ORDER column, which also becomes each row's
                    // ScreensetID. The MDS300 set is never offered on this path.
                    loc = "SELECT * from SCREENSETS where screensetname <> 'MDS300' ORDER BY SCREENSETS.ORDER";

                    rstemp = MDSTransactions.OpenRecordset(loc, myReviewOptions.DictConn, ref errmsg);

                    if (rstemp == null)
                    {
                        Share.ShowMessageBox("Cannot read screenset data: " + errmsg, "Load ScreenSet Data Error", MessageBoxButton.OK, MessageBoxImage.Error);
                        return 0;
                    }

                    if (rstemp.Tables["BASE"].Rows.Count > 0)
                    {
                        // order counts only rows actually added, so ScreenRowOrder runs 1, 2, 3
                        // without gaps even when validation rejects rows in between. With rows X,
                        // Y and Z and Y rejected, X gets 1 and Z gets 2.
                        int order = 1;
                        for (int rec = 0; rec <= (rstemp.Tables["BASE"].Rows.Count - 1); rec++)
                        {
                            myScreensetList = new ScreenSetsListItem();
                            dr = rstemp.Tables["BASE"].Rows[rec];

                            ScreensetName = dr["screensetname"].ToString() ?? "";

                            // SWB assessments validate with ValidScreenSWB and label the row by
                            // Aa8a: 00 gives the PPS text, 11 the Non-PPS text, and any other
                            // value the row's own title.
                            if (myReviewOptions.TheType == "SWB")
                            {
                                if (MDSReview.ValidScreenSWB(ScreensetName, myReviewOptions.Rectype, myReviewOptions.Aa8a, myReviewOptions.Aa8b))
                                {
                                    if (myReviewOptions.Aa8a == "00")
                                    {
                                        myScreensetList.ScreenRowOrder = order;
                                        myScreensetList.ScreensetOptionDisplay = adddesc + " PPS Assessment";
                                        myScreensetList.Screenset = "";
                                    }
                                    else if (myReviewOptions.Aa8a == "11")
                                    {
                                        myScreensetList.ScreenRowOrder = order;
                                        myScreensetList.ScreensetOptionDisplay = adddesc + " Non-PPS Assessment";
                                        myScreensetList.Screenset = "";
                                    }
                                    else
                                    {
                                        myScreensetList.ScreenRowOrder = order;
                                        myScreensetList.ScreensetOptionDisplay = adddesc + " " + dr["title"].ToString();
                                        myScreensetList.Screenset = "";
                                    }

                                    if (wktitle.Length > fulltitle.Length)
                                    {
                                        fulltitle = wktitle;
                                    }
                                    myScreensetList.Screensetname = dr["screensetname"].ToString() ?? "";
                                    // ScreensetID takes the ORDER value of the row, not the
                                    // running count, so ids can have gaps where ScreenRowOrder
                                    // does not.
                                    myScreensetList.ScreensetID = dr["Order"].ToString() ?? "";
                                    myScreenList.Add(myScreensetList);
                                    order++;

                                    myScreensetList = null;
                                }

                            }
                            else
                            {
                                if (MDSReview.ValidScreen(ScreensetName, myReviewOptions.Rectype, myReviewOptions.Aa8a, myReviewOptions.Aa8b))
                                {
                                    // SAMPLE108 passes validation but is neither added nor
                                    // counted, so the order numbers of later rows are not shifted
                                    // by it.
                                    if (ScreensetName == "SAMPLE108")
                                    {

                                    }
                                    else
                                    {
                                        myScreensetList.ScreenRowOrder = order;
                                        myScreensetList.ScreensetOptionDisplay = adddesc + " " + dr["title"].ToString();
                                        myScreensetList.Screenset = "";

                                        if (wktitle.Length > fulltitle.Length)
                                        {
                                            fulltitle = wktitle;
                                        }
                                        myScreensetList.Screensetname = dr["screensetname"].ToString() ?? "";
                                        myScreensetList.ScreensetID = dr["Order"].ToString() ?? "";
                                        myScreenList.Add(myScreensetList);
                                        order++;

                                        myScreensetList = null;
                                    }

                                }
                            }
                        }

                        // The source is assigned only when the query returned rows; otherwise the
                        // null source set at the start remains.
                        Lstv_ScreenSet.ItemsSource = myScreenList;
                    }
                    rstemp.Dispose();


                    // Selection is applied only when nothing is selected yet, so an existing
                    // selection on this ListView is kept.
                    if (Lstv_ScreenSet.Items.Count >= 0 && Lstv_ScreenSet.SelectedItems.Count == 0)
                    {

                        if (myReviewOptions.Screenset == "")
                        {
                            Lstv_ScreenSet.SelectedIndex = 0;
                        }
                        else
                        {
                            // Rows are compared by Screensetname against the converted name,
                            // ignoring case. The first match is selected; with no match the list
                            // is left without a selection.
                            for (int rec = 0; rec <= Lstv_ScreenSet.Items.Count - 1; rec++)
                            {
                                myScreensetList = (ScreenSetsListItem)Lstv_ScreenSet.Items[rec];
                                if (myScreensetList.Screensetname.ToUpper() == tempScreenSet.ToUpper())
                                {
                                    Lstv_ScreenSet.SelectedIndex = rec;
                                    break;
                                }
                            }
                        }
                    }
                }
                return 1;
            }
            catch (System.Exception ex)
            {
                // Any exception, including a missing column in a row, is shown in a message box
                // and reported as 0. Rows built before the failure are not shown, because the
                // source is assigned only after the loop.
                Share.ShowMessageBox("Cannot read screenset data: " + ex.Message, "Load ScreenSet Data Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return 0;
            }
        }
        /// <summary>
        /// Fills the filter combo box in a fixed order: the Default and Mismatches entries, the
        /// all-items entry, the system filters from DictConn tagged "S", then the user filters from
        /// DictDataConn tagged "U". The numbers -1, -3 and -4 passed with the fixed entries are the
        /// Pubfilterid values that LoadReviewList tests for. A null query result returns false
        /// without a message. An exception shows a message and returns false. In both cases the
        /// entries already added stay.
        /// </summary>
        public static bool LoadReviewFilters(ref Review myRevAssess, ref ComboBox loccb)
        {
            System.Data.DataSet myds = new System.Data.DataSet();
            System.Data.DataRow datax;
            string loc;
            ClsItems newitem = new ClsItems();
            string errmsg = "";
            // Names that are dropped from the user filter list. They are upper-cased and wrapped
            // in semicolons so that only whole names match.
            string exclude = ";ADMINSTRATIVE;ATTESTATION;PRIORDATA;";

            try
            {
                // These two entries are added before any query runs, so they appear first and stay
                // in the combo box even when a later query fails.
                loccb.Items.Add(new ClsItems("None (Default Item Set)", "DEFAULT", -1, "S"));
                loccb.Items.Add(new ClsItems("Mismatches Only", "MISMATCH", -3, "S"));

                if (myRevAssess.Pubtype == "SWB")
                {
                    // The system filter query picks rows by filter_rule1 for the assessment type
                    // and keeps only rows whose SYSTEM_EXCLUDE, joined with an empty string, is
                    // empty. Each numbered variant uses its own rule value, the bare MDS30 and
                    // SWB30 types share MDS30, and everything else falls back to MDS.
                    loc = "select * from filters where filter_rule1 = 'SWB' and SYSTEM_EXCLUDE & '' = '' order by newid";
                }

                else if (myRevAssess.Pubtype == "MDS30" || myRevAssess.Pubtype == "SWB30")
                {
                    // MDS30 and SWB30 reviews both read the MDS30 filters; on this path there are
                    // no filter rows with an SWB30 rule.
                    loc = "select * from filters where (filter_rule1='MDS30' ) and SYSTEM_EXCLUDE & ''='' order by newid";
                }
                else if (myRevAssess.Pubtype == "MDS30_1" || myRevAssess.Pubtype == "SWB30_1")
                {
                    loc = "select * from filters where ( filter_rule1='MDS30_1') and SYSTEM_EXCLUDE & ''='' order by newid";
                }
                else if (myRevAssess.Pubtype == "MDS30_2" || myRevAssess.Pubtype == "SWB30_2")
                {
                    loc = "select * from filters where ( filter_rule1='MDS30_2') and SYSTEM_EXCLUDE & ''='' order by newid";
                }
                else if (myRevAssess.Pubtype == "MDS30_3" || myRevAssess.Pubtype == "SWB30_3")
                {
                    loc = "select * from filters where ( filter_rule1='MDS30_3') and SYSTEM_EXCLUDE & ''='' order by newid";
                }
                else if (myRevAssess.Pubtype == "MDS30_4" || myRevAssess.Pubtype == "SWB30_4")
                {
                    loc = "select * from filters where ( filter_rule1='MDS30_4') and SYSTEM_EXCLUDE & ''='' order by newid";
                }
                else if (myRevAssess.Pubtype == "MDS30_5" || myRevAssess.Pubtype == "SWB30_5")
                {
                    loc = "select * from filters where ( filter_rule1='MDS30_5') and SYSTEM_EXCLUDE & ''='' order by newid";
                }
                else if (myRevAssess.Pubtype == "MDS30_6" || myRevAssess.Pubtype == "SWB30_6")
                {
                    loc = "select * from filters where ( filter_rule1='MDS30_6') and SYSTEM_EXCLUDE & ''='' order by newid";
                }
                else if (myRevAssess.Pubtype == "MDS30_7" || myRevAssess.Pubtype == "SWB30_7")
                {
                    loc = "select * from filters where ( filter_rule1='MDS30_7') and SYSTEM_EXCLUDE & ''='' order by newid";
                }
                else if (myRevAssess.Pubtype == "MDS30_8" || myRevAssess.Pubtype == "SWB30_8")
                {
                    loc = "select * from filters where ( filter_rule1='MDS30_8') and SYSTEM_EXCLUDE & ''='' order by newid";
                }
                else if (myRevAssess.Pubtype == "MDS30_9" || myRevAssess.Pubtype == "SWB30_9")
                {
                    loc = "select * from filters where ( filter_rule1='MDS30_9') and SYSTEM_EXCLUDE & ''='' order by newid";
                }
                else if (myRevAssess.Pubtype == "MDS30_10" || myRevAssess.Pubtype == "SWB30_10")
                {
                    loc = "select * from filters where ( filter_rule1='MDS30_10') and SYSTEM_EXCLUDE & ''='' order by newid";
                }
                else if (myRevAssess.Pubtype == "MDS30_11" || myRevAssess.Pubtype == "SWB30_11")
                {
                    loc = "select * from filters where ( filter_rule1='MDS30_11') and SYSTEM_EXCLUDE & ''='' order by newid";
                }
                else if (myRevAssess.Pubtype == "MDS30_12" || myRevAssess.Pubtype == "SWB30_12")
                {
                    loc = "select * from filters where ( filter_rule1='MDS30_12') and SYSTEM_EXCLUDE & ''='' order by newid";
                }
                else
                {
                    loc = "select * from filters where filter_rule1='MDS' and SYSTEM_EXCLUDE & ''='' order by newid";
                }

                // The all-items entry gets -4 in every case and only its label changes with the
                // type. The check strings cover the bare MDS30 and SWB30 types as well as the
                // numbered ones.
                if (myRevAssess.Pubtype == "SWB")
                {
                    loccb.Items.Add(new ClsItems("All Swing Bed Assessment Items", "ALL", -4, "S"));
                }
                else if (AssessmentMDS30_Check.Contains(";" + myRevAssess.Pubtype + ";") || AssessmentSWB30_Check.Contains(";" + myRevAssess.Pubtype + ";"))
                {
                    loccb.Items.Add(new ClsItems("Assessment Items", "ALL", -4, "S"));
                }
                else
                {
                    loccb.Items.Add(new ClsItems("All MDS Assessment Items", "ALL", -4, "S"));
                }


                // System filters are read through DictConn, while the user filters further down
                // are read through DictDataConn.
                myds = MDSTransactions.OpenRecordset(loc, myRevAssess.DictConn, ref errmsg);

                if (myds == null)
                {
                    return false;
                }

                if (myds.Tables["BASE"].Rows.Count > 0)
                {
                    for (int rec = 0; rec <= myds.Tables["BASE"].Rows.Count - 1; rec++)
                    {
                        datax = myds.Tables["BASE"].Rows[rec];

                        // The cast requires reconcile_only to hold a boolean. A null there throws
                        // InvalidCastException, which ends the whole load through the outer catch.
                        if ((bool)datax["reconcile_only"])
                        {
                            continue; // Do not add to list
                        }

                        // A filter described exactly as MISMATCHES ONLY is skipped, so the fixed
                        // Mismatches Only entry added earlier is the only one in the list.
                        if (datax["description"].ToString() != "MISMATCHES ONLY")
                        {
                            // newid is passed in the same position that holds -1, -3 and -4 for
                            // the fixed entries. That number is what the Pubfilterid match at the
                            // end compares against.
                            loccb.Items.Add(new ClsItems(datax["description"].ToString(), datax["name"].ToString(), System.Convert.ToInt64(datax["newid"]), "S"));
                        }
                    }
                }



                ///Add USERS
                if (myRevAssess.Pubtype == "SWB")
                {
                    // The user filter query adds do_not_let_user_change=0. Here every numbered
                    // variant reads the shared MDS30 rule instead of its own. The default case
                    // looks for a null filter_rule1 instead of the MDS value used in the system
                    // query.
                    loc = "select * from FILTERS where filter_rule1 ='SWB' and SYSTEM_EXCLUDE & ''='' and do_not_let_user_change=0 order by newid";
                }
                else if (myRevAssess.Pubtype == "MDS30" || myRevAssess.Pubtype == "SWB30")
                {
                    loc = "select * from FILTERS where ( filter_rule1 ='MDS30' ) and SYSTEM_EXCLUDE & ''='' and do_not_let_user_change=0 order by newid";
                }
                else if (myRevAssess.Pubtype == "MDS30_1" || myRevAssess.Pubtype == "SWB30_1")
                {
                    loc = "select * from FILTERS where ( filter_rule1 ='MDS30') and SYSTEM_EXCLUDE & ''='' and do_not_let_user_change=0 order by newid";
                }
                else if (myRevAssess.Pubtype == "MDS30_2" || myRevAssess.Pubtype == "SWB30_2")
                {
                    loc = "select * from FILTERS where ( filter_rule1 ='MDS30') and SYSTEM_EXCLUDE & ''='' and do_not_let_user_change=0 order by newid";
                }
                else if (myRevAssess.Pubtype == "MDS30_3" || myRevAssess.Pubtype == "SWB30_3")
                {
                    loc = "select * from FILTERS where ( filter_rule1 ='MDS30') and SYSTEM_EXCLUDE & ''='' and do_not_let_user_change=0 order by newid";
                }
                else if (myRevAssess.Pubtype == "MDS30_4" || myRevAssess.Pubtype == "SWB30_4")
                {
                    loc = "select * from FILTERS where ( filter_rule1 ='MDS30') and SYSTEM_EXCLUDE & ''='' and do_not_let_user_change=0 order by newid";
                }
                else if (myRevAssess.Pubtype == "MDS30_5" || myRevAssess.Pubtype == "SWB30_5")
                {
                    loc = "select * from FILTERS where ( filter_rule1 ='MDS30') and SYSTEM_EXCLUDE & ''='' and do_not_let_user_change=0 order by newid";
                }
                else if (myRevAssess.Pubtype == "MDS30_6" || myRevAssess.Pubtype == "SWB30_6")
                {
                    loc = "select * from FILTERS where ( filter_rule1 ='MDS30') and SYSTEM_EXCLUDE & ''='' and do_not_let_user_change=0 order by newid";
                }
                else if (myRevAssess.Pubtype == "MDS30_7" || myRevAssess.Pubtype == "SWB30_7")
                {
                    loc = "select * from FILTERS where ( filter_rule1 ='MDS30') and SYSTEM_EXCLUDE & ''='' and do_not_let_user_change=0 order by newid";
                }
                else if (myRevAssess.Pubtype == "MDS30_8" || myRevAssess.Pubtype == "SWB30_8")
                {
                    loc = "select * from FILTERS where ( filter_rule1 ='MDS30') and SYSTEM_EXCLUDE & ''='' and do_not_let_user_change=0 order by newid";
                }
                else if (myRevAssess.Pubtype == "MDS30_9" || myRevAssess.Pubtype == "SWB30_9")
                {
                    loc = "select * from FILTERS where ( filter_rule1 ='MDS30') and SYSTEM_EXCLUDE & ''='' and do_not_let_user_change=0 order by newid";
                }
                else if (myRevAssess.Pubtype == "MDS30_10" || myRevAssess.Pubtype == "SWB30_10")
                {
                    loc = "select * from FILTERS where ( filter_rule1 ='MDS30') and SYSTEM_EXCLUDE & ''='' and do_not_let_user_change=0 order by newid";
                }
                else if (myRevAssess.Pubtype == "MDS30_11" || myRevAssess.Pubtype == "SWB30_11")
                {
                    loc = "select * from FILTERS where ( filter_rule1 ='MDS30') and SYSTEM_EXCLUDE & ''='' and do_not_let_user_change=0 order by newid";
                }
                else if (myRevAssess.Pubtype == "MDS30_12" || myRevAssess.Pubtype == "SWB30_12")
                {
                    loc = "select * from FILTERS where ( filter_rule1 ='MDS30') and SYSTEM_EXCLUDE & ''='' and do_not_let_user_change=0 order by newid";
                }
                else
                {
                    loc = "select * from FILTERS where filter_rule1 is null and SYSTEM_EXCLUDE & ''='' and do_not_let_user_change=0 order by newid";
                }

                myds = MDSTransactions.OpenRecordset(loc, myRevAssess.DictDataConn, ref errmsg);

                if (myds == null)
                {
                    // A failed user-filter query returns false without a message. The fixed
                    // entries and the system filters already added stay in the combo box.
                    return false;
                }

                if (myds.Tables["BASE"].Rows.Count > 0)
                {

                    for (int rec = 0; rec <= myds.Tables["BASE"].Rows.Count - 1; rec++)
                    {
                        datax = myds.Tables["BASE"].Rows[rec];

                        if ((bool)datax["reconcile_only"])
                        {
                            continue; // Do not add to list
                        }

                        if (datax["description"].ToString() != "MISMATCHES ONLY")
                        {
                            // User filters whose names appear in the exclusion list are skipped.
                            // For example, a filter named attestation matches ";ATTESTATION;" once
                            // it is upper-cased.
                            bool x1 = exclude.Contains(";" + datax["name"].ToString().ToUpper() + ";");
                            if (x1)
                            {
                                continue;
                            }
                            else
                            {
                                loccb.Items.Add(new ClsItems(datax["description"].ToString(), datax["name"].ToString(), System.Convert.ToInt64(datax["newid"]), "U"));

                            }

                        }
                    }



                }

                myds.Dispose();

                // Each entry's ItemIDNumber is compared as text with Pubfilterid. The first match
                // is selected, and with no match the selection is left as it was.
                if (myRevAssess.Pubfilterid != "")
                {
                    for (int rec = 0; rec <= loccb.Items.Count - 1; rec++)
                    {
                        newitem = (ClsItems)loccb.Items[rec];
                        if ((newitem.ItemIDNumber.ToString() ?? "") == (myRevAssess.Pubfilterid ?? ""))
                        {
                            loccb.SelectedIndex = rec;
                            break;
                        }
                    }
                }






                return true;
            }
            catch (System.Exception ex)
            {
                Share.ShowMessageBox("Could not load filters: " + ex.Message, "Load Review Filters", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }
        /// <summary>
        /// Builds Mvars1, the item table keyed by item location, and Mvars_export_collection, the
        /// ordered list of export positions, then marks which items belong to the chosen screenset.
        /// When ResetDefaultVars is true the existing items are kept and only the include flags are
        /// recomputed. Types in the check strings read versioned master and value tables and return
        /// from inside their branch. Other types read the dictionary table joined with MASTER. A
        /// null query result returns false; an exception is shown in a message box and returns
        /// false.
        /// </summary>
        public static bool LoadDictionaryVars(ref Review myRevAssess)
        {
            System.Data.DataSet myds = new System.Data.DataSet();
            System.Data.DataRow dr, dr1;
            string loc;
            ClsVars newitem = new ClsVars();
            ClsVarsShort newitemSH = new ClsVarsShort();
            ClsLookup loclookup = new ClsLookup();
            string formaton = "";
            string screensets = "";
            int rec, rec2, locrec1;
            bool blnResults = true;
            string VCCPscreenholder = "";
            string loclocation = "";
            string screenpull = "";
            string locisactive = "";
            string locisoptional = "";
            string errmsg = "";


            // Recreating both tables discards items from an earlier load. With ResetDefaultVars
            // true they are kept, so the flag pass below works on them.
            if (myRevAssess.ResetDefaultVars == false)
            {
                myRevAssess.Mvars_export_collection = new Dictionary<string, ClsVarsShort>();
                myRevAssess.Mvars1 = new Dictionary<string, ClsVars>();
            }

            try
            {

                ///BUILD d900-1 Here
                if (myRevAssess.Pubtype == "MDS30" || myRevAssess.Pubtype == "SWB30" || AssessmentMDS30_Check.Contains(";" + myRevAssess.Pubtype + ";") || AssessmentSWB30_Check.Contains(";" + myRevAssess.Pubtype + ";"))
                {


                    if (myRevAssess.ResetDefaultVars == false)
                    {
                        // This loads vars1 values by spot in the assessment array.  The 'spots' are the order of the items in the d900-1 dictionary
                        loc = "SELECT itm_id FROM " + myRevAssess.DictTable + " ORDER BY fixed_rec_strt_byte;";

                        // Each itm_id becomes an entry, in start-byte order. Dictionary.Add throws
                        // on a repeated itm_id, which ends the load through the catch.
                        myds = MDSTransactions.OpenRecordset(loc, myRevAssess.DictConn, ref errmsg);
                        if (myds == null)
                        {
                            return false;
                        }

                        if (myds.Tables["BASE"].Rows.Count > 0)
                        {
                            formaton = ";";
                            for (rec = 0; rec <= myds.Tables["BASE"].Rows.Count - 1; rec++)
                            {
                                dr = myds.Tables["BASE"].Rows[rec];
                                newitemSH = new ClsVarsShort();
                                newitemSH.location = dr["itm_id"].ToString().ToUpper() ?? "";
                                myRevAssess.Mvars_export_collection.Add(newitemSH.location, newitemSH);
                                newitemSH = null;
                            }
                        }
                        else
                        {
                            // An empty dictionary table clears blnResults, but this branch ends
                            // with return true, so the caller does not receive this flag.
                            blnResults = false;
                        }

                        myds.Dispose();

                        rec2 = 1;
                        locrec1 = 1;

                        // The MDS30_2 to MDS30_12 variants (and their SWB30 twins) use a left
                        // join, so an item with no value rows still arrives once with an empty
                        // val_id and val_txt. MDS30_1 and the base tables use an inner join, which
                        // drops such items entirely.
                        if (myRevAssess.Pubtype == "MDS30_1" || myRevAssess.Pubtype == "SWB30_1")
                        {
                            loc = "SELECT a.*,b.val_id,b.val_txt from MDS_D300MSTR_1_02_1 a, MDS_D300VAL_1_02_1 b  where a.itm_mstr_key=b.itm_mstr_key ORDER BY itm_srt_id,itm_val_key";
                        }
                        else if (myRevAssess.Pubtype == "MDS30_2" || myRevAssess.Pubtype == "SWB30_2")
                        {
                            loc = "SELECT a.*,b.val_id,b.val_txt from MDS_D300MSTR_1_10_1 a left join MDS_D300VAL_1_10_1 b  on a.itm_mstr_key=b.itm_mstr_key ORDER BY itm_srt_id,itm_val_key";
                        }
                        else if (myRevAssess.Pubtype == "MDS30_3" || myRevAssess.Pubtype == "SWB30_3")
                        {
                            loc = "SELECT a.*,b.val_id,b.val_txt from MDS_D300MSTR_1_13_1 a left join MDS_D300VAL_1_13_1 b  on a.itm_mstr_key=b.itm_mstr_key ORDER BY itm_srt_id,itm_val_key";
                        }
                        else if (myRevAssess.Pubtype == "MDS30_4" || myRevAssess.Pubtype == "SWB30_4")
                        {
                            loc = "SELECT a.*,b.val_id,b.val_txt from MDS_D300MSTR_1_14_0 a left join MDS_D300VAL_1_14_0 b  on a.itm_mstr_key=b.itm_mstr_key ORDER BY itm_srt_id,itm_val_key";
                        }
                        else if (myRevAssess.Pubtype == "MDS30_5" || myRevAssess.Pubtype == "SWB30_5")
                        {
                            loc = "SELECT a.*,b.val_id,b.val_txt from MDS_D300MSTR_1_15_0 a left join MDS_D300VAL_1_15_0 b  on a.itm_mstr_key=b.itm_mstr_key ORDER BY itm_srt_id,itm_val_key";
                        }
                        else if (myRevAssess.Pubtype == "MDS30_6" || myRevAssess.Pubtype == "SWB30_6")
                        {
                            loc = "SELECT a.*,b.val_id,b.val_txt from MDS_D300MSTR_1_16_0 a left join MDS_D300VAL_1_16_0 b  on a.itm_mstr_key=b.itm_mstr_key ORDER BY itm_srt_id,itm_val_key";
                        }
                        else if (myRevAssess.Pubtype == "MDS30_7" || myRevAssess.Pubtype == "SWB30_7")
                        {
                            loc = "SELECT a.*,b.val_id,b.val_txt from MDS_D300MSTR_2_01_0 a left join MDS_D300VAL_2_01_0 b  on a.itm_mstr_key=b.itm_mstr_key ORDER BY itm_srt_id,itm_val_key";
                        }
                        else if (myRevAssess.Pubtype == "MDS30_8" || myRevAssess.Pubtype == "SWB30_8")
                        {
                            loc = "SELECT a.*,b.val_id,b.val_txt from MDS_D300MSTR_2_02_0 a left join MDS_D300VAL_2_02_0 b  on a.itm_mstr_key=b.itm_mstr_key ORDER BY itm_srt_id,itm_val_key";
                        }
                        else if (myRevAssess.Pubtype == "MDS30_9" || myRevAssess.Pubtype == "SWB30_9")
                        {
                            loc = "SELECT a.*,b.val_id,b.val_txt from MDS_D300MSTR_3_00_0 a left join MDS_D300VAL_3_00_0 b  on a.itm_mstr_key=b.itm_mstr_key ORDER BY itm_srt_id,itm_val_key";
                        }
                        else if (myRevAssess.Pubtype == "MDS30_10" || myRevAssess.Pubtype == "SWB30_10")
                        {
                            loc = "SELECT a.*,b.val_id,b.val_txt from MDS_D300MSTR_3_01_1 a left join MDS_D300VAL_3_01_1 b  on a.itm_mstr_key=b.itm_mstr_key ORDER BY itm_srt_id,itm_val_key";
                        }
                        else if (myRevAssess.Pubtype == "MDS30_11" || myRevAssess.Pubtype == "SWB30_11")
                        {
                            loc = "SELECT a.*,b.val_id,b.val_txt from MDS_D300MSTR_3_01_2 a left join MDS_D300VAL_3_01_2 b  on a.itm_mstr_key=b.itm_mstr_key ORDER BY itm_srt_id,itm_val_key";
                        }
                        else if (myRevAssess.Pubtype == "MDS30_12" || myRevAssess.Pubtype == "SWB30_12")
                        {
                            loc = "SELECT a.*,b.val_id,b.val_txt from MDS_D300MSTR_3_10_2 a left join MDS_D300VAL_3_10_2 b  on a.itm_mstr_key=b.itm_mstr_key ORDER BY itm_srt_id,itm_val_key";
                        }
                        else
                        {
                            loc = "SELECT a.*,b.val_id,b.val_txt from MDS_D300MSTR a, MDS_D300VAL b  where a.itm_mstr_key=b.itm_mstr_key ORDER BY itm_srt_id,itm_val_key";
                        }

                        // Rows are ordered by itm_srt_id and then itm_val_key, so all value rows
                        // of one item are adjacent. One ClsVars accumulates across them: each row
                        // rewrites the item fields and may add one lookup entry. The item is added
                        // to Mvars1 only when the next row has a different itm_id or the last row
                        // is reached. For value rows A/01, A/02 and B/01 this yields item A built
                        // from two rows and item B from one.
                        myds = MDSTransactions.OpenRecordset(loc, myRevAssess.DictConn, ref errmsg);

                        if (myds == null)
                        {
                            return false;
                        }

                        newitem = new ClsVars();
                        formaton = ";";

                        if (myds.Tables["BASE"].Rows.Count > 0)
                        {
                            for (rec = 0; rec <= myds.Tables["BASE"].Rows.Count - 1; rec++)
                            {
                                dr = myds.Tables["BASE"].Rows[rec];

                                // rec2 starts at 1 and increases only when an item is written out,
                                // so newid numbers items 1, 2, 3 in sort order instead of counting
                                // value rows.
                                newitem.newid = rec2;
                                newitem.itm_mstr_key = dr["itm_mstr_key"].ToString().ToUpper() ?? "";
                                // These direct casts need integer columns. A null or another
                                // numeric type throws InvalidCastException and aborts the load.
                                newitem.export_order = (int)dr["itm_srt_id"];
                                newitem.length = (int)dr["fixed_rec_lngth"];
                                newitem.field_start_position = (int)dr["fixed_rec_strt_byte"];
                                newitem.location = dr["itm_id"].ToString().Trim();
                                newitem.form_desc = dr["itm_shrt_label"].ToString() ?? "";
                                newitem.fieldname = dr["itm_id"].ToString() ?? "";


                                // The type text maps Checklist and Code to 1, Date to 10, ICD to
                                // 6, Number to 7 and Text to 18. Any other text leaves edittype as
                                // it was, and the value-row handling below then depends on that
                                // earlier value.
                                if ((dr["itm_type_cd"].ToString() ?? "") == "Checklist")
                                {
                                    newitem.edittype = 1;
                                }
                                else if ((dr["itm_type_cd"].ToString() ?? "") == "Code")
                                {
                                    newitem.edittype = 1;
                                }
                                else if ((dr["itm_type_cd"].ToString() ?? "") == "Date")
                                {
                                    newitem.edittype = 10;
                                }
                                else if ((dr["itm_type_cd"].ToString() ?? "") == "ICD")
                                {
                                    newitem.edittype = 6;
                                }
                                else if ((dr["itm_type_cd"].ToString() ?? "") == "Number")
                                {
                                    newitem.edittype = 7;
                                }
                                else if ((dr["itm_type_cd"].ToString() ?? "") == "Text")
                                {
                                    newitem.edittype = 18;
                                }

                                // screen takes the section label, the same column that
                                // LoadFilterScreenData lists for MDS30 filters.
                                newitem.screen = dr["itm_sect_label"].ToString() ?? "";


                                if (newitem.edittype == 2)
                                {

                                    loclookup = new ClsLookup();

                                    loclookup.golookup = dr["val_txt"].ToString();
                                    loclookup.govalue = dr["val_id"].ToString();

                                    if (newitem.lookup == null)
                                    {
                                        newitem.lookup = new Dictionary<string, ClsLookup>();
                                    }
                                    newitem.lookup.Add(dr["val_id"].ToString(), loclookup);

                                }
                                else if (newitem.edittype == 1)
                                {

                                    // For Checklist and Code items every value row becomes a
                                    // lookup entry, keyed by val_id exactly as stored and not
                                    // upper-cased as in BuildLookup. A repeated val_id within one
                                    // item throws. On the left-joined variants, an item with no
                                    // values gets a single entry keyed by an empty string.
                                    loclookup = new ClsLookup();

                                    loclookup.golookup = dr["val_txt"].ToString();
                                    loclookup.govalue = dr["val_id"].ToString();

                                    if (newitem.lookup == null)
                                    {
                                        newitem.lookup = new Dictionary<string, ClsLookup>();
                                    }
                                    newitem.lookup.Add(dr["val_id"].ToString(), loclookup);


                                }
                                else if (newitem.edittype == 7)
                                {


                                    // Number items keep as lookup entries only the - and ^ codes
                                    // and rows whose text contains Unable. A row whose text
                                    // contains Maximum or Minimum sets that bound and its label
                                    // instead, and other rows are ignored. Because Unable is
                                    // tested first, a row mentioning both Unable and Maximum
                                    // becomes a lookup entry.
                                    if ((dr["val_id"].ToString() ?? "") == "-" || (dr["val_id"].ToString() ?? "") == "^" || dr["val_txt"].ToString().Contains("Unable"))
                                    {

                                        loclookup = new ClsLookup();

                                        loclookup.golookup = dr["val_txt"].ToString();
                                        loclookup.govalue = dr["val_id"].ToString();

                                        if (newitem.lookup == null)
                                        {
                                            newitem.lookup = new Dictionary<string, ClsLookup>();
                                        }
                                        newitem.lookup.Add(dr["val_id"].ToString(), loclookup);
                                    }
                                    else if (dr["val_txt"].ToString().Contains("Maximum"))
                                    {
                                        newitem.number_maximum_text = dr["val_txt"].ToString();
                                        newitem.number_maximum = dr["val_id"].ToString();
                                    }
                                    else if (dr["val_txt"].ToString().Contains("Minimum"))
                                    {
                                        newitem.number_minimum_text = dr["val_txt"].ToString();
                                        newitem.number_minimum = dr["val_id"].ToString();
                                    }

                                }
                                else if (newitem.edittype == 6)
                                {
                                    // ICD items keep only the - and ^ rows as lookup entries. Real
                                    // codes are not listed, so GetItemLookup returns them
                                    // unchanged.
                                    if ((dr["val_id"].ToString() ?? "") == "-" || (dr["val_id"].ToString() ?? "") == "^")
                                    {

                                        loclookup = new ClsLookup();

                                        loclookup.golookup = dr["val_txt"].ToString();
                                        loclookup.govalue = dr["val_id"].ToString();

                                        if (newitem.lookup == null)
                                        {
                                            newitem.lookup = new Dictionary<string, ClsLookup>();
                                        }
                                        newitem.lookup.Add(dr["val_id"].ToString(), loclookup);
                                    }


                                }
                                else if (newitem.edittype == 10)
                                {
                                    // Date items keep -, ^ and the eight-dash value as lookup
                                    // entries. A YYYY row does not become an entry; it marks the
                                    // item as accepting a partial date.
                                    if ((dr["val_id"].ToString() ?? "") == "-" || (dr["val_id"].ToString() ?? "") == "^" || (dr["val_id"].ToString() ?? "") == "--------")
                                    {

                                        loclookup = new ClsLookup();

                                        loclookup.golookup = dr["val_txt"].ToString();
                                        loclookup.govalue = dr["val_id"].ToString();

                                        if (newitem.lookup == null)
                                        {
                                            newitem.lookup = new Dictionary<string, ClsLookup>();
                                        }
                                        newitem.lookup.Add(dr["val_id"].ToString(), loclookup);
                                    }
                                    else if ((dr["val_id"].ToString() ?? "") == "YYYY")
                                    {
                                        newitem.date_partial = true;
                                    }
                                }
                                else if (newitem.edittype == 18)
                                {
                                    // Text items skip rows with an empty val_id. The test that
                                    // follows is true for every val_id except the literal Text, so
                                    // all other codes, ^ included, become lookup entries.
                                    if ((dr["val_id"].ToString() ?? "") == "")
                                    {
                                        //nothing
                                    }
                                    else if ((dr["val_id"].ToString() ?? "") != "Text" || (dr["val_id"].ToString() ?? "") == "^")
                                    {

                                        loclookup = new ClsLookup();

                                        loclookup.golookup = dr["val_txt"].ToString();
                                        loclookup.govalue = dr["val_id"].ToString();

                                        if (newitem.lookup == null)
                                        {
                                            newitem.lookup = new Dictionary<string, ClsLookup>();
                                        }
                                        newitem.lookup.Add(dr["val_id"].ToString(), loclookup);

                                    }
                                }

                                newitem.itm_sect_srt_id = dr["itm_sect_srt_id"].ToString() ?? "";
                                // Wrapping the inactive list in commas makes the record-type test
                                // match whole entries. For a list A,B the text is ,A,B, so a
                                // Pubrectype of B matches while AB does not.
                                locisactive = "," + dr["isc_inactive"].ToString() + ",";

                                // Items in section sort ids 20, 23, 25, 28 and 29 are read-only
                                // whatever the record type, and so are items in 27 except Z0500B.
                                // Otherwise, an item listed as inactive for this record type is
                                // read-only.
                                if ((dr["itm_sect_srt_id"].ToString() ?? "") == "28" || (dr["itm_sect_srt_id"].ToString() ?? "") == "29" || (dr["itm_sect_srt_id"].ToString() ?? "") == "25" || (dr["itm_sect_srt_id"].ToString() ?? "") == "23" || (dr["itm_sect_srt_id"].ToString() ?? "") == "20" || ((dr["itm_sect_srt_id"].ToString() ?? "") == "27" && ((newitem.fieldname ?? "") != "Z0500B")))
                                {
                                    newitem.read_only = true;
                                }
                                else if (locisactive.Contains("," + myRevAssess.Pubrectype + ","))
                                {
                                    newitem.read_only = true;
                                }

                                // IsOptional is left blank on this path, so the inclusion test
                                // further down depends on IsActive alone.
                                newitem.IsActive = dr["isc_active"].ToString() ?? "";
                                newitem.IsOptional = "";


                                // The review fields start empty. LoadAssessmentDataToCollection
                                // later fills origval, and LoadReviewDataToCollection fills
                                // ajudval and reason.
                                newitem.ajudval = string.Empty;
                                newitem.origval = string.Empty;
                                newitem.reason = string.Empty;


                                if (rec == (myds.Tables["BASE"].Rows.Count - 1))
                                {
                                    // The last row has no following row to compare with, so the
                                    // item being built is written out here under its trimmed,
                                    // upper-cased location.
                                    myRevAssess.Mvars1.Add(newitem.location.Trim().ToUpper(), newitem);
                                    rec2++;

                                    newitem = null;

                                }
                                else
                                {
                                    // Looks one row ahead; the item stays open while the next row
                                    // has the same itm_id.
                                    dr1 = myds.Tables["BASE"].Rows[rec + 1];

                                    //If next data area in memory different, write it out
                                    if (newitem.fieldname != (dr1["itm_id"].ToString() ?? ""))
                                    {
                                        // The item is keyed by its trimmed itm_id. A repeated key
                                        // throws on Add and ends the load through the catch.
                                        myRevAssess.Mvars1.Add(newitem.location, newitem);
                                        rec2++;

                                        // A fresh ClsVars is started only after a write, which
                                        // keeps one item's lookup entries out of the next item.
                                        newitem = new ClsVars();
                                    }
                                }



                            }
                        }
                        else
                        {
                            blnResults = false;
                        }

                        myds.Dispose();
                    }

                    ///Set screens
                    if (myRevAssess.Pubscreenset != "ALLVARS" && myRevAssess.Pubscreenset != "")
                    {

                        // Include flags are recomputed only for a named screenset; ALLVARS or an
                        // empty name leaves them as they are. VCCPscreenholder collects the
                        // filter_fieldnames of every filter whose name matches the screenset, each
                        // with its first seven characters dropped. A value abcdefg;12;15;
                        // contributes ;12;15;, and values of seven characters or fewer contribute
                        // nothing. The result is searched for ;n; using each item's export_order.
                        VCCPscreenholder = ";";
                        loc = " select * from filters where name " + Share.NullSearch(myRevAssess.Pubscreenset) + " order by newid";

                        myds = MDSTransactions.OpenRecordset(loc, myRevAssess.DictConn, ref errmsg);

                        if (myds == null)
                        {
                            return false;
                        }

                        if (myds.Tables["BASE"].Rows.Count > 0)
                        {
                            for (rec = 0; rec <= myds.Tables["BASE"].Rows.Count - 1; rec++)
                            {
                                dr = myds.Tables["BASE"].Rows[rec];
                                screenpull = dr["filter_fieldnames"].ToString() ?? "";
                                VCCPscreenholder += screenpull.Length > 7 ? screenpull.Substring(7) : string.Empty;
                            }
                        }

                        myds.Dispose();

                        foreach (KeyValuePair<string, ClsVars> kvp in myRevAssess.Mvars1)
                        {
                            loclocation = kvp.Key;

                            // On a reset both flags are cleared first, so items that no longer
                            // qualify drop out instead of keeping their old flags.
                            if (myRevAssess.ResetDefaultVars == true)
                            {
                                myRevAssess.Mvars1[loclocation].include_var_base = false;
                                myRevAssess.Mvars1[loclocation].include_data_entry_base = false;
                            }

                            locisactive = "," + myRevAssess.Mvars1[loclocation].IsActive + ",";
                            locisoptional = "," + myRevAssess.Mvars1[loclocation].IsOptional + ",";

                            // Only items active, or optional, for this record type can be
                            // included; the rest keep whatever flags they had.
                            if (locisactive.Contains("," + myRevAssess.Pubrectype + ",") || locisoptional.Contains("," + myRevAssess.Pubrectype + ","))
                            {
                                // Section sort ids 20, 23, 25, 28 and 29 are never included.
                                // Section 01 is included only for STATE_CD, FAC_ID, FAC_DOC_ID and
                                // ITM_SBST_CD, and 27 only for Z0500B. Any other active item is
                                // included unless its export_order appears in the collected list.
                                // With ;12;15; an item with export_order 15 is left out and one
                                // with 14 is included.
                                if ((myRevAssess.Mvars1[loclocation].itm_sect_srt_id ?? "") == "28" || (myRevAssess.Mvars1[loclocation].itm_sect_srt_id ?? "") == "29" || (myRevAssess.Mvars1[loclocation].itm_sect_srt_id ?? "") == "20" || (myRevAssess.Mvars1[loclocation].itm_sect_srt_id ?? "") == "25" || (myRevAssess.Mvars1[loclocation].itm_sect_srt_id ?? "") == "23")
                                {
                                    continue;
                                }
                                else if ((myRevAssess.Mvars1[loclocation].itm_sect_srt_id ?? "") == "01" && (myRevAssess.Mvars1[loclocation].fieldname != "STATE_CD" && myRevAssess.Mvars1[loclocation].fieldname != "FAC_ID" && myRevAssess.Mvars1[loclocation].fieldname != "FAC_DOC_ID" && myRevAssess.Mvars1[loclocation].fieldname != "ITM_SBST_CD"))
                                {
                                    continue;
                                }
                                else if ((myRevAssess.Mvars1[loclocation].itm_sect_srt_id ?? "") == "27" && (myRevAssess.Mvars1[loclocation].fieldname != "Z0500B"))
                                {
                                    continue;
                                }
                                else if (VCCPscreenholder.Contains(";" + myRevAssess.Mvars1[loclocation].export_order.ToString() + ";") == false)
                                {
                                    myRevAssess.Mvars1[loclocation].include_var_base = true;
                                    myRevAssess.Mvars1[loclocation].include_data_entry_base = true;
                                }
                            }

                        }
                    }

                    // The versioned path ends here, so the older dictionary steps below never run
                    // for these types.
                    return true;
                }


                ///Old way ---
                if (myRevAssess.ResetDefaultVars == false)
                {
                    // The export-position list is built only for SWB and MDS. Any other type
                    // outside the check strings still loads items but leaves this list empty.
                    if (myRevAssess.Pubtype == "SWB" || myRevAssess.Pubtype == "MDS")
                    {
                        loc = "SELECT location FROM " + myRevAssess.DictTable + " INNER JOIN MASTER ON " + myRevAssess.DictTable + ".FIELDNAME = MASTER.FIELDNAME ORDER BY export_order;";

                        myds = MDSTransactions.OpenRecordset(loc, myRevAssess.DictConn, ref errmsg);
                        if (myds == null)
                        {
                            return false;
                        }

                        if (myds.Tables["BASE"].Rows.Count > 0)
                        {
                            for (rec = 0; rec <= myds.Tables["BASE"].Rows.Count - 1; rec++)
                            {
                                dr = myds.Tables["BASE"].Rows[rec];
                                newitemSH = new ClsVarsShort();
                                // Locations are upper-cased here, the same form as the Mvars1 keys
                                // added below.
                                newitemSH.location = dr["location"].ToString().ToUpper() ?? "";
                                myRevAssess.Mvars_export_collection.Add(newitemSH.location, newitemSH);
                                newitemSH = null;
                            }
                        }
                        else
                        {
                            blnResults = false;
                        }

                        myds.Dispose();
                    }


                    locrec1 = 1;
                    rec2 = 0;

                    // SWB reads its start column under the field_start_position name and orders by
                    // export_order_new. Other types order by export_order, which also becomes
                    // their newid.
                    if (myRevAssess.Pubtype == "SWB")
                    {
                        loc = "SELECT start as field_start_position,location, export_order, export_order_new, form_desc, len, master.fieldname, edittype, title, screens, fielddata, fieldvalue, tag FROM " + myRevAssess.DictTable + " INNER JOIN MASTER ON " + myRevAssess.DictTable + ".FIELDNAME = MASTER.FIELDNAME ORDER BY export_order_new;";
                    }
                    else
                    {
                        loc = "SELECT field_start_position,location, export_order, form_desc, len, master.fieldname, edittype, title, screens, fielddata, fieldvalue, tag FROM " + myRevAssess.DictTable + " INNER JOIN MASTER ON " + myRevAssess.DictTable + ".FIELDNAME = MASTER.FIELDNAME ORDER BY export_order;";
                    }
                    myds = MDSTransactions.OpenRecordset(loc, myRevAssess.DictConn, ref errmsg);

                    if (myds == null)
                    {
                        return false;
                    }

                    if (myds.Tables["BASE"].Rows.Count > 0)
                    {
                        for (rec = 0; rec <= myds.Tables["BASE"].Rows.Count - 1; rec++)
                        {
                            dr = myds.Tables["BASE"].Rows[rec];
                            newitem = new ClsVars();

                            rec2++;
                            // Every SWB item gets newid 1, so the SWB screenset test below
                            // compares export_order. The test for other types uses newid, which
                            // there equals export_order.
                            newitem.newid = myRevAssess.Pubtype == "SWB" ? 1 : (int)dr["export_order"];
                            newitem.export_order = (int)dr["export_order"];
                            // The filter editor lists SWB items by export_order_new and MDS items by
                            // export_order; GetValidVariables matches item lists on this key.
                            newitem.itm_mstr_key = dr[myRevAssess.Pubtype == "SWB" ? "export_order_new" : "export_order"].ToString();
                            // Convert.ToInt32 accepts any numeric column type, but a null length
                            // throws and aborts the load.
                            newitem.length = System.Convert.ToInt32(dr["Len"]);
                            locrec1 += newitem.length;
                            newitem.field_start_position = System.Convert.ToInt32(dr["field_start_position"]);
                            newitem.location = dr["location"].ToString();
                            newitem.form_desc = dr["form_desc"].ToString();
                            newitem.fieldname = dr["fieldname"].ToString();
                            newitem.edittype = System.Convert.ToInt32(dr["edittype"]);
                            newitem.ajudval = string.Empty;
                            newitem.origval = string.Empty;
                            newitem.reason = string.Empty;

                            // Only type 2 items keep a title. LoadReviewList and the report
                            // methods use it to add one group header above a run of such items.
                            if (newitem.edittype == 2)
                            {
                                newitem.title = dr["title"].ToString();
                            }
                            newitem.screen = dr["screens"].ToString() ?? "";



                            // Type 2 items get a fixed Yes, No and - UTD table. Type 1 items build
                            // theirs from the row's fielddata and fieldvalue lists, unless the tag
                            // contains OVERRIDETYPE2;, which forces Yes and No. Type 7 items get a
                            // table only when fielddata is not empty, and other types get none
                            // here.
                            if (newitem.edittype == 2)
                            {
                                newitem.lookup = BuildLookup("Yes;No;- UTD;", "1;0;-;");
                            }
                            else if (newitem.edittype == 1)
                            {
                                if (dr["tag"].ToString().Contains("OVERRIDETYPE2;"))
                                {
                                    newitem.lookup = BuildLookup("Yes;No;", "1;0;");
                                }
                                else
                                {
                                    newitem.lookup = BuildLookup(dr["fielddata"].ToString() + string.Empty, dr["fieldvalue"].ToString() + string.Empty);
                                }
                            }
                            else if (newitem.edittype == 7)
                            {
                                if (dr["fielddata"].ToString() + string.Empty != string.Empty)
                                {
                                    newitem.lookup = BuildLookup(dr["fielddata"].ToString() + string.Empty, dr["fieldvalue"].ToString() + string.Empty);
                                }
                            }
                            // Keys are trimmed, upper-cased locations. A repeated location makes
                            // Add throw, which aborts the load through the catch and keeps the
                            // items added so far.
                            myRevAssess.Mvars1.Add(newitem.location.Trim().ToUpper(), newitem);
                        }
                    }
                    else
                    {
                        blnResults = false;
                    }

                    myds.Dispose();


                }


                ///Set screens
                if (myRevAssess.Pubscreenset != "ALLVARS" && myRevAssess.Pubscreenset != "")
                {

                    // Inclusion on this path needs two lists. formaton holds every view fieldname
                    // on the screens of the named screenset, and screensets holds the
                    // filter_fieldnames of filters named after it.
                    formaton = ";";
                    // The screenset name has its single quotes doubled before it goes into the
                    // query.
                    loc = "SELECT views.fieldname FROM (SCREENSETS INNER JOIN SCREENS ON SCREENSETS.SCREENSETNAME = SCREENS.SCREENSETNAME) INNER JOIN VIEWS ON SCREENS.SCREENNAME = VIEWS.SCREENNAME where screensets.screensetname='" + (myRevAssess.Pubscreenset + string.Empty).Replace("'", "''") + "'";
                    myds = MDSTransactions.OpenRecordset(loc, myRevAssess.DictConn, ref errmsg);

                    if (myds == null)
                    {
                        return false;
                    }

                    if (myds.Tables["BASE"].Rows.Count > 0)
                    {
                        for (rec = 0; rec <= myds.Tables["BASE"].Rows.Count - 1; rec++)
                        {
                            dr = myds.Tables["BASE"].Rows[rec];
                            // formaton starts with ";" and each name adds name;, so the tests
                            // below can search for ;name; and match whole names only.
                            formaton = formaton + dr["fieldname"].ToString() + ";";
                        }
                    }

                    myds.Dispose();

                    screensets = ";";
                    loc = "select * from filters where name " + Share.NullSearch(myRevAssess.Pubscreenset) + " order by newid";

                    myds = MDSTransactions.OpenRecordset(loc, myRevAssess.DictConn, ref errmsg);
                    if (myds == null)
                    {
                        return false;
                    }

                    if (myds.Tables["BASE"].Rows.Count > 0)
                    {
                        for (rec = 0; rec <= myds.Tables["BASE"].Rows.Count - 1; rec++)
                        {
                            dr = myds.Tables["BASE"].Rows[rec];
                            screensets += dr["filter_fieldnames"].ToString();
                            screensets += screenpull.Length > 7 ? screenpull.Substring(7) : string.Empty;
                        }
                    }

                    myds.Dispose();

                    // An item is included when its fieldname is on the screenset's views and its
                    // number is not in the filter text. SWB items are tested by export_order,
                    // since their newid is 1 for all of them; other types are tested by newid.
                    // With formaton ;A;B; and screensets containing ;27;, item B numbered 27 is
                    // left out, and item A is included if its number is absent.
                    foreach (KeyValuePair<string, ClsVars> kvp in myRevAssess.Mvars1)
                    {
                        loclocation = kvp.Key;

                        if (myRevAssess.ResetDefaultVars == true)
                        {
                            myRevAssess.Mvars1[loclocation].include_var_base = false;
                            myRevAssess.Mvars1[loclocation].include_data_entry_base = false;
                        }

                        if (myRevAssess.Pubtype == "SWB")
                        {
                            if (formaton.Contains(";" + myRevAssess.Mvars1[loclocation].fieldname + ";") && !screensets.Contains(";" + myRevAssess.Mvars1[loclocation].export_order.ToString() + ";"))
                            {
                                myRevAssess.Mvars1[loclocation].include_var_base = true;
                                myRevAssess.Mvars1[loclocation].include_data_entry_base = true;
                            }
                        }
                        else
                        {
                            if (formaton.Contains(";" + myRevAssess.Mvars1[loclocation].fieldname + ";") && !screensets.Contains(";" + myRevAssess.Mvars1[loclocation].newid.ToString() + ";"))
                            {
                                myRevAssess.Mvars1[loclocation].include_var_base = true;
                                myRevAssess.Mvars1[loclocation].include_data_entry_base = true;
                            }
                        }
                    }
                }

                // True unless the export-list query or the item query returned no rows; in that
                // case the items that did load are kept.
                return blnResults;
            }
            catch (System.Exception ex)
            {
                Share.ShowMessageBox("Could not load dictionary items: : " + ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }
        /// <summary>
        /// Copies each item's part of the fixed-width Pubassessment_string_original into origval,
        /// trimmed at the end, so Mvars1 must already be built by LoadDictionaryVars. SWB and the
        /// types in the check strings cut each item at its own one-based field_start_position.
        /// Other types cut consecutive pieces, advancing an offset by each item's length in the
        /// order Mvars1 is enumerated. A string too short for an item makes Substring throw; the
        /// load then stops with a message and false, and items not yet reached keep their earlier
        /// origval.
        /// </summary>
        public static bool LoadAssessmentDataToCollection(ref Review myRevAssess)
        {
            bool blnResults = true;
            string loclocation;
            string varholder = "";
            try
            {
                // Loads 'orginal' - as in unchanged values/assessment values into mvars1.origvar

                if (myRevAssess.Pubtype == "SWB" || myRevAssess.Pubtype == "MDS30" || myRevAssess.Pubtype == "MDS30" || myRevAssess.Pubtype == "SWB30" || AssessmentMDS30_Check.Contains(";" + myRevAssess.Pubtype + ";") || AssessmentSWB30_Check.Contains(";" + myRevAssess.Pubtype + ";"))
                {
                    // This is the assessment using the d900-1 syntax. The d900-1 should basically be all the necessary items in the assessment.
                    foreach (KeyValuePair<string, ClsVars> kvp in myRevAssess.Mvars1)
                    {
                        loclocation = kvp.Key;            

                        // CR, LF, CRG_RTN and LN_FD items at or past the listed start positions
                        // are not cut from the string.
                        if ((loclocation == "CR" && myRevAssess.Mvars1[loclocation].field_start_position >= 3689) || (loclocation == "LF" && myRevAssess.Mvars1[loclocation].field_start_position >= 3689) || (loclocation == "CRG_RTN" && myRevAssess.Mvars1[loclocation].field_start_position >= 1813) || (loclocation == "LN_FD" && myRevAssess.Mvars1[loclocation].field_start_position >= 1813))
                        {
                        }
                        else
                        {
                            // field_start_position is one-based, so an item starting at 5 with
                            // length 3 reads characters 5 to 7 through Substring(4, 3).
                            varholder = myRevAssess.Pubassessment_string_original.Substring(myRevAssess.Mvars1[loclocation].field_start_position - 1, myRevAssess.Mvars1[loclocation].length);
                        }
                        myRevAssess.Mvars1[loclocation].origval = varholder.TrimEnd();
                    }
                }
                else
                {
                    // tempstart is a zero-based running offset: items of lengths 3, 2 and 4 are
                    // read at offsets 0, 3 and 5.
                    int tempstart = 0;
                    foreach (KeyValuePair<string, ClsVars> kvp in myRevAssess.Mvars1)
                    {
                        loclocation = kvp.Key;

                        if ((loclocation == "CR" && myRevAssess.Mvars1[loclocation].field_start_position >= 3689) || (loclocation == "LF" && myRevAssess.Mvars1[loclocation].field_start_position >= 3689) || (loclocation == "CRG_RTN" && myRevAssess.Mvars1[loclocation].field_start_position >= 1813) || (loclocation == "LN_FD" && myRevAssess.Mvars1[loclocation].field_start_position >= 1813))
                        {
                            // A CR item stores "\n", which the TrimEnd below reduces to an empty
                            // origval.
                            if (loclocation == "CR")
                            {
                                varholder = "\n";
                            }
                        }
                        else
                        {

                            varholder = myRevAssess.Pubassessment_string_original.Substring(tempstart, myRevAssess.Mvars1[loclocation].length);
                        }

                        myRevAssess.Mvars1[loclocation].origval = varholder.TrimEnd();
                        // The offset advances for every item, skipped line-break items included,
                        // so the items after them stay aligned with the string.
                        tempstart += myRevAssess.Mvars1[loclocation].length;

                    }
                }




                // blnResults is never cleared here, so the method returns true whenever no
                // exception occurs.
                return blnResults;
            }
            catch (System.Exception ex)
            {
                Share.ShowMessageBox("Could not load assessment data: " + ex.Message, "Load Assessment Data to Collection Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }
        /// <summary>
        /// Marks which items appear on the assessment report and rewrites each shown item's title
        /// and origval as display text. GetValidVariables is called with empty filter text and all
        /// flags false. Because origval is overwritten with its display form, a second call formats
        /// text that is already formatted; LoadAssessmentDataToCollection restores the raw values.
        /// LoadReportReviewCollection relies on the displayed_on_screen flags set here.
        /// </summary>
        public static bool LoadReportAssessCollection(ref Review myReptAssess)
        {
            string lockey = string.Empty;
            string locrevset = string.Empty;
            bool blnAddValidVariable = false;
            bool blnOtherCheck = false;
            bool blncolumncheck = false;
            bool blnascheck = false;
            string locsortby = string.Empty;

            int loc_edittype = 0;
            string locreptTitle = string.Empty;
            string locorigval = string.Empty;
            string locoriglook = string.Empty;
            string wk_prevfieldname = string.Empty;
            string wk_prevfieldtitle = string.Empty;
            bool blnscrnerror = false;


            try
            {
                string locvariableitem;

                foreach (KeyValuePair<string, ClsVars> kvp in myReptAssess.Mvars1)
                {
                    locvariableitem = kvp.Key;
                    // The flag is cleared first, so an item shown on an earlier pass is hidden
                    // unless GetValidVariables accepts it again.
                    myReptAssess.Mvars1[locvariableitem].displayed_on_screen = false;
                    blnAddValidVariable = MDSReview.GetValidVariables(ref myReptAssess, locvariableitem, locrevset, blnOtherCheck, lockey, blncolumncheck, locsortby, blnascheck, blnscrnerror, myReptAssess.Mvars1[locvariableitem].export_order);

                    if (blnAddValidVariable == true)
                    {
                        myReptAssess.Mvars1[locvariableitem].displayed_on_screen = true;
                        loc_edittype = myReptAssess.Mvars1[locvariableitem].edittype;

                        if (loc_edittype == 2)
                        {
                            // A run of type 2 items gets one header. The header text is stored on
                            // the first item whose fieldname and title both differ from the last
                            // header's, and the last header is remembered across the loop.
                            if (wk_prevfieldname != myReptAssess.Mvars1[locvariableitem].fieldname && wk_prevfieldtitle != myReptAssess.Mvars1[locvariableitem].title)
                            {
                                locreptTitle = myReptAssess.Mvars1[locvariableitem].title;
                                wk_prevfieldname = myReptAssess.Mvars1[locvariableitem].fieldname;
                                wk_prevfieldtitle = locreptTitle;

                                myReptAssess.Mvars1[locvariableitem].report_title_header = locreptTitle;
                            }
                        }

                        if (loc_edittype == 2)
                        {
                            // Type 2 rows are indented two spaces under their header. A stored 1
                            // shows Yes, 0 shows No, - shows - UTD, and any other value, blank
                            // included, shows nothing.
                            locreptTitle = "  " + myReptAssess.Mvars1[locvariableitem].location + "." + myReptAssess.Mvars1[locvariableitem].form_desc;

                            locorigval = myReptAssess.Mvars1[locvariableitem].origval;

                            if (locorigval == "1")
                            {
                                locoriglook = "Yes";
                            }
                            else if (locorigval == "0")
                            {
                                locoriglook = "No";
                            }
                            else if (locorigval == "-")
                            {
                                locoriglook = "- UTD";
                            }
                            else
                            {
                                locoriglook = string.Empty;
                            }

                        }
                        else
                        {
                            locreptTitle = myReptAssess.Mvars1[locvariableitem].location + "." + myReptAssess.Mvars1[locvariableitem].form_desc;
                            locorigval = myReptAssess.Mvars1[locvariableitem].origval;
                            locoriglook = locorigval;

                            // For the versioned types, an empty or @ value is shown as stored.
                            // Special codes go through GetItemLookup: any code for type 1; -, 99
                            // and ^ for type 7; -, ^ and the eight-dash value for type 10; -, ^
                            // and + for type 18; and every value for type 6, with ^ then removed.
                            // Other numbers and texts are shown as stored.
                            if (myReptAssess.Pubtype == "MDS30" || myReptAssess.Pubtype == "SWB30" || AssessmentMDS30_Check.Contains(";" + myReptAssess.Pubtype + ";") || AssessmentSWB30_Check.Contains(";" + myReptAssess.Pubtype + ";"))
                            {
                                if (locorigval == string.Empty || locorigval == "@")
                                {
                                    locoriglook = locorigval;
                                }
                                else if (loc_edittype == 1)
                                {
                                    locoriglook = GetItemLookup(myReptAssess, locvariableitem, locorigval);
                                }
                                else if (loc_edittype == 7)
                                {
                                    if (locorigval == "-" || locorigval == "99" || locorigval == "^")
                                    {
                                        locoriglook = GetItemLookup(myReptAssess, locvariableitem, locorigval);
                                    }
                                }
                                else if (loc_edittype == 10)
                                {
                                    if (locorigval == "-" || locorigval == "^" || locorigval == "--------")
                                    {
                                        locoriglook = GetItemLookup(myReptAssess, locvariableitem, locorigval);
                                    }
                                    else
                                    {
                                        // Values are rearranged by position. Six characters YYYYMM
                                        // become MM/YYYY, eight characters YYYYMMDD become
                                        // MM/DD/YYYY, and a four-character value is left as it is.
                                        if (locorigval.Trim().Length == 4) //ATTACHMENTS M.20 ONLY YEAR
                                        {
                                        }
                                        else if (locorigval.Trim().Length == 6) //ATTACHMENTS M.20 ONLY MONTH YEAR
                                        {
                                            locoriglook = locorigval.Substring(4, 2) + "/" + locorigval.Substring(0, 4);
                                        }
                                        else if (locorigval.Trim().Length == 8) //ATTACHMENTS M.20 MONTH DAY YEAR
                                        {
                                            locoriglook = locorigval.Substring(4, 2) + "/" + locorigval.Substring(6, 2) + "/" + locorigval.Substring(0, 4);
                                        }
                                    }
                                }
                                else if (loc_edittype == 18)
                                {
                                    if (locorigval == "-" || locorigval == "^" || locorigval == "+")
                                    {
                                        locoriglook = GetItemLookup(myReptAssess, locvariableitem, locorigval);
                                    }
                                }
                                else if (loc_edittype == 6)
                                {
                                    locoriglook = GetItemLookup(myReptAssess, locvariableitem, locorigval);
                                    locoriglook = locoriglook.Replace("^", "");
                                }
                            }
                            else
                            {
                                // Older types translate any non-empty type 1 or 7 value through
                                // GetItemLookup and reformat eight-character type 10 values.
                                if (locorigval != string.Empty && (loc_edittype == 1 || loc_edittype == 7))
                                {
                                    locoriglook = GetItemLookup(myReptAssess, locvariableitem, locorigval);
                                }
                                else if (loc_edittype == 10)
                                {
                                    if (locorigval + string.Empty != string.Empty)
                                    {
                                        if (locorigval.Length == 8) //ATTACHMENTS M.20 MONTH DAY YEAR
                                        {
                                            // The reformatted text is checked with
                                            // DateTime.TryParse in the current culture; if it does
                                            // not parse, the stored value is shown instead. Values
                                            // of other lengths are shown unchanged.
                                            locoriglook = locorigval = locorigval.Substring(4, 2) + "/" + locorigval.Substring(6, 2) + "/" + locorigval.Substring(0, 4);
                                            if (DateTime.TryParse(locorigval, out DateTime wkdate) == false)
                                            {
                                                locoriglook = myReptAssess.Mvars1[locvariableitem].origval;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Both fields are replaced in place, so from here on origval holds display
                        // text instead of the stored code.
                        myReptAssess.Mvars1[locvariableitem].title = locreptTitle;
                        myReptAssess.Mvars1[locvariableitem].origval = locoriglook;

                    }
                }
                return true;
            }
            catch (System.Exception ex)
            {
                Share.ShowMessageBox("Could not load assessment report list: " + ex.Message, "Assessment Report Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }
        /// <summary>
        /// Fills the report_* fields of every item already marked displayed_on_screen by
        /// LoadReportAssessCollection or LoadReviewList. It builds display text for the original
        /// value, the reviewed value, the match and the reason, using the same rules as
        /// LoadReportAssessCollection and applying them to ajudval as well. Unlike that method, it
        /// leaves origval and ajudval unchanged. If LoadReportAssessCollection ran first, origval
        /// already holds display text and passes through these rules again.
        /// </summary>
        public static bool LoadReportReviewCollection(ref Review myReptAssess)
        {

            int loc_edittype = 0;
            string locreptTitle = string.Empty;
            string locorigval = string.Empty;
            string locoriglook = string.Empty;
            string locorigjdval = string.Empty;
            string locjudgmentlook = string.Empty;
            string locresult = string.Empty;
            string locreason = string.Empty;
            string locreasonlookup = string.Empty;
            string wk_prevfieldname = string.Empty;
            string wk_prevfieldtitle = string.Empty;


            try
            {
                string locvariableitem;

                foreach (KeyValuePair<string, ClsVars> kvp in myReptAssess.Mvars1)
                {
                    locvariableitem = kvp.Key;

                    if (myReptAssess.Mvars1[locvariableitem].displayed_on_screen == true)
                    {

                        loc_edittype = myReptAssess.Mvars1[locvariableitem].edittype;

                        if (loc_edittype == 2)
                        {
                            if (wk_prevfieldname != myReptAssess.Mvars1[locvariableitem].fieldname && wk_prevfieldtitle != myReptAssess.Mvars1[locvariableitem].title)
                            {
                                locreptTitle = myReptAssess.Mvars1[locvariableitem].title;
                                wk_prevfieldname = myReptAssess.Mvars1[locvariableitem].fieldname;
                                wk_prevfieldtitle = locreptTitle;

                                myReptAssess.Mvars1[locvariableitem].report_title_header = locreptTitle;
                            }
                        }

                        if (loc_edittype == 2)
                        {
                            locreptTitle = "  " + myReptAssess.Mvars1[locvariableitem].location + "." + myReptAssess.Mvars1[locvariableitem].form_desc;

                            locorigval = myReptAssess.Mvars1[locvariableitem].origval;

                            if (locorigval == "1")
                            {
                                locoriglook = "Yes";
                            }
                            else if (locorigval == "0")
                            {
                                locoriglook = "No";
                            }
                            else if (locorigval == "-")
                            {
                                locoriglook = "- UTD";
                            }
                            else
                            {
                                locoriglook = string.Empty;
                            }

                            // Reviewed type 2 answers use the same Yes, No and - UTD mapping, and
                            // also show @ as BLANK.
                            locorigjdval = myReptAssess.Mvars1[locvariableitem].ajudval;

                            if (locorigjdval == "1")
                            {
                                locjudgmentlook = "Yes";
                            }
                            else if (locorigjdval == "0")
                            {
                                locjudgmentlook = "No";
                            }
                            else if (locorigjdval == "-")
                            {
                                locjudgmentlook = "- UTD";
                            }
                            else if (locorigjdval == "@")
                            {
                                locjudgmentlook = "BLANK";
                            }
                            else
                            {
                                locjudgmentlook = string.Empty;
                            }

                        }
                        else
                        {
                            locreptTitle = myReptAssess.Mvars1[locvariableitem].location + "." + myReptAssess.Mvars1[locvariableitem].form_desc;
                            locorigval = myReptAssess.Mvars1[locvariableitem].origval;
                            locoriglook = locorigval;

                            if (myReptAssess.Pubtype == "MDS30" || myReptAssess.Pubtype == "SWB30" || AssessmentMDS30_Check.Contains(";" + myReptAssess.Pubtype + ";") || AssessmentSWB30_Check.Contains(";" + myReptAssess.Pubtype + ";"))
                            {
                                if (locorigval == string.Empty || locorigval == "@")
                                {
                                    locoriglook = locorigval;
                                }
                                else if (loc_edittype == 1)
                                {

                                    locoriglook = GetItemLookup(myReptAssess, locvariableitem, locorigval);
                                }
                                else if (loc_edittype == 7)
                                {
                                    if (locorigval == "-" || locorigval == "99" || locorigval == "^")
                                    {
                                        locoriglook = GetItemLookup(myReptAssess, locvariableitem, locorigval);
                                    }
                                }
                                else if (loc_edittype == 10)
                                {
                                    if (locorigval == "-" || locorigval == "^" || locorigval == "--------")
                                    {
                                        locoriglook = GetItemLookup(myReptAssess, locvariableitem, locorigval);
                                    }
                                    else
                                    {
                                        if (locorigval.Trim().Length == 4) //ATTACHMENTS M.20 ONLY YEAR
                                        {
                                        }
                                        else if (locorigval.Trim().Length == 6) //ATTACHMENTS M.20 ONLY MONTH YEAR
                                        {
                                            locoriglook = locorigval.Substring(4, 2) + "/" + locorigval.Substring(0, 4);
                                        }
                                        else if (locorigval.Trim().Length == 8) //ATTACHMENTS M.20 MONTH DAY YEAR
                                        {
                                            locoriglook = locorigval.Substring(4, 2) + "/" + locorigval.Substring(6, 2) + "/" + locorigval.Substring(0, 4);
                                        }
                                    }
                                }
                                else if (loc_edittype == 18)
                                {
                                    if (locorigval == "-" || locorigval == "^" || locorigval == "+")
                                    {
                                        locoriglook = GetItemLookup(myReptAssess, locvariableitem, locorigval);
                                    }
                                }
                                else if (loc_edittype == 6)
                                {
                                    locoriglook = GetItemLookup(myReptAssess, locvariableitem, locorigval);
                                    locoriglook = locoriglook.Replace("^", "");
                                }
                            }
                            else
                            {
                                if (locorigval != string.Empty && (loc_edittype == 1 || loc_edittype == 7))
                                {
                                    locoriglook = GetItemLookup(myReptAssess, locvariableitem, locorigval);
                                }
                                else if (loc_edittype == 10)
                                {
                                    if (locorigval + string.Empty != string.Empty)
                                    {
                                        if (locorigval.Length == 8) //ATTACHMENTS M.20 MONTH DAY YEAR
                                        {
                                            locoriglook = locorigval = locorigval.Substring(4, 2) + "/" + locorigval.Substring(6, 2) + "/" + locorigval.Substring(0, 4);
                                            if (DateTime.TryParse(locorigval, out DateTime wkdate) == false)
                                            {
                                                locoriglook = myReptAssess.Mvars1[locvariableitem].origval;
                                            }
                                        }
                                    }
                                }
                            }

                            // The reviewed value follows the same per-type rules as the original
                            // value above.
                            locorigjdval = myReptAssess.Mvars1[locvariableitem].ajudval;
                            locjudgmentlook = locorigjdval;

                            if (myReptAssess.Pubtype == "MDS30" || myReptAssess.Pubtype == "SWB30" || AssessmentMDS30_Check.Contains(";" + myReptAssess.Pubtype + ";") || AssessmentSWB30_Check.Contains(";" + myReptAssess.Pubtype + ";"))
                            {
                                if (locorigjdval == string.Empty || locorigjdval == "@")
                                {
                                    locjudgmentlook = locorigjdval;
                                }
                                else if (loc_edittype == 1)
                                {

                                    locjudgmentlook = GetItemLookup(myReptAssess, locvariableitem, locorigjdval);
                                }
                                else if (loc_edittype == 7)
                                {
                                    if (locorigjdval == "-" || locorigjdval == "99" || locorigjdval == "^")
                                    {
                                        locjudgmentlook = GetItemLookup(myReptAssess, locvariableitem, locorigjdval);
                                    }
                                }
                                else if (loc_edittype == 10)
                                {
                                    if (locorigjdval == "-" || locorigjdval == "^" || locorigjdval == "--------")
                                    {
                                        locjudgmentlook = GetItemLookup(myReptAssess, locvariableitem, locorigjdval);
                                    }
                                    else
                                    {
                                        if (locorigjdval.Trim().Length == 4) //ATTACHMENTS M.20 ONLY YEAR
                                        {
                                        }
                                        else if (locorigjdval.Trim().Length == 6) //ATTACHMENTS M.20 ONLY MONTH YEAR
                                        {
                                            locjudgmentlook = locorigjdval.Substring(4, 2) + "/" + locorigjdval.Substring(0, 4);
                                        }
                                        else if (locorigjdval.Trim().Length == 8) //ATTACHMENTS M.20 MONTH DAY YEAR
                                        {
                                            locjudgmentlook = locorigjdval.Substring(4, 2) + "/" + locorigjdval.Substring(6, 2) + "/" + locorigjdval.Substring(0, 4);
                                        }
                                    }
                                }
                                else if (loc_edittype == 18)
                                {
                                    if (locorigjdval == "-" || locorigjdval == "^" || locorigjdval == "+")
                                    {
                                        locjudgmentlook = GetItemLookup(myReptAssess, locvariableitem, locorigjdval);
                                    }
                                }
                                else if (loc_edittype == 6)
                                {
                                    locjudgmentlook = GetItemLookup(myReptAssess, locvariableitem, locorigjdval);
                                    locjudgmentlook = locjudgmentlook.Replace("^", "");
                                }
                            }
                            else
                            {
                                if (locorigjdval != string.Empty && (loc_edittype == 1 || loc_edittype == 7))
                                {
                                    locjudgmentlook = GetItemLookup(myReptAssess, locvariableitem, locorigjdval);
                                }
                                else if (loc_edittype == 10)
                                {
                                    if (locorigjdval + string.Empty != string.Empty)
                                    {
                                        if (locorigjdval.Length == 8) //ATTACHMENTS M.20 MONTH DAY YEAR
                                        {
                                            locjudgmentlook = locorigjdval = locorigjdval.Substring(4, 2) + "/" + locorigjdval.Substring(6, 2) + "/" + locorigjdval.Substring(0, 4);
                                            if (DateTime.TryParse(locorigjdval, out DateTime wkdate) == false)
                                            {
                                                locjudgmentlook = myReptAssess.Mvars1[locvariableitem].origval;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // A disabled item shows DISABLED whatever was entered; otherwise a
                        // remaining @ shows as BLANK.
                        if (myReptAssess.Mvars1[locvariableitem].disabled == true)
                        {
                            locjudgmentlook = "DISABLED";
                        }
                        else if (locjudgmentlook == "@")
                        {
                            locjudgmentlook = "BLANK";
                        }

                        // BuildMatchText receives the item key and the whole Review, not the
                        // display strings built here.
                        locresult = MDSReview.BuildMatchText(locvariableitem, ref myReptAssess, true, true);

                        locreason = myReptAssess.Mvars1[locvariableitem].reason;

                        // A reason id is turned into its description through GetReasonLookup; an
                        // empty reason stays empty.
                        if (locreason != string.Empty)
                        {
                            locreasonlookup = GetReasonLookup(myReptAssess, locreason);
                        }
                        else
                        {
                            locreasonlookup = locreason;
                        }

                        myReptAssess.Mvars1[locvariableitem].report_title = locreptTitle;
                        myReptAssess.Mvars1[locvariableitem].report_orig_value = locoriglook;
                        myReptAssess.Mvars1[locvariableitem].report_review_value = locjudgmentlook;
                        myReptAssess.Mvars1[locvariableitem].report_match = locresult;
                        myReptAssess.Mvars1[locvariableitem].report_reason = locreasonlookup;
                    }
                }
                return true;
            }
            catch (System.Exception ex)
            {
                Share.ShowMessageBox("Could not load assessment review report list: " + ex.Message, "Assessment Review Report Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }
        /// <summary>
        /// Parses the saved review text in Xmldata and stores each entry's reviewed answer, reason
        /// and note on the matching Mvars1 item. Entries are found by scanning for &lt;Var&gt; and
        /// reading the text between &lt;VarData&gt; and &lt;/VarData&gt; one character at a time.
        /// Mvars1 must already be loaded, because entries whose names are not keys there are
        /// skipped without notice. A parse failure outside an entry's lookup shows a message and
        /// returns false.
        /// </summary>
        public static bool LoadReviewDataToCollection(ref Review myRevAssess)
        {


            bool blnResults = true;
            string delimiter = "";

            try
            {
                if (myRevAssess.Pubtype == "MDS30" || myRevAssess.Pubtype == "SWB30" || AssessmentMDS30_Check.Contains(";" + myRevAssess.Pubtype + ";") || AssessmentSWB30_Check.Contains(";" + myRevAssess.Pubtype + ";"))
                {
                    // Versioned types separate fields with a tab and other types with ^. The same
                    // delimiter splits every entry.
                    delimiter = "\t";
                }
                else
                {
                    delimiter = "^";
                }

                // This check comes after the delimiter is chosen. With no review text nothing is
                // touched, so items keep any ajudval they already had.
                if (string.IsNullOrEmpty(myRevAssess.Xmldata))
                {
                    return blnResults;
                }

                int locvarstartpos;
                int locvarendpos;
                string locxmlitem;
                string locloadtext;
                int rec1;
                int counter;
                int where;

                ///Proceed
                where = 0;
                // Each pass searches from the last position found, and the loop ends when
                // FindString returns zero or less for <Var>.
                while (true)
                {
                    where = Share.FindString(where, myRevAssess.Xmldata, "<Var>");
                    if (where <= 0)
                    {
                        break;
                    }

                    counter = 0;

                    // Both tags are searched from the start of the current <Var>, so the copied
                    // text is the first VarData block after it.
                    locvarstartpos = Share.FindString(where, myRevAssess.Xmldata, "<VarData>");
                    locvarendpos = Share.FindString(where, myRevAssess.Xmldata, "</VarData>");
                    // The end position is turned into a length, so Substring copies from the
                    // <VarData> match up to the closing tag.
                    locvarendpos = locvarendpos - locvarstartpos;
                    locxmlitem = myRevAssess.Xmldata.Substring(locvarstartpos, locvarendpos);

                    string column1answer = string.Empty;
                    string column1reason = string.Empty;
                    string column1var = string.Empty;
                    bool column1boolean = false;
                    bool col3boolean = false;
                    bool col4boolean = false;
                    bool col5boolean = false;
                    bool col6boolean = false;
                    string wkloadtext = string.Empty;

                    // Scanning starts at index 10 of the copied segment, which begins at the tag
                    // match. Fields are read in order: a count, the answer, the reason, two
                    // ignored fields and the item name. With ^ as delimiter, 3^1^R2^x^y^Z0500B^
                    // sets the answer to 1, the reason to R2 and the item to Z0500B. Text after
                    // the sixth delimiter is collected but never stored.
                    for (rec1 = 10; rec1 <= locxmlitem.Length - 1; rec1++)
                    {
                        locloadtext = locxmlitem.Substring(rec1, 1);

                        if (locloadtext == delimiter && counter == 0)
                        {
                            // int.Parse needs a numeric first field; other text throws
                            // FormatException and ends the whole load through the outer catch. The
                            // number is only tested against zero afterwards, so a count of 0 makes
                            // the next delimiter read a count again.
                            counter = int.Parse(wkloadtext);
                            wkloadtext = string.Empty;
                        }
                        else if (locloadtext == delimiter && col3boolean == false)
                        {
                            // An empty field leaves the answer as the empty string it started
                            // with, so an empty field and a missing one have the same effect.
                            if (wkloadtext != string.Empty)
                            {
                                column1answer = wkloadtext;
                            }
                            wkloadtext = string.Empty;
                            col3boolean = true;
                        }
                        else if (locloadtext == delimiter && col4boolean == false)
                        {
                            if (wkloadtext != string.Empty)
                            {
                                column1reason = wkloadtext;
                            }
                            wkloadtext = string.Empty;
                            col4boolean = true;
                        }
                        else if (locloadtext == delimiter && col5boolean == false)
                        {
                            wkloadtext = string.Empty;
                            col5boolean = true;
                        }
                        else if (locloadtext == delimiter && col6boolean == false)
                        {
                            wkloadtext = string.Empty;
                            col6boolean = true;
                        }
                        else if (locloadtext == delimiter && column1boolean == false)
                        {
                            if (wkloadtext != string.Empty)
                            {
                                column1var = wkloadtext;
                            }
                            wkloadtext = string.Empty;
                            column1boolean = true;
                        }
                        else
                        {
                            // Characters other than the delimiter build up the current field until
                            // the next delimiter closes it.
                            wkloadtext += locloadtext;
                        }
                    }

                    //After loop -- Load to collection
                    try
                    {
                        // The item is looked up by its upper-cased name, as the item table is
                        // keyed. An unknown name throws KeyNotFoundException here; the empty
                        // catch below skips the whole entry, including its note.
                        myRevAssess.Mvars1[column1var.Trim().ToUpper()].ajudval = column1answer;
                        myRevAssess.Mvars1[column1var.Trim().ToUpper()].reason = column1reason;

                        // =============   Load Note ============
                        locvarstartpos = Share.FindString(where, myRevAssess.Xmldata, "<Vnote>");
                        locvarendpos = Share.FindString(where, myRevAssess.Xmldata, "</Vnote>");
                        locvarendpos = locvarendpos - locvarstartpos;
                        locxmlitem = myRevAssess.Xmldata.Substring(locvarstartpos, locvarendpos);
                        // The note is cut out of the located segment by position. A segment
                        // shorter than 15 characters makes Substring throw, and the empty catch
                        // then skips only the note, since ajudval and reason were already set. An
                        // empty note leaves any earlier note in place.
                        locxmlitem = locxmlitem.Substring(12, locxmlitem.Length - 15);

                        if (locxmlitem != string.Empty)
                        {
                            myRevAssess.Mvars1[column1var.Trim().ToUpper()].notes = locxmlitem;
                        }
                    }
                    catch
                    {
                    }

                    where = locvarstartpos;
                }

                return blnResults;
            }
            catch (System.Exception ex)
            {
                Share.ShowMessageBox("Could not load review data: " + ex.Message, "LoadReviewDataToCollection Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }

        /// <summary>
        /// Collection Loads
        /// </summary>

        public static bool LoadReasons(ref Review myRevAssess, string selecteditem, string reasonselected, ref ComboBox cbReasons)
        {
            // Adds one entry per reason, in Reason_collection order, with the description as text
            // and the reason id as value. The entry whose id equals reasonselected is selected.
            // There is no try block, so a Reason_collection not yet built by
            // LoadReasonsToCollection throws to the caller.
            ClsLookup newlookup = new ClsLookup();
            string key = string.Empty;

            foreach (KeyValuePair<string, ClsLookup> kvp in myRevAssess.Reason_collection)
            {

                key = kvp.Key;

                newlookup = new ClsLookup();
                newlookup.golookup = myRevAssess.Reason_collection[key].golookup;
                newlookup.govalue = myRevAssess.Reason_collection[key].govalue;

                cbReasons.Items.Add(new ClsItems(newlookup.golookup, newlookup.govalue, -1, ""));
                if (reasonselected == newlookup.govalue)
                {
                    cbReasons.SelectedIndex = cbReasons.Items.Count - 1;
                }
            }
            return true;
        }
        /// <summary>
        /// Fills the reviewer's answer combo box for the item at myRevDEItem.Location. It adds a
        /// blank entry, a True Blank entry with the value @, then each lookup entry shown as
        /// code-label, so code 1 labelled Yes reads 1-Yes. Unlike LoadReasons, the selection is
        /// matched against the label, not the code. There is no try block, so an item with a null
        /// lookup table or a location missing from Mvars1 throws to the caller.
        /// </summary>
        public static bool LoadReviewLookupValue(ref Review myRevAssess, ref ReviewDataEntryItem myRevDEItem, string selecteditem, string reviewitemselected, ref ComboBox cbReview)
        {
            ClsItems item = new ClsItems();
            ClsLookup newlookup = new ClsLookup();
            string key = string.Empty;

            cbReview.Items.Add(new ClsItems("", "", -1, ""));
            cbReview.Items.Add(new ClsItems("True Blank", "@", -1, ""));
            // MaxText is set to the True Blank caption on every call, before any lookup entry is
            // read.
            myRevDEItem.MaxText = "True Blank";

            foreach (KeyValuePair<string, ClsLookup> kvp in myRevAssess.Mvars1[myRevDEItem.Location].lookup)
            {
                key = kvp.Key;

                newlookup = new ClsLookup();
                newlookup.golookup = myRevAssess.Mvars1[myRevDEItem.Location].lookup[key].golookup;
                newlookup.govalue = myRevAssess.Mvars1[myRevDEItem.Location].lookup[key].govalue;

                cbReview.Items.Add(new ClsItems(newlookup.govalue + "-" + newlookup.golookup, newlookup.govalue, -1, ""));
                if (reviewitemselected == newlookup.golookup)
                {
                    cbReview.SelectedIndex = cbReview.Items.Count - 1;
                }
            }
            return true;
        }
        /// <summary>
        /// Lists the item's lookup entries by label only, without the blank and True Blank entries,
        /// and selects the last entry whose label equals reviewitemselected. The selection is
        /// applied once after the loop, so with no match the combo box keeps its current selection.
        /// </summary>
        public static bool LoadReviewSpecialLookupValue(ref Review myRevAssess, ref ReviewDataEntryItem myRevDEItem, string selecteditem, string reviewitemselected, ref ComboBox cbSpecial)
        {
            ClsLookup newlookup = new ClsLookup();
            string key = string.Empty;
            int selectid = -1;

            foreach (KeyValuePair<string, ClsLookup> kvp in myRevAssess.Mvars1[myRevDEItem.Location].lookup)
            {
                key = kvp.Key;

                newlookup = new ClsLookup();
                newlookup.golookup = myRevAssess.Mvars1[myRevDEItem.Location].lookup[key].golookup;
                newlookup.govalue = myRevAssess.Mvars1[myRevDEItem.Location].lookup[key].govalue;

                cbSpecial.Items.Add(new ClsItems(newlookup.golookup, newlookup.govalue, -1, ""));

                if (reviewitemselected == newlookup.golookup)
                {
                    selectid = cbSpecial.Items.Count - 1;
                }
            }

            if (selectid > -1)
            {
                cbSpecial.SelectedIndex = selectid;
            }
            return true;
        }
        /// <summary>
        /// Rebuilds Reason_collection from the REASONS table in reason_id order, keyed by reason_id
        /// as text. value1 records countinscore as "True" or "False" for GetReasonValue, and value2
        /// holds the help text. A null countinscore throws InvalidCastException and a repeated id
        /// throws on Add; both end in the message box and a false return.
        /// </summary>
        public static bool LoadReasonsToCollection(ref Review myRevAssess)
        {
            ClsLookup loclookup = new ClsLookup();
            System.Data.DataSet myds;
            System.Data.DataRow dr;
            string loc;
            string errmsg = string.Empty;

            try
            {
                // The table is replaced before the query, so after a failed load callers find an
                // empty collection rather than the previous reasons.
                myRevAssess.Reason_collection = new Dictionary<string, ClsLookup>();

                loc = "SELECT * FROM REASONS ORDER BY reason_id";
                myds = MDSTransactions.OpenRecordset(loc, myRevAssess.DictConn, ref errmsg);

                if (myds == null)
                {
                    return false;
                }

                if (myds.Tables["BASE"].Rows.Count > 0)
                {
                    for (int rec = 0; rec <= myds.Tables["BASE"].Rows.Count - 1; rec++)
                    {
                        dr = myds.Tables["BASE"].Rows[rec];
                        loclookup = new ClsLookup();
                        loclookup.golookup = dr["description"].ToString() + string.Empty;
                        loclookup.govalue = dr["reason_id"].ToString() + string.Empty;
                        if ((bool)dr["countinscore"])
                        {
                            loclookup.value1 = "True";
                        }
                        else
                        {
                            loclookup.value1 = "False";
                        }
                        loclookup.value2 = dr["help"].ToString() + string.Empty;
                        myRevAssess.Reason_collection.Add(loclookup.govalue, loclookup);
                        loclookup = null;
                    }
                }
                myds.Dispose();

                return true;
            }
            catch (System.Exception ex)
            {
                Share.ShowMessageBox("Could not load reasons: " + ex.Message, "Load Reasons Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }
    
        /// <summary>
        /// Builds the review list for the current filter, computes each shown item's original,
        /// reviewed, match and reason texts, and sums the item scores. Pubfilterid -3 sets blnown
        /// and sort I. The values -1, -4 and empty skip the filter lookup, and any other id reads
        /// its settings through GetFilterDataReview. The score counters are zeroed first and
        /// SumItemScore runs once per shown item, so LoadReviewScoresData must run after this. An
        /// exception returns false without a message.
        /// </summary>
        public static bool LoadReviewList(ref Review myRevAssess, ref ListView lstReviewItems, ref ObservableCollection<ReviewAssessmentItemsList> ReviewItemsList)
        {
            string locfilters = "";
            string locinclude = "";
            string loclocout = "";
            bool blnown = false;
            bool blnOtherCheck = false;
            bool skip = false;
            bool blnsearchname = false;
            bool blndetailed = false;
            bool blnsection5exclude = false;
            string locsortby = "";
            string locreptTitle = string.Empty;
            string locorigval = string.Empty;
            string locoriglook = string.Empty;
            string locorigjdval = string.Empty;
            string locjudgmentlook = string.Empty;
            string locresult = string.Empty;
            string locreason = string.Empty;
            string locreasonlookup = string.Empty;
            string locnotes = string.Empty;
            string wk_prevfieldname = string.Empty;
            string wk_prevfieldtitle = string.Empty;
            DateTime wkdate;

            ReviewItemsList = new System.Collections.ObjectModel.ObservableCollection<ReviewAssessmentItemsList>();


            try
            {
                if (myRevAssess.Pubfilterid == "-3") //Mismatches only
                {
                    blnown = true;
                    locsortby = "I";
                }
                else if (myRevAssess.Pubfilterid != "-1" && myRevAssess.Pubfilterid != string.Empty && myRevAssess.Pubfilterid != "-4")
                {
                    // When GetFilterDataReview returns false, the filter strings stay empty and
                    // the build continues with them.
                    if (MDSReadData.GetFilterDataReview(myRevAssess.Pubfilterid, "", ref locfilters, ref locinclude, ref loclocout, myRevAssess.DictDataConn, myRevAssess.DictConn, ref blndetailed) == false)
                    {
                    }
                    else
                    {
                        // INCLUDE; in locinclude sets blnOtherCheck and INCLUDE; in loclocout sets
                        // blnsearchname; both flags are passed on to GetValidVariables.
                        if (locinclude.Contains("INCLUDE;"))
                        {
                            blnOtherCheck = true;
                        }

                        if (loclocout.Contains("INCLUDE;"))
                        {
                            blnsearchname = true;
                        }
                    }
                }

                // The counters are cleared before the loop that calls SumItemScore for each shown
                // item. LoadReviewScoresData reads Numerator and Denominator afterwards.
                myRevAssess.Denominator = 0;
                myRevAssess.Numerator = 0;
                myRevAssess.Numerator_5percent = 0;
                myRevAssess.Numerator_reason_adjusted = 0;

                //Special excludions
                if (myRevAssess.Pubtype == "MDS")
                {
                    // blnsection5exclude is set when loclocout names certain sections. For MDS
                    // these are the Section V, Section U, Administrative, Attestation and Prior
                    // data markers. For the versioned types they are Control, V, X, Z, S and Calc,
                    // plus one specific filter id per version. For SWB it is the Administrative
                    // marker. Each marker is matched with its surrounding semicolons.
                    if (loclocout.Contains(";Section V;") || loclocout.Contains(";Section U;") || loclocout.Contains(";Administrative;") || loclocout.Contains(";Attestation;") || loclocout.Contains(";Prior data;"))
                    {
                        blnsection5exclude = true;
                    }
                }
                else if (myRevAssess.Pubtype == "MDS30" || myRevAssess.Pubtype == "SWB30")
                {
                    if (loclocout.Contains(";Control;") || loclocout.Contains(";V;") || loclocout.Contains(";X;") || loclocout.Contains(";Z;") || (loclocout.Contains(";S;")) || loclocout.Contains(";Calc;"))
                    {
                        blnsection5exclude = true;
                    }
                    else
                    {
                        if (myRevAssess.Pubfilterid == "10046") //Miscellaneous Items	Other items M1010, D0150O* 
                        {
                            blnsection5exclude = true;
                        }
                    }
                }
                else if (myRevAssess.Pubtype == "MDS30_1" || myRevAssess.Pubtype == "SWB30_1")
                {
                    if (loclocout.Contains(";Control;") || loclocout.Contains(";V;") || loclocout.Contains(";X;") || loclocout.Contains(";Z;") || loclocout.Contains(";S;") || loclocout.Contains(";Calc;"))
                    {
                        blnsection5exclude = true;
                    }
                    else if (myRevAssess.Pubfilterid == "10070") //Section H: 1025	H0100f. Recorded externally H0410F, H0510F, H0610F, H0700/H0710, H0900F, H1000F, H1100F, H1200F	
                    {
                        blnsection5exclude = true;
                    }
                }
                else if (myRevAssess.Pubtype == "MDS30_2" || myRevAssess.Pubtype == "SWB30_2")
                {
                    if (loclocout.Contains(";Control;") || loclocout.Contains(";V;") || loclocout.Contains(";X;") || loclocout.Contains(";Z;") || loclocout.Contains(";S;") || loclocout.Contains(";Calc;"))
                    {
                        blnsection5exclude = true;
                    }
                    else if (myRevAssess.Pubfilterid == "10094") //Section G: 1025	G0110A1, G0110B1, G0110C1, G0110F2, G0110H3, G0110I2, G0110J2	0110dfgiu Not independent because staff 
                    {
                        blnsection5exclude = true;
                    }
                }
                else if (myRevAssess.Pubtype == "MDS30_3" || myRevAssess.Pubtype == "SWB30_3")
                {
                    if (loclocout.Contains(";Control;") || loclocout.Contains(";V;") || loclocout.Contains(";X;") || loclocout.Contains(";Z;") || loclocout.Contains(";S;") || loclocout.Contains(";Calc;"))
                    {
                        blnsection5exclude = true;
                    }
                    else if (myRevAssess.Pubfilterid == "10118")
                    {
                        blnsection5exclude = true;
                    }
                }
                else if (myRevAssess.Pubtype == "MDS30_4" || myRevAssess.Pubtype == "SWB30_4")
                {
                    if (loclocout.Contains(";Control;") || loclocout.Contains(";V;") || loclocout.Contains(";X;") || loclocout.Contains(";Z;") || loclocout.Contains(";S;") || loclocout.Contains(";Calc;"))
                    {
                        blnsection5exclude = true;
                    }
                    else if (myRevAssess.Pubfilterid == "10142")
                    {
                        blnsection5exclude = true;
                    }
                }
                else if (myRevAssess.Pubtype == "MDS30_5" || myRevAssess.Pubtype == "SWB30_5")
                {
                    if (loclocout.Contains(";Control;") || loclocout.Contains(";V;") || loclocout.Contains(";X;") || loclocout.Contains(";Z;") || loclocout.Contains(";S;") || loclocout.Contains(";Calc;"))
                    {
                        blnsection5exclude = true;
                    }
                    else if (myRevAssess.Pubfilterid == "10166")
                    {
                        blnsection5exclude = true;
                    }
                }
                else if (myRevAssess.Pubtype == "MDS30_6" || myRevAssess.Pubtype == "SWB30_6")
                {
                    if (loclocout.Contains(";Control;") || loclocout.Contains(";V;") || loclocout.Contains(";X;") || loclocout.Contains(";Z;") || loclocout.Contains(";S;") || loclocout.Contains(";Calc;"))
                    {
                        blnsection5exclude = true;
                    }
                    else if (myRevAssess.Pubfilterid == "10190")
                    {
                        blnsection5exclude = true;
                    }
                }
                else if (myRevAssess.Pubtype == "MDS30_7" || myRevAssess.Pubtype == "SWB30_7")
                {
                    if (loclocout.Contains(";Control;") || loclocout.Contains(";V;") || loclocout.Contains(";X;") || loclocout.Contains(";Z;") || loclocout.Contains(";S;") || loclocout.Contains(";Calc;"))
                    {
                        blnsection5exclude = true;
                    }
                    else if (myRevAssess.Pubfilterid == "10231")
                    {
                        blnsection5exclude = true;
                    }
                }
                else if (myRevAssess.Pubtype == "MDS30_8" || myRevAssess.Pubtype == "SWB30_8")
                {
                    if (loclocout.Contains(";Control;") || loclocout.Contains(";V;") || loclocout.Contains(";X;") || loclocout.Contains(";Z;") || loclocout.Contains(";S;") || loclocout.Contains(";Calc;"))
                    {
                        blnsection5exclude = true;
                    }
                    else if (myRevAssess.Pubfilterid == "10256")
                    {
                        blnsection5exclude = true;
                    }
                }
                else if (myRevAssess.Pubtype == "MDS30_9" || myRevAssess.Pubtype == "SWB30_9")
                {
                    if (loclocout.Contains(";Control;") || loclocout.Contains(";V;") || loclocout.Contains(";X;") || loclocout.Contains(";Z;") || loclocout.Contains(";S;") || loclocout.Contains(";Calc;"))
                    {
                        blnsection5exclude = true;
                    }
                    else if (myRevAssess.Pubfilterid == "10281")
                    {
                        blnsection5exclude = true;
                    }
                }
                else if (myRevAssess.Pubtype == "MDS30_10" || myRevAssess.Pubtype == "SWB30_10")
                {
                    if (loclocout.Contains(";Control;") || loclocout.Contains(";V;") || loclocout.Contains(";X;") || loclocout.Contains(";Z;") || loclocout.Contains(";S;") || loclocout.Contains(";Calc;"))
                    {
                        blnsection5exclude = true;
                    }
                    else if (myRevAssess.Pubfilterid == "10306")
                    {
                        blnsection5exclude = true;
                    }
                }
                else if (myRevAssess.Pubtype == "MDS30_11" || myRevAssess.Pubtype == "SWB30_11")
                {
                    if (loclocout.Contains(";Control;") || loclocout.Contains(";V;") || loclocout.Contains(";X;") || loclocout.Contains(";Z;") || loclocout.Contains(";S;") || loclocout.Contains(";Calc;"))
                    {
                        blnsection5exclude = true;
                    }
                    else if (myRevAssess.Pubfilterid == "10331")
                    {
                        blnsection5exclude = true;
                    }
                }
                else if (myRevAssess.Pubtype == "MDS30_12" || myRevAssess.Pubtype == "SWB30_12")
                {
                    if (loclocout.Contains(";Control;") || loclocout.Contains(";V;") || loclocout.Contains(";X;") || loclocout.Contains(";Z;") || loclocout.Contains(";S;") || loclocout.Contains(";Calc;"))
                    {
                        blnsection5exclude = true;
                    }
                    else if (myRevAssess.Pubfilterid == "10356")
                    {
                        blnsection5exclude = true;
                    }
                }
                else if (myRevAssess.Pubtype == "SWB") //SWING BEDS
                {
                    if (loclocout.Contains(";Administrative;"))
                    {
                        blnsection5exclude = true;
                    }
                }

                // A detailed filter reported by GetFilterDataReview sets the flag for every type.
                if (blndetailed == true)
                {
                    blnsection5exclude = true;
                }

                ///Set up questions here and results into array
                string locvariableitem;
                foreach (KeyValuePair<string, ClsVars> kvp in myRevAssess.Mvars1)
                {
                    locvariableitem = kvp.Key;
                    myRevAssess.Mvars1[locvariableitem].displayed_on_screen = false;
                    // Unlike the report call, this passes the filter strings and flags built
                    // above, along with the item's export_order.
                    skip = MDSReview.GetValidVariables(ref myRevAssess, locvariableitem, locinclude, blnOtherCheck, loclocout, blnsearchname, locsortby, blnown, blnsection5exclude, myRevAssess.Mvars1[locvariableitem].export_order);       

                    // A true result, or the -4 all-items filter, puts the item on the list. Other
                    // items stay hidden with displayed_on_screen false.
                    if (skip == true || myRevAssess.Pubfilterid == "-4")
                    {
                        myRevAssess.Mvars1[locvariableitem].displayed_on_screen = true;

                        int loc_edittype;

                        //LOAD LABELS                       
                        loc_edittype = myRevAssess.Mvars1[locvariableitem].edittype;

                        if (loc_edittype == 2)
                        {                
                            // Header rows are added through LoadReviewListItem with empty values
                            // and newid -1, which marks them as labels. The same name-and-title
                            // test as in the report methods limits a run of type 2 items to one
                            // header.
                            if (wk_prevfieldname != myRevAssess.Mvars1[locvariableitem].fieldname && wk_prevfieldtitle != myRevAssess.Mvars1[locvariableitem].title)
                            {
                                locreptTitle = myRevAssess.Mvars1[locvariableitem].title;
                                wk_prevfieldname = myRevAssess.Mvars1[locvariableitem].fieldname;
                                wk_prevfieldtitle = locreptTitle;                   

                                LoadReviewListItem(ref ReviewItemsList,locreptTitle, "", "", "", "", "", -1, wk_prevfieldname, locvariableitem);                                
                            }
                        }

                        if (loc_edittype == 2)
                        {
                            // Titles on this list upper-case the location, unlike the report
                            // titles.
                            locreptTitle = "  " + myRevAssess.Mvars1[locvariableitem].location.ToUpperInvariant() + "." + myRevAssess.Mvars1[locvariableitem].form_desc;
                            locorigval = myRevAssess.Mvars1[locvariableitem].origval;

                            if (locorigval == "1")
                            {
                                locoriglook = "Yes";
                            }
                            else if (locorigval == "0")
                            {
                                locoriglook = "No";
                            }
                            else if (locorigval == "-")
                            {
                                locoriglook = "- UTD";
                            }
                            else
                            {
                                locoriglook = string.Empty;
                            }

                            locorigjdval = myRevAssess.Mvars1[locvariableitem].ajudval;

                            if (locorigjdval == "1")
                            {
                                locjudgmentlook = "Yes";
                            }
                            else if (locorigjdval == "0")
                            {
                                locjudgmentlook = "No";
                            }
                            else if (locorigjdval == "-")
                            {
                                locjudgmentlook = "- UTD";
                            }
                            else if (locorigjdval == "@")
                            {
                                locjudgmentlook = "BLANK";
                            }
                            else
                            {
                                locjudgmentlook = string.Empty;
                            }

                        }
                        else
                        {
                            locreptTitle = myRevAssess.Mvars1[locvariableitem].location.ToUpperInvariant() + "." + myRevAssess.Mvars1[locvariableitem].form_desc;
                            locorigval = myRevAssess.Mvars1[locvariableitem].origval;
                            locoriglook = locorigval;

                            if (myRevAssess.Pubtype == "MDS30" || myRevAssess.Pubtype == "SWB30" || AssessmentMDS30_Check.Contains(";" + myRevAssess.Pubtype + ";") || AssessmentSWB30_Check.Contains(";" + myRevAssess.Pubtype + ";"))
                            {

                                if (locorigval == string.Empty || locorigval == "@")
                                {
                                    locoriglook = locorigval;
                                }
                                else if (loc_edittype == 1)
                                {
                                    locoriglook = GetItemLookup(myRevAssess, locvariableitem, locorigval);
                                }
                                else if (loc_edittype == 7)
                                {
                                    if (locorigval == "-" || locorigval == "^" || locorigval == "99")
                                    {
                                        locoriglook = GetItemLookup(myRevAssess, locvariableitem, locorigval);
                                    }

                                }
                                else if (loc_edittype == 10)
                                {
                                    if (locorigval == "-" || locorigval == "^" || locorigval == "--------")
                                    {
                                        locoriglook = GetItemLookup(myRevAssess, locvariableitem, locorigval);
                                    }
                                    else
                                    {
                                        if (locorigval.Trim().Length == 4) //ATTACHMENTS M.20 ONLY YEAR
                                        {
                                        }
                                        else if (locorigval.Trim().Length == 6) //ATTACHMENTS M.20 ONLY MONTH YEAR
                                        {
                                            locoriglook = locorigval.Substring(4, 2) + "/" + locorigval.Substring(0, 4);
                                        }
                                        else if (locorigval.Trim().Length == 8) //ATTACHMENTS M.20 MONTH DAY YEAR
                                        {
                                            locoriglook = locorigval.Substring(4, 2) + "/" + locorigval.Substring(6, 2) + "/" + locorigval.Substring(0, 4);
                                        }
                                    }
                                }
                                else if (loc_edittype == 18)
                                {
                                    if (locorigval == "-" || locorigval == "^" || locorigval == "+")
                                    {
                                        locoriglook = GetItemLookup(myRevAssess, locvariableitem, locorigval);
                                    }

                                }
                                else if (loc_edittype == 6)
                                {
                                    locoriglook = GetItemLookup(myRevAssess, locvariableitem, locorigval);
                                    locoriglook = locoriglook.Replace("^", "");
                                }
                            }
                            else
                            {
                                if (locorigval != string.Empty && (loc_edittype == 1 || loc_edittype == 7))
                                {
                                    locoriglook = GetItemLookup(myRevAssess, locvariableitem, locorigval);
                                }
                                else if (loc_edittype == 10)
                                {
                                    if (locorigval + string.Empty != string.Empty)
                                    {
                                        if (locorigval.Length == 8) //ATTACHMENTS M.20 MONTH DAY YEAR
                                        {
                                            locoriglook = locorigval = locorigval.Substring(4, 2) + "/" + locorigval.Substring(6, 2) + "/" + locorigval.Substring(0, 4);
                                            // wkdate only records whether parsing succeeded; its
                                            // value is not read.
                                            if (DateTime.TryParse(locorigval, out wkdate) == false)
                                            {
                                                locoriglook = myRevAssess.Mvars1[locvariableitem].origval;
                                            }
                                        }
                                    }
                                }

                            }

                            locorigjdval = myRevAssess.Mvars1[locvariableitem].ajudval;
                            locjudgmentlook = locorigjdval;

                            if (myRevAssess.Pubtype == "MDS30" || myRevAssess.Pubtype == "SWB30" || AssessmentMDS30_Check.Contains(";" + myRevAssess.Pubtype + ";") || AssessmentSWB30_Check.Contains(";" + myRevAssess.Pubtype + ";"))
                            {

                                if (locorigjdval == string.Empty || locorigjdval == "@")
                                {
                                    locjudgmentlook = locorigjdval;
                                }
                                else if (loc_edittype == 1)
                                {
                                    locjudgmentlook = GetItemLookup(myRevAssess, locvariableitem, locorigjdval);
                                }
                                else if (loc_edittype == 7)
                                {
                                    if (locorigjdval == "-" || locorigjdval == "^" || locorigjdval == "99")
                                    {
                                        locjudgmentlook = GetItemLookup(myRevAssess, locvariableitem, locorigjdval);
                                    }

                                }
                                else if (loc_edittype == 10)
                                {
                                    if (locorigjdval == "-" || locorigjdval == "^" || locorigjdval == "--------")
                                    {
                                        locjudgmentlook = GetItemLookup(myRevAssess, locvariableitem, locorigjdval);
                                    }
                                    else
                                    {
                                        if (locorigjdval.Trim().Length == 4) //ATTACHMENTS M.20 ONLY YEAR
                                        {
                                        }
                                        else if (locorigjdval.Trim().Length == 6) //ATTACHMENTS M.20 ONLY MONTH YEAR
                                        {
                                            locjudgmentlook = locorigjdval.Substring(4, 2) + "/" + locorigjdval.Substring(0, 4);
                                        }
                                        else if (locorigjdval.Trim().Length == 8) //ATTACHMENTS M.20 MONTH DAY YEAR
                                        {
                                            locjudgmentlook = locorigjdval.Substring(4, 2) + "/" + locorigjdval.Substring(6, 2) + "/" + locorigjdval.Substring(0, 4);
                                        }
                                    }
                                }
                                else if (loc_edittype == 18)
                                {
                                    if (locorigjdval == "-" || locorigjdval == "^" || locorigjdval == "+")
                                    {
                                        locjudgmentlook = GetItemLookup(myRevAssess, locvariableitem, locorigjdval);
                                    }

                                }
                                else if (loc_edittype == 6)
                                {
                                    locjudgmentlook = GetItemLookup(myRevAssess, locvariableitem, locorigjdval);
                                    locjudgmentlook = locjudgmentlook.Replace("^", "");
                                }
                            }
                            else
                            {
                                if (locorigjdval != string.Empty && (loc_edittype == 1 || loc_edittype == 7))
                                {
                                    locjudgmentlook = GetItemLookup(myRevAssess, locvariableitem, locorigjdval);
                                }
                                else if (loc_edittype == 10)
                                {
                                    if (locorigjdval + string.Empty != string.Empty)
                                    {
                                        if (locorigjdval.Length == 8) //ATTACHMENTS M.20 MONTH DAY YEAR
                                        {
                                            locjudgmentlook = locorigjdval = locorigjdval.Substring(4, 2) + "/" + locorigjdval.Substring(6, 2) + "/" + locorigjdval.Substring(0, 4);
                                            if (DateTime.TryParse(locorigjdval, out wkdate) == false)
                                            {
                                                locjudgmentlook = myRevAssess.Mvars1[locvariableitem].origval;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        if (myRevAssess.Mvars1[locvariableitem].disabled == true)
                        {
                            locjudgmentlook = "DISABLED";
                        }
                        else if (locjudgmentlook == "@")
                        {
                            locjudgmentlook = "BLANK";
                        }

                        locresult = MDSReview.BuildMatchText(locvariableitem, ref myRevAssess, true, true);

                        locreason = myRevAssess.Mvars1[locvariableitem].reason;

                        locreasonlookup = string.Empty;

                        // The reason column holds the description from Reason_collection, or the
                        // raw id when that id is unknown, and is empty when no reason was given.
                        if (string.IsNullOrEmpty(locreason) == false)
                        {
                            locreasonlookup = GetReasonLookup(myRevAssess, locreason);
                        }

                        if (locreason != string.Empty)
                        {
                            locreasonlookup = GetReasonLookup(myRevAssess, locreason);
                        }
                        else
                        {
                            locreasonlookup = string.Empty;
                        }

                        // The notes column only shows that a note exists; the note text is not
                        // copied into the list.
                        locnotes = string.IsNullOrEmpty(myRevAssess.Mvars1[locvariableitem].notes) == false ? "Yes" : string.Empty;

                        int liListlocation;
                        // LoadReviewListItem only tests this value for -1, which marks header
                        // rows.
                        liListlocation = myRevAssess.Mvars1[locvariableitem].newid; 

                        //LOAD TO REVIEWED SCREEN LIST
                        LoadReviewListItem(ref ReviewItemsList, locreptTitle, locoriglook, locjudgmentlook, locresult, locreasonlookup, locnotes, liListlocation, myRevAssess.Mvars1[locvariableitem].location.ToUpperInvariant(), locvariableitem.ToUpperInvariant());

                        ///MUST be sum AFTER every value is placed in var1 because  can change others
                        MDSReview.SumItemScore(ref myRevAssess, locvariableitem);

                    }
                }

                // The ListView is bound only after the loop, so a failure midway leaves it showing
                // its previous source while ReviewItemsList already holds a new, partly filled
                // collection.
                lstReviewItems.ItemsSource = ReviewItemsList;
                lstReviewItems.Items.Refresh();

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Row numbers and item ids are 1-based, taken from the list count before the add.
        /// </summary>
        public static void LoadReviewListItem(ref ObservableCollection<ReviewAssessmentItemsList> ReviewAssessItemsList, string title, string original_value, string reveiew_value, string match, string reason, string notes, int newid,string idmvar1name, string idmvar1key) 
        {
            // newid is used only to flag header rows: -1 sets IsLabel and any other value leaves
            // it unset. A failure is shown in a message box and not rethrown, so the caller
            // carries on and the row is simply missing.
            ReviewAssessmentItemsList rSec;
            try
            {
                rSec = new ReviewAssessmentItemsList();
                rSec.ListRowNumber = ReviewAssessItemsList.Count + 1;                
                rSec.ItemID = ReviewAssessItemsList.Count + 1;
                rSec.ItemName = idmvar1name;
                rSec.ItemKey = idmvar1key;
                rSec.Item = title;
                rSec.OriginalValue = original_value;
                rSec.Reviewed = reveiew_value;
                rSec.Match = match;
                rSec.Reason = reason;
                rSec.Notes = notes;
                if (newid == -1)
                {
                    rSec.IsLabel = true;
                }
                ReviewAssessItemsList.Add(rSec);
            }
            catch (System.Exception ex)
            {
                Share.ShowMessageBox("An error occurred loading the Review List Items: " + ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Fills the scores ListView with six fixed rows: PDPM and RUG results for the original and
        /// the review, the facility and state RUG, the ADL score, and the match score. Empty PDPM
        /// and RUG values show N/A. Numerator and Denominator come from LoadReviewList, so this
        /// must run after it. Any exception is swallowed and leaves the list unbound.
        /// </summary>
        public static void LoadReviewScoresData(ref ListView lsvScores, ref ObservableCollection<ReviewScoreList> ScoreList, ref Review myRevAssess)
        {

            ReviewScoreList rSec = new ReviewScoreList();

            long revscorechange = myRevAssess.Numerator; // Numerator
            long revscorechangeto = myRevAssess.Denominator; // Denominator

            // ScoreList is replaced on every call, so the caller's collection starts empty each
            // time.
            ScoreList = new System.Collections.ObjectModel.ObservableCollection<ReviewScoreList>();

            try
            {
                rSec.ListRowNumber = 1;
                rSec.ScoreType = "MDSQCT PDPM";
                rSec.OrginalAssessment = string.IsNullOrEmpty(myRevAssess.Fiqc_original_pdpm) ? "N/A" : myRevAssess.Fiqc_original_pdpm;
                rSec.ReviewAssesment = string.IsNullOrEmpty(myRevAssess.Fiqc_review_pdpm) ? "N/A" : myRevAssess.Fiqc_review_pdpm;
                ScoreList.Add(rSec);
                rSec = null;

                rSec = new ReviewScoreList();
                rSec.ListRowNumber = 2;
                rSec.ScoreType = "MDSQCT RUG";
                rSec.OrginalAssessment = string.IsNullOrEmpty(myRevAssess.Fiqc_original_rug) ? "N/A" : myRevAssess.Fiqc_original_rug;
                rSec.ReviewAssesment = string.IsNullOrEmpty(myRevAssess.Fiqc_review_rug) ? "N/A" : myRevAssess.Fiqc_review_rug;
                ScoreList.Add(rSec);
                rSec = null;

                rSec = new ReviewScoreList();
                rSec.ListRowNumber = 3;
                rSec.ScoreType = "Facility RUG";
                rSec.OrginalAssessment = myRevAssess.Facility_rug;
                rSec.ReviewAssesment = "N/A";
                ScoreList.Add(rSec);
                rSec = null;

                rSec = new ReviewScoreList();
                rSec.ListRowNumber = 4;
                rSec.ScoreType = "State RUG";
                rSec.OrginalAssessment = myRevAssess.State_rug;
                rSec.ReviewAssesment = "N/A";
                ScoreList.Add(rSec);
                rSec = null;

                rSec = new ReviewScoreList();
                rSec.ListRowNumber = 5;
                rSec.ScoreType = "ADL Score";
                rSec.OrginalAssessment = myRevAssess.Fiqc_original_adl;
                rSec.ReviewAssesment = myRevAssess.Fiqc_review_adl;
                ScoreList.Add(rSec);
                rSec = null;

                rSec = new ReviewScoreList();
                rSec.ListRowNumber = 6;
                rSec.ScoreType = "Match Score";
                // The match row shows the denominator in the original column and the numerator,
                // with its share of the denominator, in the review column.
                rSec.OrginalAssessment = myRevAssess.Denominator.ToString();
                float ratio;
                // With a denominator of zero the ratio is set to 1 and shown as 100 percent,
                // instead of dividing by zero.
                if (myRevAssess.Denominator == 0)
                {
                    ratio = 1;
                }
                else
                {
                    // Both counters are converted to float before dividing, so 45 out of 50 gives
                    // 0.9 instead of the 0 an integer division would give.
                    ratio = (float)revscorechange / (float)revscorechangeto;
                }               

                // For 45 out of 50 the ratio is 0.9, and MatchScore reads 45 followed by the 90
                // percent text in brackets. The percent text comes from the {0:P} format of the
                // current culture. The result is also kept on the Review.
                myRevAssess.MatchScore = myRevAssess.Numerator.ToString() + "(" + string.Format("{0:P}", ratio) + ")";
                rSec.ReviewAssesment = myRevAssess.MatchScore;
                ScoreList.Add(rSec);
                rSec = null;

                lsvScores.ItemsSource = ScoreList;
                lsvScores.Items.Refresh();
            }
            catch { }
        }
        /// <summary>
        /// Searches the ICD table named by the code type followed by DIAG, for example XDIAG for
        /// type X. A searchby of C matches codes that start with searchfor; any other value matches
        /// descriptions that contain it. Results are bound to the ListView and the first row is
        /// selected. A null query result shows a message and returns false. An exception returns
        /// false without a message, after ICDCodeItemsList has already been replaced.
        /// </summary>
        public static bool LoadReviewICDData(string theICDCodetype, string theICDDictConn, ref ListView LstICDCodes, ref ObservableCollection<ICDCodeItemList> ICDCodeItemsList, string searchfor, string searchby)
        {
            System.Data.DataSet theds;
            System.Data.DataRow dr;
            string loc;
            string errmsg = string.Empty;

            ICDCodeItemList newitem = new ICDCodeItemList();

            ICDCodeItemsList = new System.Collections.ObjectModel.ObservableCollection<ICDCodeItemList>();

            try
            {


                if (searchby == "C")
                {
                    // Single quotes in the search text are doubled so they stay inside the LIKE
                    // literal. The other query brackets desc because it is an SQL keyword.
                    loc = "select * from " + theICDCodetype + "DIAG where code like '" + searchfor.Replace("'", "''") + "%' order by code";
                }
                else
                {
                    loc = "select * from " + theICDCodetype + "DIAG where [desc] like '%" + searchfor.Replace("'", "''") + "%' order by code";
                }

                theds = MDSTransactions.OpenRecordset(loc, theICDDictConn, ref errmsg);
                if (theds == null)
                {
                    Share.ShowMessageBox("Cannot read icd10 data: " + errmsg, theICDCodetype + " Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }

                if (theds.Tables["BASE"].Rows.Count > 0)
                {
                    for (int rec = 0; rec <= theds.Tables["BASE"].Rows.Count - 1; rec++)
                    {
                        dr = theds.Tables["BASE"].Rows[rec];

                        newitem = new ICDCodeItemList();

                        // Row numbers start at 1 and follow the code order returned by the query.
                        newitem.ListRowNumber = rec + 1;
                        newitem.Code = dr["code"].ToString();
                        newitem.Desc = dr["desc"].ToString();

                        ICDCodeItemsList.Add(newitem);

                    }
                }

                theds.Dispose();

                LstICDCodes.ItemsSource = ICDCodeItemsList;
                LstICDCodes.Items.Refresh();
                LstICDCodes.SelectedIndex = 0;

                return true;
            }

            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Lists the user-editable filters from dataconn in newid order, then selects either the
        /// first row or the one whose name equals filterid. The type column comes from
        /// filter_rule1: empty gives MDS, exactly MDS30 gives MDS30, and any other value, MDS30_1
        /// included, gives SWB. A null query result shows a message and returns false; any
        /// exception returns false without a message.
        /// </summary>
        public static bool LoadFiltersData(string dataconn, ref ListView LstvFilters, ref ObservableCollection<FilterListItem> FilterList, string filterid)
        {
            System.Data.DataSet stemp;
            System.Data.DataRow dr;
            string loc;
            string errmsg = string.Empty;
            string outype = string.Empty;
            FilterListItem newitem = new FilterListItem();

            try
            {
                FilterList = new System.Collections.ObjectModel.ObservableCollection<FilterListItem>();


                loc = "select * from FILTERS where SYSTEM_EXCLUDE & ''='' and do_not_let_user_change=0 order by newid";

                stemp = MDSTransactions.OpenRecordset(loc, dataconn, ref errmsg);
                if (stemp == null)
                {
                    Share.ShowMessageBox("Cannot read filter data: " + errmsg, "Load Filter Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }

                if (stemp.Tables["BASE"].Rows.Count > 0)
                {
                    for (int rec = 0; rec <= stemp.Tables["BASE"].Rows.Count - 1; rec++)
                    {
                        dr = stemp.Tables["BASE"].Rows[rec];
                        newitem = new FilterListItem();
                        newitem.ListRowNumber = rec + 1;
                        newitem.Filtername = dr["name"].ToString();
                        newitem.FilterDescription = dr["description"].ToString();
                        outype = dr["filter_rule1"].ToString() + string.Empty;
                        if (String.IsNullOrEmpty(dr["filter_rule1"].ToString()))
                        {
                            outype = "MDS";
                        }
                        else if (dr["filter_rule1"].ToString() == "MDS30")
                        {
                            outype = "MDS30";
                        }
                        else
                        {
                            outype = "SWB";
                        }

                        newitem.FilterType = outype;
                        // FilterID keeps newid as text, while the selection below matches filterid
                        // against the filter name.
                        newitem.FilterID = dr["newid"].ToString();

                        FilterList.Add(newitem);
                        newitem = null;

                    }
                }

                stemp.Dispose();

                LstvFilters.ItemsSource = FilterList;
                LstvFilters.Items.Refresh();

                if (string.IsNullOrEmpty(filterid))
                {
                    LstvFilters.SelectedIndex = 0;
                }
                else
                {
                    for (int rec = 0; rec <= LstvFilters.Items.Count - 1; rec++)
                    {
                        newitem = (FilterListItem)LstvFilters.Items[rec];
                        if (newitem.Filtername == filterid)
                        {
                            LstvFilters.SelectedIndex = rec;
                            break;
                        }
                    }
                }


                return true;
            }

            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Lists dictionary items for the filter editor from dictionary_name. Items are numbered by
        /// export_order for MDS, by itm_mstr_key for MDS30 and by export_order_new otherwise, and
        /// that number becomes each row's FieldExportOrder. When filter_fieldnames is given, its
        /// stored number list restricts the rows. A null query result shows a message and returns
        /// false; an exception returns false without a message.
        /// </summary>
        public static bool LoadFilterFieldData(string thetype, ref ListView LstvFieldList, ref ObservableCollection<FilterEditFieldsList> FilterEditFieldData, string filter_fieldnames, bool select_item, string locconn, string dictionary_name, string theopt)
        {
            System.Data.DataSet stemp;
            System.Data.DataRow dr;
            string loc;
            string errmsg = string.Empty;
            string optsel = string.Empty;
            string opttxt = string.Empty;

            FilterEditFieldsList newitem = new FilterEditFieldsList();

            try
            {
                // Sort by export order: D900-1, D900-2, D500-1
                FilterEditFieldData = new System.Collections.ObjectModel.ObservableCollection<FilterEditFieldsList>();

                // Filter
                if (thetype == "MDS")
                {
                    if (!string.IsNullOrEmpty(filter_fieldnames))
                    {

                        // The first eight characters are dropped, semicolons become commas and the
                        // trailing separator is removed, so abcdefgh12;15; becomes 12,15 for the
                        // IN list. theopt is placed just before IN, so its text decides how the
                        // list is applied. A value of eight characters or fewer makes Substring
                        // throw, and the method returns false.
                        opttxt = string.Empty + filter_fieldnames.Substring(8);
                        opttxt = opttxt.Replace(';', ',');
                        opttxt = opttxt.Substring(0, opttxt.Length - 1);
                        optsel = " WHERE export_order " + theopt + " in (" + opttxt + ") ";
                    }

                    // The WHERE clause is added only when a list was given; without it every item
                    // in the dictionary table is listed.
                    loc = "select location,export_order,form_desc from " + dictionary_name + optsel + " order by export_order ";


                }
                else if (thetype == "MDS30")
                {
                    if (!string.IsNullOrEmpty(filter_fieldnames))
                    {

                        // The MDS30 list is matched against itm_mstr_key, and the rows come back
                        // in itm_srt_id order under the same column names as the MDS query.
                        opttxt = string.Empty + filter_fieldnames.Substring(8);
                        opttxt = opttxt.Replace(';', ',');
                        opttxt = opttxt.Substring(0, opttxt.Length - 1);
                        optsel = " WHERE itm_mstr_key " + theopt + " in (" + opttxt + ") ";
                    }

                    loc = "select itm_id as location,itm_mstr_key as export_order,itm_shrt_label as form_desc from " + dictionary_name + optsel + " order by itm_srt_id ";


                }
                else
                {
                    if (!string.IsNullOrEmpty(filter_fieldnames))
                    {

                        // For other types the numbers are export_order_new values, returned under
                        // the export_order name so the rows are read the same way.
                        opttxt = string.Empty + filter_fieldnames.Substring(8);
                        opttxt = opttxt.Replace(';', ',');
                        opttxt = opttxt.Substring(0, opttxt.Length - 1);
                        optsel = " WHERE export_order_new " + theopt + " in (" + opttxt + ") ";
                    }

                    loc = "select location,export_order_new as export_order,form_desc from " + dictionary_name + optsel + " order by export_order_new ";

                }

                stemp = MDSTransactions.OpenRecordset(loc, locconn, ref errmsg);
                if (stemp == null)
                {
                    Share.ShowMessageBox("Cannot read dictionary item data: " + errmsg, "Load Filter Field Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }


                if (stemp.Tables["BASE"].Rows.Count > 0)
                {
                    for (int rec = 0; rec <= stemp.Tables["BASE"].Rows.Count - 1; rec++)
                    {
                        dr = stemp.Tables["BASE"].Rows[rec];
                        newitem = new FilterEditFieldsList();
                        newitem.ListRowNumber = rec + 1;
                        newitem.FieldLocation = dr["location"].ToString();
                        newitem.FieldDescription = dr["form_desc"].ToString();
                        newitem.FieldExportOrder = dr["export_order"].ToString();
                        FilterEditFieldData.Add(newitem);
                        newitem = null;
                    }
                }

                stemp.Dispose();

                LstvFieldList.ItemsSource = FilterEditFieldData;
                LstvFieldList.Items.Refresh();

                // A first-row selection is made only when asked for, and never replaces an
                // existing selection.
                if (select_item)
                {
                    if (LstvFieldList.Items.Count > 0 && LstvFieldList.SelectedIndex == -1)
                    {
                        LstvFieldList.SelectedIndex = 0;
                    }
                }

                return true;
            }

            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Lists the distinct screen names for the filter editor, optionally restricted by the
        /// stored list in filter_forms. MDS30 reads section labels in section sort order; other
        /// types read the screens column in name order. Rows with an empty name are left out. A
        /// null query result shows a message and returns false; an exception returns false without
        /// a message.
        /// </summary>
        public static bool LoadFilterScreenData(string thetype, ref ListView LstvScreenList, ref ObservableCollection<FilterEditScreensList> FilterEditFieldData, string filter_forms, string locconn, string dictionary_name, string theopt)
        {
            System.Data.DataSet stemp;
            System.Data.DataRow dr;
            string loc;
            string errmsg = string.Empty;
            string optsel = string.Empty;
            string opttxt = string.Empty;
            FilterEditScreensList newitem = new FilterEditScreensList();

            try
            {
                FilterEditFieldData = new System.Collections.ObjectModel.ObservableCollection<FilterEditScreensList>();

                if (thetype == "MDS30")
                {
                    if (!string.IsNullOrEmpty(filter_forms))
                    {

                        // The stored list becomes a quoted IN list. The first eight characters are
                        // dropped, quotes inside names are doubled, each ; becomes ',' and the
                        // final two characters are cut, so abcdefghP;Q; becomes 'P','Q'.
                        opttxt = "'" + filter_forms.Substring(8).Replace("'", "''");
                        opttxt = opttxt.Replace(";", "','");
                        opttxt = opttxt.Substring(0, opttxt.Length - 2);
                        optsel = " AND itm_sect_label " + theopt + " in (" + opttxt + ") ";
                    }

                    // The group by returns one row per label and sort id pair, so a label used
                    // under two sort ids appears twice.
                    loc = "select itm_sect_label as screens from " + dictionary_name + " WHERE itm_sect_label & '' <> '' " + optsel + " group by itm_sect_label,itm_sect_srt_id order by itm_sect_srt_id ";
                }
                else
                {
                    if (!string.IsNullOrEmpty(filter_forms))
                    {

                        opttxt = "'" + filter_forms.Substring(8).Replace("'", "''");
                        opttxt = opttxt.Replace(";", "','");
                        opttxt = opttxt.Substring(0, opttxt.Length - 2);
                        optsel = " AND screens " + theopt + " in  (" + opttxt + ") ";
                    }

                    // The screens + '' <> '' test keeps only rows whose screens value is not
                    // empty.
                    loc = "select distinct screens from " + dictionary_name + " WHERE screens + '' <> '' " + optsel + " order by screens ";
                }

                stemp = MDSTransactions.OpenRecordset(loc, locconn, ref errmsg);
                if (stemp == null)
                {
                    Share.ShowMessageBox("Cannot read dictionary item data: " + errmsg, "Load Filter Field Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }


                if (stemp.Tables["BASE"].Rows.Count > 0)
                {
                    for (int rec = 0; rec <= stemp.Tables["BASE"].Rows.Count - 1; rec++)
                    {
                        dr = stemp.Tables["BASE"].Rows[rec];
                        newitem = new FilterEditScreensList();
                        newitem.ListRowNumber = rec + 1;
                        newitem.ScreenDescription = dr["screens"].ToString();
                        FilterEditFieldData.Add(newitem);
                        newitem = null;
                    }
                }

                stemp.Dispose();

                LstvScreenList.ItemsSource = FilterEditFieldData;
                LstvScreenList.Items.Refresh();

                return true;
            }

            catch
            {
                return false;
            }
        }
    }
}
