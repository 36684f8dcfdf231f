/*
 * Lets a user find residents by last name, Medicare (HIC) number or all at once, pick one resident
 * and one or more of their assessments, and write those assessments to an exchange XML file. Each
 * search clears the other search box and calls MDSData.LoadResidentData with a mode string and the
 * connection from the shared Globals instance. It then reports how many items the resident list
 * view holds. Selecting a resident reloads the assessment list view through LoadAssessmentData.
 * Sending passes the selected assessment IDs and the send-to box's current path to
 * ExchangeData.WriteExchangeFile, then refills that box with a fresh time-stamped file name for
 * the next send.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using MDSQCT.DataModel;
using MDSQCT.HelperClasses;
using MDSQCT.Modules;

// The Exchange Send Module is used to writing MDS data from a repository to an external source.

namespace MDSQCT.Views
{
    public partial class ExchangeSend : Window
    {
        /// <summary>
        /// Supplies the data connection, the exchange folder and the user ID that every search and
        /// send in this window reads.
        /// </summary>
        public Globals myExchangeSendGlobals = new Globals();
        public string pubdblocation;
        public string pubuserid;
        public string pubuserrights;
        public Users MyUser = new Users();
        /// <summary>
        /// Passed by ref to the MDSData loaders together with AssessmentList, so the loader can
        /// replace either collection behind the list views.
        /// </summary>
        public ObservableCollection<ResidentListItem> ResidentList;
        public ObservableCollection<AssessmentListItem> AssessmentList;
        public MDSData MyMDSData = new MDSData();

        public ExchangeSend()
        {
            InitializeComponent();
        }        

        /// <summary>
        /// Only shows an error message box and returns; no export happens here.
        /// </summary>
        private void Mnu_exportto_Click(object sender, RoutedEventArgs e)
        {
            // Export To Function.
            Share.ShowMessageBox("Error loading Exchange (Get From) Window", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            
            return;
        }        

        private void Btn_searchResident_Click(object sender, RoutedEventArgs e)
        {
            // Search for residents by last name search string.

            tbx_hic.Text = "";
            // A name made only of spaces counts as empty, so no search runs and focus returns to
            // the name box.
            if (tbx_lname.Text.Trim() == "")
            {
                Share.ShowMessageBox("Enter a last name pattern to search for.", "Message", MessageBoxButton.OK, MessageBoxImage.Information);
                this.tbx_lname.Focus();
                return;
            }

            // The "LASTNAME" mode string selects the last-name search; which message follows
            // depends on how many items the resident list view holds after this call.
            MyMDSData.LoadResidentData(myExchangeSendGlobals.QCDataConn, tbx_lname.Text.Trim(), "LASTNAME", this.Lstv_assessments, this.Lstv_residents, ref AssessmentList, ref ResidentList);
            if (Lstv_residents.Items.Count == 0)
            {
                Share.ShowMessageBox("No residents found matching last name search string.", "Message", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                Share.ShowMessageBox("Number of residents found and loaded = " + Lstv_residents.Items.Count.ToString() + ".", "Message", MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

        private void Btn_findAll_Click(object sender, RoutedEventArgs e)
        {
            // Find all residents and display.

            this.tbx_lname.Text = "";
            this.tbx_hic.Text = "";
            // The empty pattern with mode "ALL" loads every resident, which is why both search
            // boxes are cleared first.
            MyMDSData.LoadResidentData(myExchangeSendGlobals.QCDataConn, "", "ALL", Lstv_assessments, Lstv_residents, ref AssessmentList, ref ResidentList);

            // No residents at all means nothing has been imported yet, so the message points the
            // user to the Import button.
            if (Lstv_residents.Items.Count == 0)
            {
                Share.ShowMessageBox("No residents or assessments have been loaded.  You must select the Import button to import downloaded assessment data.", "Message", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            else
            {
                Share.ShowMessageBox("Number of residents found and loaded = " + Lstv_residents.Items.Count.ToString() + ".", "Message", MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

        public bool LoadMain()
        {
            if (MyUser.Rights == "A")
            {
            }
            return false;
        }

        private void Lstv_residents_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Runs on every selection change, so the assessment list always follows the currently
            // selected resident.
            MyMDSData.LoadAssessmentData(myExchangeSendGlobals.QCDataConn, this.Lstv_assessments, select_item: true, "", this.Lstv_residents, ref this.AssessmentList, ref this.ResidentList);
        }

        private void Btn_searchHIC_Click(object sender, RoutedEventArgs e)
        {
            // Search for residents by health insurance claim (HIC) number search string.

            tbx_lname.Text = "";
            // Unlike the last-name search this test is not trimmed, so only a truly empty box is
            // refused.
            if (tbx_hic.Text == "")
            {
                Share.ShowMessageBox("Enter a Medicare Number pattern to search for.", "Message", MessageBoxButton.OK, MessageBoxImage.Information);
                tbx_hic.Focus();
            }
            else
            {
                MyMDSData.LoadResidentData(myExchangeSendGlobals.QCDataConn, tbx_hic.Text.Trim(), "HIC", Lstv_assessments, Lstv_residents, ref AssessmentList, ref ResidentList);
                if (Lstv_residents.Items.Count == 0)
                {
                    Share.ShowMessageBox("No residents found matching HIC search string.", "Message", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    Share.ShowMessageBox("Number of residents found and loaded = " + Lstv_residents.Items.Count.ToString() + ".", "Message", MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
            // The exchange folder is checked after every HIC search, including a refused one, and
            // only a warning is shown.
            if (!Directory.Exists(myExchangeSendGlobals.PubExchangePath.Trim()))
            {
                Share.ShowMessageBox("Exchange Path " + myExchangeSendGlobals.PubExchangePath.Trim() + " does not exist.  Go to the MDS QCT Management Window, Options menu and change the Exchange path location.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void Lstv_assessments_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void tbx_lname_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the window when it was opened as a dialog, and the
            // caller sees false.
            DialogResult = false;
        }

        private void Btn_ExchangeSendTo_Click(object sender, RoutedEventArgs e)
        {
            ArrayList arAssessmentIDList = new ArrayList();

            // Exchange Send To

            if (Lstv_residents.SelectedItems.Count == 0)
            {
                Share.ShowMessageBox("A Resident must be selected.", "Exchange (Send)", MessageBoxButton.OK, MessageBoxImage.Error);
                Lstv_residents.Focus();
                return;
            }
            // Both a resident and at least one assessment must be selected; each failed check
            // returns before any file work and moves focus to the list that needs a choice.
            if (Lstv_assessments.SelectedItems.Count == 0)
            {
                Share.ShowMessageBox("An Assessment must be selected.", "Exchange (Send)", MessageBoxButton.OK, MessageBoxImage.Error);
                Lstv_assessments.Focus();
                return;
            }

            // Collects the AssessmentId of every selected item; each selected item is cast to
            // AssessmentListItem.
            for (int j = 0; j <= Lstv_assessments.SelectedItems.Count - 1; j++)
            {
                AssessmentListItem assessment = (AssessmentListItem)(Lstv_assessments.SelectedItems[j]);
                arAssessmentIDList.Add(assessment.AssessmentId);
            }
            this.Cursor = Cursors.Wait;
            // The file is written to whatever path the send-to box holds now, before the box is
            // overwritten below.
            ExchangeData.WriteExchangeFile(myExchangeSendGlobals.QCDataConn, txbExchangeSendTo.Text, false, arAssessmentIDList, myExchangeSendGlobals.PubUserid);
            // Builds the next target as exchange path + "EX_MDS" + a 14-digit yyyyMMddHHmmss
            // timestamp + the user ID made file-name safe + ".XML". The name is appended directly,
            // so PubExchangePath must already end with a directory separator.
            this.txbExchangeSendTo.Text = myExchangeSendGlobals.PubExchangePath + "EX_MDS" + String.Format("{0:yyyyMMddHHmmss}", DateTime.Now) +
                MDSQCT.HelperClasses.Share.ValidFileName(myExchangeSendGlobals.PubUserid) + ".XML";
            // Setting the cursor back to null restores the default cursor after the write.
            this.Cursor = null;
        }
    }
}
