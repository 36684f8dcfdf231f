/*
 * Runs the main management window. It lists residents and their assessments from the QC data
 * connection, and it opens the import, export, review, report, backup and admin dialogs from menu
 * items, buttons and Alt shortcuts. Searches by last name, by HIC pattern or for all rows go
 * through MyMDSData.LoadResidentData, which refills both list views and the two collection fields
 * passed by ref; selecting a resident reloads the assessment list. Actions that change shared data
 * first call Share.CheckOtherUsers or Share.CheckAssessmentUse and return when that fails.
 * MDSSaveData.FreezeClearUser or FreezeClearAssessment then sets or clears the hold. LoadMain
 * disables controls by rights, and the shortcut handlers respect those disabled states.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MDSQCT.DataModel;
using MDSQCT.HelperClasses;
using MDSQCT.Modules;
using MessageBox = System.Windows.MessageBox;

namespace MDSQCT.Views
{
    /// <summary>
    /// Interaction logic for MainManagement.xaml
    /// </summary>
    public partial class MainManagement
    {
        /// <summary>
        /// Registers the window's Alt-key shortcuts once, from the constructor after
        /// InitializeComponent. The menu items that the handlers test for IsEnabled therefore
        /// already exist when a shortcut can first fire.
        /// </summary>
        private void BindShortcuts()
        {

            BindShortcut(Key.I, ModifierKeys.Alt, Import_Executed);
            BindShortcut(Key.G, ModifierKeys.Alt, ExportFrom_Executed);
            BindShortcut(Key.S, ModifierKeys.Alt, ExportTo_Executed);
            BindShortcut(Key.X, ModifierKeys.Alt, Exit_Executed);
            BindShortcut(Key.U, ModifierKeys.Alt, AdminUsers_Executed);
            BindShortcut(Key.L, ModifierKeys.Alt, AdminFilters_Executed);
            BindShortcut(Key.O, ModifierKeys.Alt, AdminOptions_Executed);
            BindShortcut(Key.P, ModifierKeys.Alt, AdminBackup_Executed);
            BindShortcut(Key.M, ModifierKeys.Alt, HelpUserManual_Executed);
            BindShortcut(Key.B, ModifierKeys.Alt, HelpAbout_Executed);

        }
        /// <summary>
        /// Each shortcut gets its own RoutedCommand carrying one KeyGesture, and a binding on this
        /// window's CommandBindings routes it to the handler. No CanExecute handler is given, so
        /// every shortcut counts as runnable and the Executed handlers test the menu items
        /// themselves. Binding the same key twice would add a second gesture and a second binding.
        /// </summary>
        private void BindShortcut(Key key, ModifierKeys modifiers, ExecutedRoutedEventHandler executed)
        {
            RoutedCommand shortcut = new RoutedCommand();
            shortcut.InputGestures.Add(new KeyGesture(key, modifiers));
            CommandBindings.Add(new CommandBinding(shortcut, executed));
        }

        /// <summary>
        /// Holds connections, paths, rights and version text. The dialogs opened here receive it
        /// through their globals property. The user-maintenance dialog's value and the review
        /// defaults call, which takes it by ref, can both put a different value back into this
        /// field.
        /// </summary>
        public Globals MyPubGlobals = new Globals();
        /// <summary>
        /// Supplies Rights to LoadMain and UserId to the About box. This file reads it but never
        /// sets its values.
        /// </summary>
        public Users MyUser = new Users();
        public MDSData MyMDSData = new MDSData();

        public string pubdblocation;
        public string pubuserid;
        public string pubuserrights;

        /// <summary>
        /// Both collections are passed by ref to every MyMDSData load call, so any load may replace
        /// them; read them only after a load. The review window is handed AssessmentList as it
        /// stands when that window opens.
        /// </summary>
        public ObservableCollection<ResidentListItem> ResidentList;
        public ObservableCollection<AssessmentListItem> AssessmentList;

        /// <summary>
        /// Rebuilt on each review click. It carries the selected assessment's identifiers into
        /// GetAssessmentDefaultItems, and the screen, filter, record-type and string values that
        /// come back are copied into the review window.
        /// </summary>
        public ReviewHelper myReviewOption = new ReviewHelper();
        /// <summary>
        /// Holds the last review window opened. It is shown modally, so the main window cannot
        /// start a second review while one is open.
        /// </summary>
        public ReviewAssessment myAssessment;
        public MainManagement()
        {
            InitializeComponent();

            BindShortcuts();
        }
        private void Import_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (Mnu_import.IsEnabled) Mnu_import_Click(sender, e);
        }
        /// <summary>
        /// The menu entry and the toolbar button share one path: the button handler runs the user
        /// check, shows the import dialog and reloads the lists.
        /// </summary>
        private void Mnu_import_Click(object sender, RoutedEventArgs e)
        {
            Btn_importAssessment_Click(sender, e);
        }

        /// <summary>
        /// Both the parent export menu and its export-from child must be enabled. For "V" rights
        /// LoadMain disables only Mnu_exportdata, so the parent test is what blocks the shortcut in
        /// that case.
        /// </summary>
        private void ExportFrom_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (Mnu_exportdata.IsEnabled && Mnu_exportfrom.IsEnabled) Mnu_exportfrom_Click(sender, e);
        }
        /// <summary>
        /// Opens the exchange-import dialog, then reloads the resident list based on what the
        /// dialog reports. It searches a HIC pattern unless the dialog returned "!". Failing that,
        /// it searches a last name unless that is empty. Otherwise it searches the last-name box as
        /// the user left it.
        /// </summary>
        private void Mnu_exportfrom_Click(object sender, RoutedEventArgs e)
        {
            // Load of a copy of the database:
            if (!Share.CheckOtherUsers(MyPubGlobals.QCDataConn, MyPubGlobals.PubUserid, "W")) return; //  other users are in system.

            // This will check to see if this is the only one using the  program.  This is to prevent changes from being made in two locations.
            // Sets to loading File Manager to choose a assessment from an exported file.
            ExchangeFrom myExchangeFrom = new ExchangeFrom
            {
                myExchangeFromGlobals = MyPubGlobals
            };
            myExchangeFrom.ShowDialog();
            // The value "!" in pubfirstImportHIC marks that no HIC came back; an empty string
            // plays the same role for the last name. For example, "!" with a non-empty name takes
            // the second branch, and "!" with "" takes the third.
            string returnImportHic = myExchangeFrom.pubfirstImportHIC;
            string returnImportLastname = myExchangeFrom.pubfirstImportLastname;

            // Options are:
            // HIC# was returned, so search in the HIC# field.
            if (returnImportHic != "!")
            {
                // The other search box is cleared, so the two fields never show a criterion that
                // was not used for the current list.
                tbx_lname.Text = "";
                tbx_hic.Text = returnImportHic;
                MyMDSData.LoadResidentData(MyPubGlobals.QCDataConn, tbx_hic.Text.Trim(), "HIC", Lstv_assessments,
                    Lstv_residents, ref AssessmentList, ref ResidentList);
            }
            else if (returnImportLastname != "") //  resident lastname returns, use that lastname to search field.
            {
                tbx_lname.Text = returnImportLastname;
                tbx_hic.Text = "";
                MyMDSData.LoadResidentData(MyPubGlobals.QCDataConn, tbx_lname.Text.Trim(), "LASTNAME",
                    Lstv_assessments, Lstv_residents, ref AssessmentList, ref ResidentList);
            }
            else //  no search, just load whats there.
            {
                // No value came back, so the last-name box keeps whatever the user typed and its
                // trimmed text is searched again, whether empty or not.
                MyMDSData.LoadResidentData(MyPubGlobals.QCDataConn, tbx_lname.Text.Trim(), "LASTNAME", Lstv_assessments,
                    Lstv_residents, ref AssessmentList, ref ResidentList);
            }
        }

        /// <summary>
        /// Uses the same double test as export-from: the parent export menu disabled for "V" rights
        /// blocks Alt+S as well.
        /// </summary>
        private void ExportTo_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (Mnu_exportdata.IsEnabled && Mnu_exportto.IsEnabled) Mnu_exportto_Click(sender, e);
        }
        /// <summary>
        /// Refuses to export when the exchange path is blank. When the folder is missing it sends
        /// the user to Options instead. Otherwise it opens the send dialog with a generated target
        /// name that cannot be edited. The dialog object is created before the checks, even on the
        /// paths where it is never shown.
        /// </summary>
        private void Mnu_exportto_Click(object sender, RoutedEventArgs e)
        {
            ExchangeSend myExchangeSend = new ExchangeSend();
            //  check to see if exchange directory has been set, else show an error and do not export.
            if (MyPubGlobals.PubExchangePath == "")
            {
                Share.ShowMessageBox(
                    "The Exchange path is not set.  path must be set.  Go to the MDS QCT Management Window, Options menu and change the Exchange path location.",
                    "Export Data", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else if (!Directory.Exists(MyPubGlobals.PubExchangePath.Trim()))
            {
                Share.ShowMessageBox(
                    "Export path " + MyPubGlobals.PubExchangePath.Trim() +
                    " does not exist.  The Options menu will now be loaded to change the backup path.", "Error",
                    MessageBoxButton.OK, MessageBoxImage.Error);
                // Options opens modally. After it closes the method ends without retrying the
                // export, so the user must start the export again.
                Mnu_adminoptions_Click(sender, e);
            }
            else
            {

                myExchangeSend.myExchangeSendGlobals = MyPubGlobals;
                // QualifyPath supplies the folder prefix. For a user id that ValidFileName leaves
                // unchanged, such as ADMIN1, the name reads EX_MDS, then the 14-digit timestamp
                // down to the second, then ADMIN1.XML. Two exports by the same user within one
                // second would produce the same name.
                myExchangeSend.txbExchangeSendTo.Text = Share.QualifyPath(MyPubGlobals.PubExchangePath) + "EX_MDS" +
                                                        $"{DateTime.Now:yyyyMMddHHmmss}" +
                                                        Share.ValidFileName(MyPubGlobals.PubUserid) + ".XML";
                // The box is disabled, so the send dialog always uses the generated name shown in
                // it.
                myExchangeSend.txbExchangeSendTo.IsEnabled = false;
                myExchangeSend.ShowDialog();

            }
        }
        /// <summary>
        /// Exit and Options shortcuts run without an IsEnabled test; LoadMain never disables those
        /// menu items.
        /// </summary>
        private void Exit_Executed(object sender, ExecutedRoutedEventArgs e) => Mnu_exit_Click(sender, e);
        private void Mnu_exit_Click(object sender, RoutedEventArgs e)
        {
            // Shutdown ends the whole application, not just this window, so any other open windows
            // close with it.
            Application.Current.Shutdown();
        }


        /// <summary>
        /// Alt+U does nothing for any rights other than "A", because LoadMain disables
        /// Mnu_adminusers in every such case.
        /// </summary>
        private void AdminUsers_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (Mnu_adminusers.IsEnabled) Mnu_adminusers_Click(sender, e);
        }
        /// <summary>
        /// Runs the "P" user check and opens user maintenance with the current globals. It copies
        /// the dialog's globals back into MyPubGlobals, and only then calls FreezeClearUser with
        /// "F", after the dialog has closed. InitializeStartup runs after the globals are assigned
        /// and before ShowDialog.
        /// </summary>
        private void Mnu_adminusers_Click(object sender, RoutedEventArgs e)
        {
            if (!Share.CheckOtherUsers(MyPubGlobals.QCDataConn, MyPubGlobals.PubUserid, "P")) return; //  make sure no other users are in system.
            // This will check to see if this is the only one using the  program.  This is to prevent changes from being made in two locations.
            UserListMaintenence myUserMaintenance = new UserListMaintenence
            {
                myUserGlobals = MyPubGlobals
            };
            myUserMaintenance.InitializeStartup();
            myUserMaintenance.ShowDialog();
            // Reading the globals back lets changes made in the dialog reach this window and every
            // dialog opened later.
            MyPubGlobals = myUserMaintenance.myUserGlobals;

            myUserMaintenance = null;
            //  release lock in current user file after this dialog closes
            MDSSaveData.FreezeClearUser(MyPubGlobals.QCDataConn, "F", MyPubGlobals.PubUserid);
        }

        private void AdminFilters_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (Mnu_adminfilters.IsEnabled) Mnu_adminfilters_Click(sender, e);
        }
        /// <summary>
        /// Runs the "W" user check, then opens filter maintenance. The shared globals are assigned
        /// before InitializeStartup and before the dialog is shown.
        /// </summary>
        private void Mnu_adminfilters_Click(object sender, RoutedEventArgs e)
        {
            if (!Share.CheckOtherUsers(MyPubGlobals.QCDataConn, MyPubGlobals.PubUserid, "W")) return; //  other users are in system.
            // This will check to see if this is the only one using the  program.  This is to prevent changes from being made in two locations.
            FilterMaintenance myFilterMaintenance = new FilterMaintenance();
            myFilterMaintenance.myFilterGlobals = MyPubGlobals;
            myFilterMaintenance.InitializeStartup();
            myFilterMaintenance.ShowDialog();
            myFilterMaintenance = null;
        }

        private void AdminOptions_Executed(object sender, ExecutedRoutedEventArgs e) => Mnu_adminoptions_Click(sender, e);
        /// <summary>
        /// Opens Preferences with the shared globals. The export and backup handlers also call this
        /// when their folder is missing, and neither re-checks the folder after Preferences closes.
        /// </summary>
        private void Mnu_adminoptions_Click(object sender, RoutedEventArgs e)
        {
            Preferences myUserPrefs = new Preferences();
            myUserPrefs.PrefGlobals = MyPubGlobals;
            myUserPrefs.InitializeStartup();
            myUserPrefs.ShowDialog();
        }

        /// <summary>
        /// Alt+P is blocked for any rights other than "A", as LoadMain disables backup for them.
        /// </summary>
        private void AdminBackup_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (Mnu_adminbackup.IsEnabled) Mnu_adminbackup_Click(sender, e);
        }
        /// <summary>
        /// Works in a fixed order: verify the backup folder, run the "P" user check, ask for
        /// confirmation, copy the data file into a temporary subfolder, zip that folder, delete it
        /// and release the hold. After the user check succeeds, the No answer, normal completion
        /// and the catch each call FreezeClearUser with "F".
        /// </summary>
        private void Mnu_adminbackup_Click(object sender, RoutedEventArgs e)
        {
            string BackupFile = "";
            try
            {
                // Checks to make sure backup directory is set and exists on system, if not load options preference to change it.
                if (!Directory.Exists(MyPubGlobals.PubBackupPath.Trim()))
                {
                    Share.ShowMessageBox(
                        "Backup path " + MyPubGlobals.PubBackupPath.Trim() +
                        " does not exist.  The Options menu will now be loaded to change the backup path.", "Error",
                        MessageBoxButton.OK, MessageBoxImage.Error);
                    Mnu_adminoptions_Click(sender, e);
                    return;
                }

                if (!Share.CheckOtherUsers(MyPubGlobals.QCDataConn, MyPubGlobals.PubUserid, "P")) return;
                //  other users are in system, return as this is a protected function, must be able to own system.
                //  backup  file name to reflect date and time as well as the user id doing the backup.
                string backupFileName = "MDSQC_BACKUP_" + $"{DateTime.Now:yyyyMMddHHmmss}" +
                                Share.ValidFileName(MyPubGlobals.PubUserid) + ".ZIP";
                // BackupFile joins PubBackupPath and the generated name exactly as they are, with
                // no separator inserted between them. The generated name follows the export
                // pattern: MDSQC_BACKUP_, the 14-digit timestamp, the user id after ValidFileName,
                // then .ZIP.
                BackupFile = MyPubGlobals.PubBackupPath + backupFileName;

                if (!Share.ShowYesNoMessageBox("Backup data to " + BackupFile + "?" + Environment.NewLine +
                                               Environment.NewLine +
                                               "Note:  A new backup file is created each time this function is executed.  The software does not delete old backups.  You should use tools provided by the operating system if you want to delete old backups.",
                        "Backup"))
                {
                    // Gives up the exclusive use that CheckOtherUsers took above.
                    MDSSaveData.FreezeClearUser(MyPubGlobals.QCDataConn, "F", MyPubGlobals.PubUserid);
                    return;
                }

                // The wait cursor stays up through the copy and the zip. Both the success path and
                // the catch set Cursor back to null, which returns the window to its default
                // cursor.
                Cursor = System.Windows.Input.Cursors.Wait;
                // create a copy of the user and data database files and put them into a ZIP file.
                Directory.CreateDirectory(MyPubGlobals.PubBackupPath + "\\tempzipxxx");
                File.Copy(MyPubGlobals.PubAppPath.Trim() + "\\" + MyPubGlobals.PubDBQCFileName,
                    MyPubGlobals.PubBackupPath + "\\tempzipxxx\\" + MyPubGlobals.PubDBQCFileName, true);
                // The whole temporary folder is zipped, so anything else already sitting in it is
                // added to the archive too.
                FilesToZip.ZipDirectory(MyPubGlobals.PubBackupPath + "tempzipxxx\\" , BackupFile);
                // The recursive delete removes the copied database file along with the folder,
                // leaving only the ZIP in the backup path.
                Directory.Delete(MyPubGlobals.PubBackupPath + "\\tempzipxxx", true);
                Cursor = null;
                // remove locks on the user database
                MDSSaveData.FreezeClearUser(MyPubGlobals.QCDataConn, "F", MyPubGlobals.PubUserid);
                // The success message is shown only after the hold has been released.
                Share.ShowMessageBox("Backup of file " + BackupFile + " complete." + Environment.NewLine +
                                     Environment.NewLine +
                                     "Note:  A new backup file is created each time this function is executed.  The software does not delete old backups.  You should use tools provided by the operating system if you want to delete old backups.",
                    "Complete", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception ee)
            {
                // Any exception from the copy, the zip, the delete or the message boxes lands
                // here. The cursor is restored, the error text is appended to "Backup failed." and
                // the hold is released.
                Cursor = null;
                Share.ShowMessageBox("Backup failed." + ee.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                MDSSaveData.FreezeClearUser(MyPubGlobals.QCDataConn, "F", MyPubGlobals.PubUserid);
            }
        }

        /// <summary>
        /// No IsEnabled test is needed: LoadMain leaves the help items enabled for all rights.
        /// </summary>
        private void HelpUserManual_Executed(object sender, ExecutedRoutedEventArgs e) => Mnu_helpusermanual_Click(sender, e);
        /// <summary>
        /// Opens the PDF manual from the program's folder with the shell's default viewer.
        /// A missing file or missing viewer is reported through the catch.
        /// </summary>
        private void Mnu_helpusermanual_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Show help manual
                string manualPath = Share.QualifyPath(AppDomain.CurrentDomain.BaseDirectory) + "\\MDSQCT Reference Manual.pdf";
                Process myprocess = new Process();
                myprocess.StartInfo.FileName = manualPath;
                // With shell execute, the PDF opens in whatever application the system associates
                // with that file type, instead of being started as a program.
                myprocess.StartInfo.UseShellExecute = true;
                myprocess.Start();
                // Close and Dispose release only this Process object. The viewer that was opened
                // keeps running after them.
                myprocess.Close();
                myprocess.Dispose();
            }
            catch (Exception er)
            {
                Share.ShowMessageBox("Help Error:" + er.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        private void HelpAbout_Executed(object sender, ExecutedRoutedEventArgs e) => Mnu_helpabout_Click(sender, e);
        /// <summary>
        /// Shows a modal About box. The user id comes from MyUser, while the version date and
        /// version id come from MyPubGlobals.
        /// </summary>
        private void Mnu_helpabout_Click(object sender, RoutedEventArgs e)
        {
            // Show About dialog box with program and user variables
            About myAbout = new About();
            myAbout.txbCurrentUserId.Text = MyUser.UserId;
            myAbout.txbVersionDate.Text = MyPubGlobals.PubVersiondate;
            myAbout.txbVersionId.Text = MyPubGlobals.PubVersion;
            myAbout.ShowDialog();
            myAbout.Close();
            myAbout = null;
        }

        /// <summary>
        /// Clears the HIC box, refuses a last name that is blank after trimming, searches in
        /// "LASTNAME" mode and then reports how many rows the resident list view holds.
        /// </summary>
        private void Btn_searchResident_Click(object sender, RoutedEventArgs e)
        {
            tbx_hic.Text = string.Empty;
            // Searches the resident table for lastnames and loads the resident list-box
            if (tbx_lname.Text.Trim() == "")
            {
                Share.ShowMessageBox("Enter a last name pattern to search for.", "Message", MessageBoxButton.OK, MessageBoxImage.Information);
                tbx_lname.Focus();
                return;
            }

            MyMDSData.LoadResidentData(MyPubGlobals.QCDataConn, tbx_lname.Text.Trim(), "LASTNAME", Lstv_assessments, Lstv_residents, ref AssessmentList, ref ResidentList);

            // The count is read from the list view after the load, so it reflects what the view
            // shows. For example, 3 matches produce "Number of residents found and loaded = 3.",
            // and 0 matches produce the no-residents message.
            if (Lstv_residents.Items.Count == 0)
                Share.ShowMessageBox("No residents found matching last name search string.", "Message", MessageBoxButton.OK, MessageBoxImage.Information);
            else
                Share.ShowMessageBox("Number of residents found and loaded = " + Lstv_residents.Items.Count + ".", "Message", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /// <summary>
        /// Clears both search boxes and loads every resident with mode "ALL" and an empty pattern.
        /// An empty result means nothing has been imported yet, so the message points the user to
        /// Import.
        /// </summary>
        private void Btn_findAll_Click(object sender, RoutedEventArgs e)
        {
            tbx_lname.Text = string.Empty;
            tbx_hic.Text = string.Empty;

            MyMDSData.LoadResidentData(MyPubGlobals.QCDataConn, "", "ALL", Lstv_assessments, Lstv_residents, ref AssessmentList, ref ResidentList);

            if (Lstv_residents.Items.Count == 0)
                Share.ShowMessageBox("No residents or assessments have been loaded.  You must select the Import button to import downloaded assessment data.", "Message", MessageBoxButton.OK, MessageBoxImage.Information);
            else
                Share.ShowMessageBox("Number of residents found and loaded = " + Lstv_residents.Items.Count + ".", "Message", MessageBoxButton.OK, MessageBoxImage.Information);
        }
        /// <summary>
        /// Disables controls based on MyUser.Rights. "A" keeps everything enabled. Any other value
        /// loses user and backup admin, and "V" also loses filters, import, export, both delete
        /// buttons and gets a view-only review caption. A value other than "A" or "V", including an
        /// empty one, is treated like read/write. The method returns false on every path and never
        /// re-enables a control.
        /// </summary>
        public bool LoadMain()
        {
            // Enable and disable fields and buttons based on user rights 
            if (MyUser.Rights != "A")
            {
                // Users and Backup are allowed to admin only.
                Mnu_adminbackup.IsEnabled = false;
                Mnu_adminusers.IsEnabled = false;
                // these options are enabled for Admin and Read/Write, disabled for View Only
                if (MyUser.Rights == "V")
                {
                    Mnu_adminfilters.IsEnabled = false;
                    Mnu_import.IsEnabled = false;
                    Btn_importAssessment.IsEnabled = false;
                    Btn_deleteResident.IsEnabled = false;
                    Mnu_exportdata.IsEnabled = false;
                    Btn_deleteAssessment.IsEnabled = false;
                    // Only the caption changes. The review button stays enabled, so view-only
                    // users can still open an assessment in the review window.
                    Btn_reviewAssessment.Content = "View Assessment Review";
                }
            }

            return (false);
        }

        /// <summary>
        /// Each change of resident selection reloads the assessment list through
        /// LoadAssessmentData. The resident list view is passed along with true and an empty
        /// string, and the two collections are passed by ref.
        /// </summary>
        private void Lstv_residents_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            MyMDSData.LoadAssessmentData(MyPubGlobals.QCDataConn, Lstv_assessments, true, "", Lstv_residents, ref AssessmentList, ref ResidentList);
        }

        /// <summary>
        /// Needs both a resident and an assessment selected. A blank AssessmentId skips deletion
        /// without any message. After DeleteAssessment returns true, the assessment list is
        /// reloaded before the confirmation appears.
        /// </summary>
        private void Btn_deleteAssessment_Click(object sender, RoutedEventArgs e)
        {
            if (Lstv_residents.SelectedItems.Count == 0)
            {
                Share.ShowMessageBox("A Resident must be selected.", "Delete Assessment", MessageBoxButton.OK, MessageBoxImage.Error);
                Lstv_residents.Focus();
                return;
            }
            if (Lstv_assessments.SelectedItems.Count == 0)
            {
                Share.ShowMessageBox("An Assessment must be selected to delete.", "Delete Resident", MessageBoxButton.OK, MessageBoxImage.Error);
                Lstv_assessments.Focus();
                return;
            }

            // SelectedItem is the first entry in the selection, so with several assessments
            // selected only that one is passed to DeleteAssessment.
            AssessmentListItem myassitem = (AssessmentListItem)Lstv_assessments.SelectedItem;
            if (myassitem.AssessmentId != "")
            {
                if (MDSSaveData.DeleteAssessment(MyPubGlobals.QCDataConn, myassitem))
                {
                    MyMDSData.LoadAssessmentData(MyPubGlobals.QCDataConn, Lstv_assessments, true, "", Lstv_residents, ref AssessmentList, ref ResidentList);

                    Share.ShowMessageBox("Assessment has been deleted.", "Message", MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
        }

        /// <summary>
        /// Checks both selections and copies the chosen rows into a fresh ReviewHelper. It then
        /// checks that the assessment is not in use, takes a hold for users without "V" rights,
        /// loads the defaults and opens the review window. If the defaults call or the window load
        /// returns false, the hold is cleared with an empty flag before the method ends.
        /// </summary>
        private void Btn_reviewAssessment_Click(object sender, RoutedEventArgs e)
        {
            myReviewOption = new ReviewHelper();

            // These placeholder items are replaced by the selected rows after both selection
            // checks pass.
            AssessmentListItem myassitem = new AssessmentListItem();
            ResidentListItem myresitem = new ResidentListItem();

            if (Lstv_residents.SelectedItems.Count == 0)
            {
                Share.ShowMessageBox("A Resident must be selected.", "Review Assessment", MessageBoxButton.OK, MessageBoxImage.Error);
                Lstv_residents.Focus();
                return;
            }
            if (Lstv_assessments.SelectedItems.Count == 0)
            {
                Share.ShowMessageBox("An Assessment must be selected to reivew.", "Review Assessment", MessageBoxButton.OK, MessageBoxImage.Error);
                Lstv_residents.Focus();
                return;
            }
            myassitem = (AssessmentListItem)Lstv_assessments.SelectedItem;
            myresitem = (ResidentListItem)Lstv_residents.SelectedItem;

            // The field names cross over here. The list item's Type goes to Assessment and its
            // Assessment goes to TheType. The report handler uses the same mapping, so change both
            // together.
            myReviewOption.Assessment_id = myassitem.AssessmentId;
            myReviewOption.Version = myassitem.Version;
            myReviewOption.Assessment = myassitem.Type;
            myReviewOption.TheType = myassitem.Assessment;
            myReviewOption.Status = myassitem.Status;
            myReviewOption.Name = myresitem.Last_name;
            myReviewOption.Hic = myresitem.Medicare_num;
            myReviewOption.Dob = myresitem.Dob;
            myReviewOption.Ard = myassitem.Date;

            //  check to make sure that no-one else is working on this assessment, if so, return
            if (!MDSQCT.HelperClasses.Share.CheckAssessmentUse(MyPubGlobals.QCDataConn, myReviewOption.Assessment_id)) return;
            // acquire lock in user db file to prevent someone else from updating the assessment while this user is
            // do not need to do this if the user has readonly rights as no updated will occur.
            if (MyPubGlobals.PubRights != "V") MDSQCT.Modules.MDSSaveData.FreezeClearAssessment(MyPubGlobals.QCDataConn, "F", myReviewOption.Assessment_id, MyPubGlobals.PubUserid);
            // The QC connection is placed on the helper after the hold is taken and before the
            // helper is passed to GetAssessmentDefaultItems.
            myReviewOption.QCConnection = MyPubGlobals.QCDataConn;
            // Both arguments are passed by ref, so the call can replace MyPubGlobals and
            // myReviewOption; the values copied below come from whatever it left there. This call
            // passes false for both flags, while the report handler passes true as the last one.
            if (!MDSQCT.Modules.MDSReview.GetAssessmentDefaultItems(ref MyPubGlobals, ref myReviewOption, false, false))
            {
                // close the lock in user files for this assessment as we are not entering the review function which will control it.
                if (MyPubGlobals.PubRights != "V") MDSQCT.Modules.MDSSaveData.FreezeClearAssessment(MyPubGlobals.QCDataConn, "", myReviewOption.Assessment_id, MyPubGlobals.PubUserid);
                // Only the "SPE" record type gets a message from this method. Any other failure
                // returns silently once the hold is cleared.
                if (myReviewOption.Rectype == "SPE")
                {
                    Share.ShowMessageBox("This is not a valid Assessment type.", "Review Assessment", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                return;
            }
            else
            {
                // Copies the loaded helper values one by one onto the review window's data object.
                // Asmt_reference_date is taken from the list item's Date directly, the same value
                // that was put into Ard.
                myAssessment = new ReviewAssessment();
                myAssessment.MyReviewGlobals = MyPubGlobals;
                myAssessment.myReviewHelperSettings = myReviewOption;
                myAssessment.myReviewAssessment.Pubhic = myReviewOption.Hic;
                myAssessment.myReviewAssessment.Pubdob = myReviewOption.Dob;
                myAssessment.myReviewAssessment.Pubname = myReviewOption.Name;
                myAssessment.myReviewAssessment.Pubard = myReviewOption.Ard;
                myAssessment.myReviewAssessment.Pubassessment = myReviewOption.Assessment;
                myAssessment.myReviewAssessment.Pubstatus = myReviewOption.Status;
                myAssessment.myReviewAssessment.Pubversion = myReviewOption.Version;
                myAssessment.myReviewAssessment.Pubscreens = myReviewOption.Screens;
                myAssessment.myReviewAssessment.Pubscreenset = myReviewOption.Screenset;
                myAssessment.myReviewAssessment.Pubtype = myReviewOption.TheType;
                myAssessment.myReviewAssessment.Pubrectype = myReviewOption.Rectype;
                myAssessment.myReviewAssessment.Pubassessment_id = myReviewOption.Assessment_id;
                myAssessment.myReviewAssessment.Pubaa8a = myReviewOption.Aa8a;
                myAssessment.myReviewAssessment.Pubaa8b = myReviewOption.Aa8b;
                myAssessment.myReviewAssessment.Asmt_reference_date = myassitem.Date;
                myAssessment.myReviewAssessment.Pubmdstandu = myReviewOption.Mdstandu;
                myAssessment.myReviewAssessment.Pubmdsfacop = myReviewOption.Mdsfacop;
                myAssessment.myReviewAssessment.Pubassessment_string_original = myReviewOption.Assessment_string;
                myAssessment.myReviewAssessment.Pubrural_urban_flag = myReviewOption.Rural_urban_flag;
                myAssessment.myReviewAssessment.Pubrugsfilter = myReviewOption.Rugsfilter;
                // The filter id is set only when Rugsfilter is true; otherwise Pubfilterid keeps
                // whatever the new review object starts with. Each MDS30 or SWB30 suffix has its
                // own id; for example, "SWB30_4" gives "10142". Plain "MDS" and any unlisted type
                // both get "13". The report handler repeats this table, so a new type must be
                // added in both places.
                if (myReviewOption.Rugsfilter == true)
                {
                    if (myReviewOption.TheType == "MDS")
                    {
                        myAssessment.myReviewAssessment.Pubfilterid = "13";
                    }
                    else if (myReviewOption.TheType == "MDS30" || myReviewOption.TheType == "SWB30")
                    {
                        myAssessment.myReviewAssessment.Pubfilterid = "10046";
                    }
                    else if (myReviewOption.TheType == "MDS30_1" || myReviewOption.TheType == "SWB30_1")
                    {
                        myAssessment.myReviewAssessment.Pubfilterid = "10070";
                    }
                    else if (myReviewOption.TheType == "MDS30_2" || myReviewOption.TheType == "SWB30_2")
                    {
                        myAssessment.myReviewAssessment.Pubfilterid = "10094";
                    }
                    else if (myReviewOption.TheType == "MDS30_3" || myReviewOption.TheType == "SWB30_3")
                    {
                        myAssessment.myReviewAssessment.Pubfilterid = "10118";
                    }
                    else if (myReviewOption.TheType == "MDS30_4" || myReviewOption.TheType == "SWB30_4")
                    {
                        myAssessment.myReviewAssessment.Pubfilterid = "10142";
                    }
                    else if (myReviewOption.TheType == "MDS30_5" || myReviewOption.TheType == "SWB30_5")
                    {
                        myAssessment.myReviewAssessment.Pubfilterid = "10166";
                    }
                    else if (myReviewOption.TheType == "MDS30_6" || myReviewOption.TheType == "SWB30_6")
                    {
                        myAssessment.myReviewAssessment.Pubfilterid = "10190";
                    }
                    else if (myReviewOption.TheType == "MDS30_7" || myReviewOption.TheType == "SWB30_7")
                    {
                        myAssessment.myReviewAssessment.Pubfilterid = "10231";
                    }
                    else if (myReviewOption.TheType == "MDS30_8" || myReviewOption.TheType == "SWB30_8")
                    {
                        myAssessment.myReviewAssessment.Pubfilterid = "10256";
                    }
                    else if (myReviewOption.TheType == "MDS30_9" || myReviewOption.TheType == "SWB30_9")
                    {
                        myAssessment.myReviewAssessment.Pubfilterid = "10281";
                    }
                    else if (myReviewOption.TheType == "MDS30_10" || myReviewOption.TheType == "SWB30_10")
                    {
                        myAssessment.myReviewAssessment.Pubfilterid = "10306";
                    }
                    else if (myReviewOption.TheType == "MDS30_11" || myReviewOption.TheType == "SWB30_11")
                    {
                        myAssessment.myReviewAssessment.Pubfilterid = "10331";
                    }
                    else if (myReviewOption.TheType == "MDS30_12" || myReviewOption.TheType == "SWB30_12")
                    {
                        myAssessment.myReviewAssessment.Pubfilterid = "10356";
                    }
                    else
                    {
                        myAssessment.myReviewAssessment.Pubfilterid = "13"; // MDS default is the easy one.
                    }
                }
                // Qid and Add_record come from the defaults call and pass straight through to the
                // review window.
                myAssessment.myReviewAssessment.Pubqid = myReviewOption.Qid;
                myAssessment.myReviewAssessment.Pubadd_record = myReviewOption.Add_record;
                myAssessment.myReviewAssessment.Publoadingform = true; // later test to see when set back to false.
                // The main window becomes the owner, so the review window stays above it and is
                // modal to it.
                myAssessment.Owner = this;
                // The review window is handed AssessmentList and Lstv_assessments as they stand at
                // the moment it opens.
                myAssessment.mainAssessmentList = AssessmentList;
                myAssessment.mainAssessments = Lstv_assessments;
                // The dialog is shown only when loading succeeds. If loading fails, the hold taken
                // above is released here.
                if (myAssessment.ReviewAssessmentLoad() == true)
                {
                    // Owner is assigned again just before ShowDialog, which blocks until the
                    // review window closes.
                    myAssessment.Owner = this;
                    myAssessment.ShowDialog();
                }
                else if (MyPubGlobals.PubRights != "V")
                {
                    MDSQCT.Modules.MDSSaveData.FreezeClearAssessment(MyPubGlobals.QCDataConn, "", myReviewOption.Assessment_id, MyPubGlobals.PubUserid);
                }
            }
        }

        /// <summary>
        /// Clears the last-name box. The HIC box is checked trimmed, as the last-name search is, so a
        /// blank-only entry is refused.
        /// </summary>
        private void Btn_searchHIC_Click(object sender, RoutedEventArgs e)
        {
            // After the blank check, the search uses "HIC" mode with the trimmed pattern, and the
            // result count is reported the same way as the last-name search.
            tbx_lname.Text = string.Empty;
            // Searches the resident table for HIC#'s and loads the resident list-box
            if (tbx_hic.Text.Trim() == "")
            {
                Share.ShowMessageBox("Enter a Medicare Number pattern to search for.", "Message", MessageBoxButton.OK, MessageBoxImage.Information);
                tbx_hic.Focus();
                return;
            }

            MyMDSData.LoadResidentData(MyPubGlobals.QCDataConn, tbx_hic.Text.Trim(), "HIC", Lstv_assessments, Lstv_residents, ref AssessmentList, ref ResidentList);

            if (Lstv_residents.Items.Count == 0)
                Share.ShowMessageBox("No residents found matching HIC search string.", "Message", MessageBoxButton.OK, MessageBoxImage.Information);
            else
                Share.ShowMessageBox("Number of residents found and loaded = " + Lstv_residents.Items.Count + ".", "Message", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /// <summary>
        /// Runs the "W" user check, opens the import dialog and then reloads the lists based on
        /// what it reports. It uses the same three-way choice as export-from: the HIC unless it is
        /// "!", then a non-empty last name, else the existing last-name box.
        /// </summary>
        private void Btn_importAssessment_Click(object sender, RoutedEventArgs e)
        {
            if (!Share.CheckOtherUsers(MyPubGlobals.QCDataConn, MyPubGlobals.PubUserid, "W"))
            {
                return; //  other users are in system.
            }

            Import myImport = new Import();
            myImport.myImportGlobals = MyPubGlobals;
            // The import dialog is modal, so its public result fields are read only after it has
            // closed.
            myImport.ShowDialog();
            string returnImportHic = myImport.pubfirstImportHIC;
            string returnImportLastname = myImport.pubfirstImportLastname;



            // Setting the box before the load means the text field and the displayed list always
            // agree about which criterion was used.
            if (returnImportHic != "!") // HIC# was returned, so search in the HIC# field.
            {
                tbx_lname.Text = "";
                tbx_hic.Text = returnImportHic;
                MyMDSData.LoadResidentData(MyPubGlobals.QCDataConn, tbx_hic.Text.Trim(), "HIC", Lstv_assessments, Lstv_residents, ref AssessmentList, ref ResidentList);
            }
            else if (returnImportLastname != "" )  //  resident lastname returns, use that lastname to search field.
            {
                tbx_lname.Text = returnImportLastname;
                tbx_hic.Text = "";
                MyMDSData.LoadResidentData(MyPubGlobals.QCDataConn, tbx_lname.Text.Trim(), "LASTNAME", Lstv_assessments, Lstv_residents, ref AssessmentList, ref ResidentList);
            }
            else // no search, just load whats there.
            {
                // Neither value was returned, so the existing last-name text is searched again,
                // which may be empty.
                MyMDSData.LoadResidentData(MyPubGlobals.QCDataConn, tbx_lname.Text.Trim(), "LASTNAME", Lstv_assessments, Lstv_residents, ref AssessmentList, ref ResidentList);
            }
        }

        /// <summary>
        /// Builds an HTML assessment report for the selected rows. It picks the output file, fills
        /// a Review object with the dictionary connection and table for the assessment type, loads
        /// defaults and data through four calls, writes the HTML and shows it in ReportBrowser. Any
        /// call that returns false ends the method without a message from here.
        /// </summary>
        private void Btn_assessmentReport_Click(object sender, RoutedEventArgs e)
        {
            AssessmentListItem item = new AssessmentListItem();
            ResidentListItem mitem = new ResidentListItem();
            String strReportHTML = string.Empty;

            if (Lstv_residents.SelectedItems.Count == 0)
            {
                Share.ShowMessageBox("A Resident must be selected.", "Review Assessment", MessageBoxButton.OK, MessageBoxImage.Error);
                Lstv_residents.Focus();
                return;
            }
            if (Lstv_assessments.SelectedItems.Count == 0)
            {
                Share.ShowMessageBox("An Assessment must be selected to reivew.", "Review Assessment", MessageBoxButton.OK, MessageBoxImage.Error);
                Lstv_residents.Focus();
                return;

            }
            // The name combines TMP_ASSESS_RPT, the 14-digit timestamp, the user id after
            // ValidFileName and .HTML, so each run writes a new file instead of reusing one.
            string strReportFileName = "TMP_ASSESS_RPT" + DateTime.Now.ToString("yyyyMMddHHmmss") + Share.ValidFileName(MyPubGlobals.PubUserid) + ".HTML";
            string strReportFile = string.Empty;
            //     Open HTML File to write to.
            if (MyPubGlobals.PubReportPath == string.Empty)
            {
                // With no report path set, the file goes into a reports subfolder of the process's
                // current directory. That folder's existence is not checked in this branch.
                strReportFile = Environment.CurrentDirectory + "\\reports\\";
            }
            else
            {
                // A report path that is set but missing stops the method before any data is
                // loaded, pointing the user to Options.
                if (!System.IO.Directory.Exists(MyPubGlobals.PubReportPath))
                {
                    Share.ShowMessageBox("Reports Directory " + MyPubGlobals.PubReportPath + " does not exist.  Change in Options menu on MDS QCT Management Window.", "Assessment Report Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                else
                {
                    strReportFile = Share.QualifyPath(MyPubGlobals.PubReportPath);
                }
            }
            strReportFile = strReportFile + strReportFileName;

            // Both casts run only after the selection checks, so neither selected item is null
            // here.
            item = (AssessmentListItem)Lstv_assessments.SelectedItem;
            mitem = (ResidentListItem)Lstv_residents.SelectedItem;

            MDSQCT.DataModel.Review myreview = new MDSQCT.DataModel.Review();

            myreview.Pubassessment_id = item.AssessmentId;
            myreview.Pubversion = item.Version;
            myreview.Pubassessment = item.Type;
            // The same field crossover as the review handler applies: Type goes to Pubassessment
            // and Assessment goes to Pubtype. Pubtype then selects the dictionary table below.
            myreview.Pubtype = item.Assessment;
            myreview.Pubstatus = item.Status;
            myreview.Pubname = mitem.Last_name;
            myreview.Pubhic = mitem.Medicare_num;
            myreview.Pubdob = mitem.Dob;
            myreview.Pubard = item.Date;
            // Dictionary and data initialization block
            myreview.DictICD10Conn = MyPubGlobals.ICD10Conn;
            myreview.DictICD9Conn = MyPubGlobals.ICD9Conn;

            // load dictionary
            if (myreview.Pubtype == "MDS")
            {
                myreview.DictConn = MyPubGlobals.MDSDictConn;
                myreview.DictDataConn = MyPubGlobals.QCDataConn;
                myreview.DictTable = MyPubGlobals.MDSDictTable;
            }
            else if (myreview.Pubtype == "MDS30" || myreview.Pubtype == "SWB30")
            {
                myreview.DictConn = MyPubGlobals.MDSDictConn;
                myreview.DictDataConn = MyPubGlobals.QCDataConn;
                myreview.DictTable = MyPubGlobals.MDSDictTable30;
            }
            else if (myreview.Pubtype == "MDS30_1" || myreview.Pubtype == "SWB30_1")
            {
                myreview.DictConn = MyPubGlobals.MDSDictConn;
                myreview.DictDataConn = MyPubGlobals.QCDataConn;
                myreview.DictTable = MyPubGlobals.MDSDictTable30_1_02_1;
            }
            else if (myreview.Pubtype == "MDS30_2" || myreview.Pubtype == "SWB30_2")
            {
                myreview.DictConn = MyPubGlobals.MDSDictConn;
                myreview.DictDataConn = MyPubGlobals.QCDataConn;
                myreview.DictTable = MyPubGlobals.MDSDictTable30_1_10_1;
            }
            else if (myreview.Pubtype == "MDS30_3" || myreview.Pubtype == "SWB30_3")
            {
                myreview.DictConn = MyPubGlobals.MDSDictConn;
                myreview.DictDataConn = MyPubGlobals.QCDataConn;
                myreview.DictTable = MyPubGlobals.MDSDictTable30_1_13_1;

            }
            else if (myreview.Pubtype == "MDS30_4" || myreview.Pubtype == "SWB30_4")
            {
                myreview.DictConn = MyPubGlobals.MDSDictConn;
                myreview.DictDataConn = MyPubGlobals.QCDataConn;
                myreview.DictTable = MyPubGlobals.MDSDictTable30_1_14_0;
            }
            else if (myreview.Pubtype == "MDS30_5" || myreview.Pubtype == "SWB30_5")
            {
                myreview.DictConn = MyPubGlobals.MDSDictConn;
                myreview.DictDataConn = MyPubGlobals.QCDataConn;
                myreview.DictTable = MyPubGlobals.MDSDictTable30_1_15_0;
            }
            else if (myreview.Pubtype == "MDS30_6" || myreview.Pubtype == "SWB30_6")
            {
                myreview.DictConn = MyPubGlobals.MDSDictConn;
                myreview.DictDataConn = MyPubGlobals.QCDataConn;
                myreview.DictTable = MyPubGlobals.MDSDictTable30_1_16_0;
            }
            else if (myreview.Pubtype == "MDS30_7" || myreview.Pubtype == "SWB30_7")
            {
                myreview.DictConn = MyPubGlobals.MDSDictConn;
                myreview.DictDataConn = MyPubGlobals.QCDataConn;
                myreview.DictTable = MyPubGlobals.MDSDictTable30_2_01_0;
            }
            else if (myreview.Pubtype == "MDS30_8" || myreview.Pubtype == "SWB30_8")
            {
                myreview.DictConn = MyPubGlobals.MDSDictConn;
                myreview.DictDataConn = MyPubGlobals.QCDataConn;
                myreview.DictTable = MyPubGlobals.MDSDictTable30_2_02_0;
            }
            else if (myreview.Pubtype == "MDS30_9" || myreview.Pubtype == "SWB30_9")
            {
                myreview.DictConn = MyPubGlobals.MDSDictConn;
                myreview.DictDataConn = MyPubGlobals.QCDataConn;
                myreview.DictTable = MyPubGlobals.MDSDictTable30_3_00_0;
            }
            else if (myreview.Pubtype == "MDS30_10" || myreview.Pubtype == "SWB30_10")
            {
                myreview.DictConn = MyPubGlobals.MDSDictConn;
                myreview.DictDataConn = MyPubGlobals.QCDataConn;
                myreview.DictTable = MyPubGlobals.MDSDictTable30_3_01_1;
            }
            else if (myreview.Pubtype == "MDS30_11" || myreview.Pubtype == "SWB30_11")
            {
                myreview.DictConn = MyPubGlobals.MDSDictConn;
                myreview.DictDataConn = MyPubGlobals.QCDataConn;
                myreview.DictTable = MyPubGlobals.MDSDictTable30_3_01_2;
            }
            else if (myreview.Pubtype == "MDS30_12" || myreview.Pubtype == "SWB30_12")
            {
                myreview.DictConn = MyPubGlobals.MDSDictConn;
                myreview.DictDataConn = MyPubGlobals.QCDataConn;
                myreview.DictTable = MyPubGlobals.MDSDictTable30_3_10_2;
            }
            else
            {
                myreview.DictDataConn = MyPubGlobals.QCDataConn;
                myreview.DictConn = MyPubGlobals.SWBDictConn;
                myreview.DictTable = MyPubGlobals.SWBDictTable;
            }
            // load variables from QC tables to initialize user preferences.
            ReviewHelper ReviewHelperOption = new ReviewHelper();
            ReviewHelperOption.Assessment_id = item.AssessmentId;
            ReviewHelperOption.Version = item.Version;
            ReviewHelperOption.Assessment = item.Type;
            ReviewHelperOption.TheType = item.Assessment;
            ReviewHelperOption.Status = item.Status;
            ReviewHelperOption.Name = mitem.Last_name;
            ReviewHelperOption.Hic = mitem.Medicare_num;
            ReviewHelperOption.Dob = mitem.Dob;
            ReviewHelperOption.Ard = item.Date;
            ReviewHelperOption.QCConnection = MyPubGlobals.QCDataConn;
            // get font size to use in Advaned reports
            myreview.PubFontSize = MyPubGlobals.PubFontSize;

            // Passes true as the last flag, unlike the review handler. A false result returns
            // before anything is written. MyPubGlobals goes by ref here too, so the call can
            // replace it.
            if (!MDSReview.GetAssessmentDefaultItems(ref MyPubGlobals, ref ReviewHelperOption, false, true)) return; // no mds variables, return

            //  get variable from ReviewHelepOption class to intialize now the report Review
            myreview.Pubhic = ReviewHelperOption.Hic;
            myreview.Pubdob = ReviewHelperOption.Dob;
            myreview.Pubname = ReviewHelperOption.Name;
            myreview.Pubard = ReviewHelperOption.Ard;
            myreview.Pubassessment = ReviewHelperOption.Assessment;
            myreview.Pubstatus = ReviewHelperOption.Status;
            myreview.Pubversion = ReviewHelperOption.Version;
            myreview.Pubscreens = ReviewHelperOption.Screens;
            myreview.Pubscreenset = ReviewHelperOption.Screenset;
            myreview.Pubtype = ReviewHelperOption.TheType;
            myreview.Pubrectype = ReviewHelperOption.Rectype;
            myreview.Pubassessment_id = ReviewHelperOption.Assessment_id;
            myreview.Pubaa8a = ReviewHelperOption.Aa8a;
            myreview.Pubaa8b = ReviewHelperOption.Aa8b;
            myreview.Asmt_reference_date = item.Date;
            myreview.Pubmdstandu = ReviewHelperOption.Mdstandu;
            myreview.Pubmdsfacop = ReviewHelperOption.Mdsfacop;
            myreview.Pubassessment_string_original = ReviewHelperOption.Assessment_string;
            myreview.Pubrural_urban_flag = ReviewHelperOption.Rural_urban_flag;
            myreview.Pubrugsfilter = ReviewHelperOption.Rugsfilter;
            // This is the same filter-id table as the review handler, keyed on TheType, with "13"
            // for plain MDS and unlisted types. It is set only when Rugsfilter is true.
            if (ReviewHelperOption.Rugsfilter == true)
            {
                if (ReviewHelperOption.TheType == "MDS")
                {
                    myreview.Pubfilterid = "13";
                }
                else if (ReviewHelperOption.TheType == "MDS30" || ReviewHelperOption.TheType == "SWB30")
                {
                    myreview.Pubfilterid = "10046";
                }
                else if (ReviewHelperOption.TheType == "MDS30_1" || ReviewHelperOption.TheType == "SWB30_1")
                {
                    myreview.Pubfilterid = "10070";
                }
                else if (ReviewHelperOption.TheType == "MDS30_2" || ReviewHelperOption.TheType == "SWB30_2")
                {
                    myreview.Pubfilterid = "10094";
                }
                else if (ReviewHelperOption.TheType == "MDS30_3" || ReviewHelperOption.TheType == "SWB30_3")
                {
                    myreview.Pubfilterid = "10118";
                }
                else if (ReviewHelperOption.TheType == "MDS30_4" || ReviewHelperOption.TheType == "SWB30_4")
                {
                    myreview.Pubfilterid = "10142";
                }
                else if (ReviewHelperOption.TheType == "MDS30_5" || ReviewHelperOption.TheType == "SWB30_5")
                {
                    myreview.Pubfilterid = "10166";
                }
                else if (ReviewHelperOption.TheType == "MDS30_6" || ReviewHelperOption.TheType == "SWB30_6")
                {
                    myreview.Pubfilterid = "10190";
                }
                else if (ReviewHelperOption.TheType == "MDS30_7" || ReviewHelperOption.TheType == "SWB30_7")
                {
                    myreview.Pubfilterid = "10231";
                }
                else if (ReviewHelperOption.TheType == "MDS30_8" || ReviewHelperOption.TheType == "SWB30_8")
                {
                    myreview.Pubfilterid = "10256";
                }
                else if (ReviewHelperOption.TheType == "MDS30_9" || ReviewHelperOption.TheType == "SWB30_9")
                {
                    myreview.Pubfilterid = "10281";
                }
                else if (ReviewHelperOption.TheType == "MDS30_10" || ReviewHelperOption.TheType == "SWB30_10")
                {
                    myreview.Pubfilterid = "10306";
                }
                else if (ReviewHelperOption.TheType == "MDS30_11" || ReviewHelperOption.TheType == "SWB30_11")
                {
                    myreview.Pubfilterid = "10331";
                }
                else if (ReviewHelperOption.TheType == "MDS30_12" || ReviewHelperOption.TheType == "SWB30_12")
                {
                    myreview.Pubfilterid = "10356";
                }
                else
                {
                    myreview.Pubfilterid = "13"; // MDS default is the easy one.
                }
            }
            myreview.Pubqid = ReviewHelperOption.Qid;

            // Set before any dictionary or data load, so all three loads below see it as false.
            myreview.ResetDefaultVars = false;

            //  load dictionary using the data variables to initialize
            if (!MDSLoadData.LoadDictionaryVars(ref myreview)) //loads many variables from the dictionary
            {
                return;
            }
            // Load assessment data into data collection by dictionary item
            if (!MDSLoadData.LoadAssessmentDataToCollection(ref myreview))
            {
                return;
            }
            // Load assessment data into Collection with assessment_id, name, medicareno, rectype and variables and values
            if (!MDSLoadData.LoadReportAssessCollection(ref myreview))
            {
                return;
            }
            // A null or empty result stops the method before any file is written or window opened.
            strReportHTML = MDSReports.RunAssessmentReportHTML(ref myreview);
            if (string.IsNullOrEmpty(strReportHTML))
            {
                return;
            }

            // The file is written before the browser is created. It is then handed over as
            // PubAssessfile, along with the same HTML text as PubHTML.
            XMLHelper.SaveTextFile(strReportFile, strReportHTML);
            ReportBrowser myreportBrowser = new ReportBrowser();
            myreportBrowser.Title = "Assessment Report Window";
            myreportBrowser.myReportAssess = myreview;
            myreportBrowser.PubHelpfile = MyPubGlobals.PubHelpFile;
            myreportBrowser.PubAssessfile = strReportFile;
            myreportBrowser.PubHTML = strReportHTML;
            myreportBrowser.PubReportOptionsPath = MyPubGlobals.PubReportPath;
            myreportBrowser.PubReport = "ASSESS";
            // ReportLoadBrowserURI is called after every property is set and before the window is
            // shown modally.
            myreportBrowser.ReportLoadBrowserURI();
            myreportBrowser.ShowDialog();
        }

        /// <summary>
        /// Refuses unless a resident is selected and has no assessments left. After a successful
        /// delete it clears both search boxes, reloads all residents and selects the first one if
        /// any remain.
        /// </summary>
        private void Btn_deleteResident_Click(object sender, RoutedEventArgs e)
        {
            //  Verify that there are no assessments for the lastname selected.
            ResidentListItem item = new ResidentListItem();
            try
            {
                if (Lstv_residents.SelectedItems.Count == 0)
                {
                    Share.ShowMessageBox("A Resident must be selected to delete.", "Delete Resident", MessageBoxButton.OK, MessageBoxImage.Error);
                    Lstv_residents.Focus();
                    return;
                }
                // verify that the assessments have been deleted before allowing a resident delete.
                MyMDSData.LoadAssessmentData(MyPubGlobals.QCDataConn, Lstv_assessments, true, "", Lstv_residents, ref AssessmentList, ref ResidentList);
                if (Lstv_assessments.Items.Count != 0)
                {
                    Share.ShowMessageBox("A Resident cannot be deleted until all assessments for that resident have been deleted.", "Delete Resident", MessageBoxButton.OK, MessageBoxImage.Error);
                    Lstv_residents.Focus();
                    return;
                }
                // The resident cast runs only after the selection and assessment checks have
                // passed.
                item = (ResidentListItem)Lstv_residents.SelectedItem;
                if (MDSSaveData.DeleteResident(MyPubGlobals.QCDataConn, item))
                {
                    tbx_hic.Text = string.Empty;
                    tbx_lname.Text = string.Empty;
                    MyMDSData.LoadResidentData(MyPubGlobals.QCDataConn, "", "ALL", Lstv_assessments, Lstv_residents, ref AssessmentList, ref ResidentList);
                    if (Lstv_residents.Items.Count > 0)
                    {
                        // Selecting the first row raises the resident selection event, which
                        // reloads the assessment list for that resident.
                        Lstv_residents.SelectedIndex = 0;
                    }
                    Share.ShowMessageBox("Resident has been deleted.", "Delete Resident", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            catch (Exception er)
            {
                // Errors from the load, the delete or the reload land here and are reported. The
                // lists are not reloaded after a failure.
                Share.ShowMessageBox("An error occurred :" + er.Message, "Message", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
        }

        private void Lstv_assessments_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void tbx_lname_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        private void Lstv_residents_SelectionChanged_1(object sender, SelectionChangedEventArgs e)
        {

        }

        /// <summary>
        /// Does the same as the Exit menu: it ends the whole application.
        /// </summary>
        private void Btn_exit_Click(object sender, RoutedEventArgs e)
        {
            Application.Current.Shutdown();
        }



        /// <summary>
        /// Every KeyDown that reaches the window is handed to ClsGlobalHotKey.KeyF.RunF with its
        /// event args. The Alt shortcuts are handled separately, through the command bindings
        /// registered by BindShortcuts.
        /// </summary>
        private void wdwMainManagement_KeyDown(object sender, KeyEventArgs e)
        {
            ClsGlobalHotKey.KeyF.RunF(e);
        }


    }
}
