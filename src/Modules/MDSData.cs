/*
 * Loads resident, assessment and user lists from an OLE DB database into WPF ListViews, and
 * updates an assessment's status after a review. LoadResidentData fills the resident list and
 * selects its first row. LoadAssessmentData reads the selected row from that resident ListView to
 * build its query, so a resident must be selected first or the patient filter is built from empty
 * strings. LoadUserData fills a user list and preselects a user. ReviewAssessmentPostActions uses
 * the rights, connection and user id held in MyPubGlobals to release the assessment and write its
 * new status into the selected list item.
 */
using MDSQCT.DataModel;
using MDSQCT.HelperClasses;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace MDSQCT.Modules
{
    public class MDSData
    {
        /// <summary>
        /// Supplies PubRights, QCDataConn and PubUserid, which ReviewAssessmentPostActions reads.
        /// </summary>
        public Globals MyPubGlobals = new Globals();
        public Users MyUser = new Users();
        public string AssessmentMDS30_Check = ";MDS30;MDS30_1;MDS30_2;MDS30_3;MDS30_4;MDS30_5;MDS30_6;MDS30_7;MDS30_8;MDS30_9;MDS30_10;MDS30_11;MDS30_12;";
        public string AssessmentSWB30_Check = ";SWB30;SWB30_1;SWB30_2;SWB30_3;SWB30_4;SWB30_5;SWB30_6;SWB30_7;SWB30_8;SWB30_9;SWB30_10;SWB30_11;SWB30_12;";

        /// <summary>
        /// Returns true whenever the query runs without an exception, including when it finds no
        /// rows. Returns false after showing a message box. Both ListViews are unbound first, so
        /// the assessment list stays empty until LoadAssessmentData runs again. ResidentsList is
        /// replaced by a new collection; AssessmentsList is left as it was.
        /// </summary>
        public bool LoadResidentData(string connectionString, string search_string, string search_by, ListView Lstv_assessments, ListView Lstv_residents, ref ObservableCollection<AssessmentListItem> AssessmentsList, ref ObservableCollection<ResidentListItem> ResidentsList)
        {
            bool boolRet = false;
            string residentSelect = "";
            int intRow = 0;
            Lstv_residents.ItemsSource = null;
            Lstv_assessments.ItemsSource = null;
            ResidentListItem residentitem = new ResidentListItem();
            ResidentsList = new ObservableCollection<ResidentListItem>();
            // "ALL" lists every patient, "LASTNAME" filters on a last-name prefix, and any other
            // search_by value filters on a medicare_num prefix.
            if ("ALL" == search_by)
            {
                // Grouping on all four selected columns merges patient rows that share the same
                // name, number and birth date into one list entry.
                residentSelect = "SELECT last_name, first_name, medicare_num, dob FROM patient GROUP BY last_name, first_name, medicare_num, dob ORDER BY last_name, first_name, medicare_num, dob";
            }
            else if ("LASTNAME" == search_by)
            {
                residentSelect = "SELECT last_name, first_name, medicare_num, dob FROM patient where last_name like ? GROUP BY last_name, first_name, medicare_num, dob ORDER BY last_name, first_name, medicare_num, dob";
            }
            else
            {
                residentSelect = "SELECT last_name, first_name, medicare_num, dob FROM patient where medicare_num like ? GROUP BY last_name, first_name, medicare_num, dob ORDER BY last_name, first_name, medicare_num, dob";
            }
            using (OleDbConnection myConnection = new OleDbConnection(connectionString))
            {
                try
                {
                    OleDbCommand myCommand = new(residentSelect, myConnection);
                    if ("ALL" != search_by)
                    {
                        // OLE DB binds "?" placeholders by position, so the parameter name is not
                        // used. The appended % makes a prefix match: "Sm" becomes "Sm%" and
                        // matches "Smith".
                        myCommand.Parameters.AddWithValue("@search", search_string + "%");
                    }
                    myConnection.Open();
                    OleDbDataReader myReader = myCommand.ExecuteReader();
                    if (myReader.HasRows)
                    {
                        // Row numbers shown in the list start at 1.
                        intRow = 1;
                        while (myReader.Read())
                        {
                            residentitem = new ResidentListItem();
                            residentitem.ListRowNumber = intRow++;
                            residentitem.Last_name = myReader[0].ToString();
                            residentitem.First_name = myReader[1].ToString();
                            residentitem.Medicare_num = myReader[2].ToString();
                            residentitem.Dob = myReader[3].ToString();
                            ResidentsList.Add(residentitem);
                        }
                        // ItemsSource is bound only when rows exist, so an empty result leaves the
                        // list unbound from the reset above.
                        Lstv_residents.ItemsSource = ResidentsList;
                        // LoadAssessmentData takes its resident from this selection, so the first
                        // row is selected when nothing else is.
                        if ((Lstv_residents.Items.Count > 0) && (Lstv_residents.SelectedItems.Count == 0))
                        {
                            Lstv_residents.SelectedIndex = 0;
                        }
                    }
                    myReader.Close();
                    boolRet = true;
                }
                catch (Exception myException)
                {
                    Share.ShowMessageBox("An error occurred, cannot read resident data: " + myException.Message, "Load Resident Data", MessageBoxButton.OK, MessageBoxImage.Hand);
                }
                return boolRet;
            }
        }

        /// <summary>
        /// Queries the assessments of the resident selected in LstvResidents. If no resident is
        /// selected, all four filter values stay empty. Rows whose asmt_string is blank are left
        /// out. When select_item is true, the row matching assessmentid is selected, or the first
        /// row if assessmentid is empty.
        /// </summary>
        public void LoadAssessmentData(string connectionString, ListView LstvAssessments, bool select_item, string assessmentid, ListView LstvResidents, ref ObservableCollection<AssessmentListItem> AssessmentsList, ref ObservableCollection<ResidentListItem> ResidentsList)
        {
            LstvAssessments.ItemsSource = null;
            int intRows;
            ResidentListItem residentitem = new ResidentListItem();
            AssessmentListItem assessAssessmentitem = new AssessmentListItem();
            DataSet da = new DataSet();
            DataRow dr;
            string lname = "";
            string fname = "";
            string dob = "";
            string medicarenum = "";
            int intRow = 0;
            string strReturnError = "";
            AssessmentsList = new ObservableCollection<AssessmentListItem>();
            if (LstvResidents.SelectedItems.Count > 0)
            {
                residentitem = (ResidentListItem)LstvResidents.SelectedItem;
                lname = residentitem.Last_name;
                fname = residentitem.First_name;
                medicarenum = residentitem.Medicare_num;
                dob = residentitem.Dob;
            }
            // The left join keeps assessments that have no export row; their status, date and user
            // id come back as DBNull, and ToString turns that into "". The subquery matches on all
            // four patient fields, so assessments from every patient id with that identity are
            // included.
            string SQL = "select a.*, e.status, e.adjudication_date, e.adjudication_userid from assessment a left join export e on a.fu_asmt_id=e.fu_asmt_id \r\n" +
                "                where a.asmt_string is not null and a.fu_patient_id IN (SELECT fu_patient_id FROM patient where last_name " +
                Share.NullSearch(lname) + " and first_name " + Share.NullSearch(fname) + " and medicare_num " + Share.NullSearch(medicarenum) + " and dob " + Share.NullSearch(dob) + ") " +
                "ORDER BY a.asmt_reference_date ";
            // A null DataSet means the query failed, and strReturnError holds the text shown.
            // Result rows are read from the table named "BASE".
            da = MDSTransactions.OpenRecordset(SQL, connectionString, ref strReturnError);
            if (da == null)
            {
                Share.ShowMessageBox("Cannot read assessment data: " + strReturnError, "Message", MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }
            if (da.Tables["BASE"].Rows.Count > 0)
            {
                // ListRowNumber is assigned before the blank asmt_string check, so a skipped row
                // still uses a number. For example, with row 2 blank the list shows numbers 1 and
                // 3.
                intRow++;
                for (intRows = 0; intRows <= da.Tables["BASE"].Rows.Count - 1; intRows++)
                {
                    dr = da.Tables["BASE"].Rows[intRows];
                    assessAssessmentitem = new AssessmentListItem();
                    assessAssessmentitem.ListRowNumber = intRow++;
                    if (dr["asmt_string"].ToString().Trim() != "")
                    {
                        assessAssessmentitem.AssessmentDataRow = dr["asmt_string"].ToString().Trim();
                        // The assessment type is derived first, because the record type, version
                        // and title lookups all take it as input.
                        assessAssessmentitem.Assessment = ReviewAssessments.GetAssessmentType(assessAssessmentitem.AssessmentDataRow).Trim();
                        assessAssessmentitem.AssessmentRecType = ReviewAssessments.GetRectype(assessAssessmentitem.AssessmentDataRow, assessAssessmentitem.Assessment).Trim();
                        assessAssessmentitem.Version = ReviewAssessments.GetAssessmentVersion(assessAssessmentitem.AssessmentDataRow, assessAssessmentitem.Assessment).Trim();
                        assessAssessmentitem.Type = ReviewAssessments.GetAssessmentTypeTitle(assessAssessmentitem.Assessment, assessAssessmentitem.AssessmentRecType, dr["asmt_primary_reason"].ToString(), dr["asmt_secondary_reason"].ToString());
                        assessAssessmentitem.Date = dr["asmt_reference_date"].ToString();
                        assessAssessmentitem.AssessmentId = dr["fu_asmt_id"].ToString();
                        assessAssessmentitem.Status = ReviewAssessments.GetReviewStatus(dr["adjudication_userid"].ToString(), dr["adjudication_date"].ToString(), dr["status"].ToString());
                        AssessmentsList.Add(assessAssessmentitem);
                    }
                }
                LstvAssessments.ItemsSource = AssessmentsList;
            }
            if (select_item == true)
            {
                // If no row carries assessmentid, the selection is left unchanged.
                if (assessmentid != "")
                {
                    for (intRows = 0; intRows <= LstvAssessments.Items.Count - 1; intRows++)
                    {
                        assessAssessmentitem = (AssessmentListItem)LstvAssessments.Items[intRows];
                        if (assessAssessmentitem.AssessmentId == assessmentid)
                        {
                            LstvAssessments.SelectedIndex = intRows;
                            break;
                        }
                    }
                }
                else
                {
                    if ((LstvAssessments.Items.Count > 0) && (LstvAssessments.SelectedItems.Count == 0))
                    {
                        LstvAssessments.SelectedIndex = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Lists every user ordered by userid. It then preselects the row whose UserId equals
        /// userid, or the first row when userid is empty.
        /// </summary>
        public void LoadUserData(string connectionString, ListView LstvUsers, string userid, string maxlengthtext)
        {
            string strReturnError = "";
            UserListItem useritem = new UserListItem();
            List<UserListItem> useritemL = new List<UserListItem>();
            DataSet da = new DataSet();
            DataRow dr;
            int intRow = 0;
            string SQL = "select * from USERS order by userid ";
            da = MDSTransactions.OpenRecordset(SQL, connectionString, ref strReturnError);
            if (da == null)
            {
                Share.ShowMessageBox("Cannot read User data: " + strReturnError, "Message", MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }
            if (da.Tables["BASE"].Rows.Count > 0)
            {
                intRow++;
                for (int intRows = 0; intRows <= da.Tables["BASE"].Rows.Count - 1; intRows++)
                {
                    dr = da.Tables["BASE"].Rows[intRows];
                    useritem = new UserListItem();
                    useritem.ListRowNumber = intRow++;
                    useritem.UserId = dr["userid"].ToString().Trim();
                    useritem.Last_name = dr["lastname"].ToString().Trim();
                    useritem.First_name = dr["firstname"].ToString().Trim();
                    useritemL.Add(useritem);
                }
                LstvUsers.ItemsSource = useritemL;
            }
            // Preselection happens only when more than one user is listed and nothing is selected
            // yet. A single-user list gets no selection from this code.
            if ((LstvUsers.Items.Count > 1) && (LstvUsers.SelectedItems.Count == 0))
            {
                if (userid == "")
                {
                    LstvUsers.SelectedIndex = 0;
                }
                else
                {
                    for (int intRows = 0; intRows <= LstvUsers.Items.Count - 1; intRows++)
                    {
                        UserListItem user = (UserListItem)LstvUsers.Items[intRows];
                        if (user.UserId == userid)
                        {
                            LstvUsers.SelectedIndex = intRows;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Releases the assessment through FreezeClearUser unless the rights code is "V". When
        /// review_done is true, it builds a status from the current user and today's date in
        /// MM/dd/yyyy form, stores it on the selected list item and redraws the list.
        /// </summary>
        public void ReviewAssessmentPostActions(bool review_done, string review_status, string review_assessment_id, System.Windows.Window myReviewAssessWindow, ObservableCollection<AssessmentListItem> myAssessmentList, ListView myLstv_assessments)
        {
            bool doRecordUpdate;
            string curReviewStatus = "";
            String reviewdate = "";
            AssessmentListItem selecteditem = new AssessmentListItem();
            doRecordUpdate = review_done;
            curReviewStatus = review_status;
            if (MyPubGlobals.PubRights != "V")
            {
                MDSSaveData.FreezeClearUser(MyPubGlobals.QCDataConn, "", review_assessment_id);
            }
            if (doRecordUpdate)
            {
                // Requires a selected item; the new status is written onto that item.
                selecteditem = (AssessmentListItem)myLstv_assessments.SelectedItem;
                reviewdate = string.Format("{0:MM/dd/yyyy}", System.DateTime.Now);
                curReviewStatus = MDSReview.GetReviewStatus(MyPubGlobals.PubUserid, reviewdate, curReviewStatus);
                selecteditem.Status = curReviewStatus;
                // Puts the updated item back into the collection at the ListView's SelectedIndex.
                // Items.Refresh then re-reads the bound items so the changed Status appears.
                for (int intRow = 0; intRow <= myAssessmentList.Count - 1; intRow++)
                {
                    if (intRow == myLstv_assessments.SelectedIndex)
                    {
                        myAssessmentList[intRow] = selecteditem;
                        break;
                    }
                }
                myLstv_assessments.ItemsSource = myAssessmentList;
                myLstv_assessments.Items.Refresh();
            }
        }
    }
}
