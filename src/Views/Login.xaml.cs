/*
 * Collects a user ID and password and checks them against the users table over OleDb, using the
 * connection string from a Globals built and initialized in the constructor. CheckUser first makes
 * sure both fields are filled, then queries the rows for the entered ID. On a matching password it
 * records the ID and rights in mdsUser and the ID in pubuserid. The OK handler sets DialogResult
 * only when CheckUser succeeds, so a failed attempt leaves the dialog open for another try, while
 * Cancel closes it with false.
 */
using System;
using System.Windows;
using System.Data.OleDb;
using System.Windows.Input;
using MDSQCT.HelperClasses;
using MDSQCT.DataModel;

namespace MDSQCT.Views
{
    /// <summary>
    /// Interaction logic for Login.xaml
    /// </summary>
    public partial class Login : Window
    {
        #region Variable Declaration

        public Globals pubGlobals = new Globals();
        public Users mdsUser = new Users();
        public string pubdblocation;


        public string pubuserid, pubuserrights;

        #endregion

        #region Initialize and Startup

        public Login()
        {
            InitializeComponent();

            //Connections needed
            pubGlobals = new Globals();
            // InitializeGlobals has to run before the version label is filled and before CheckUser
            // reads QCDataConn.
            pubGlobals.InitializeGlobals();
            lblMDSVersion.Content = "Version " + pubGlobals.PubVersion;


            mdsUser = new Users();
        }

        #endregion

        #region Check User Access
        public bool CheckUser()
        {
            string myUserId;
            string myUserPswd;
            string myUserRights;

            bool retVal = false;

            if (String.IsNullOrEmpty(this.txbUserId.Text))
            {
                this.txbUserId.Focus();
                Share.ShowMessageBox("Enter User ID", "Login: User Id", MessageBoxButton.OK, MessageBoxImage.Question);
                return retVal;
            }

            if (String.IsNullOrEmpty(this.pwdb_Password.Password))
            {
                this.pwdb_Password.Focus();
                Share.ShowMessageBox("Enter Password", "Login: Password", MessageBoxButton.OK, MessageBoxImage.Question);
                return retVal;
            }

            // Load user info into data structure first
            this.mdsUser.UserId = this.txbUserId.Text;
            // mdsUser holds the typed values until a matching row replaces UserId with the stored
            // one and adds Rights.
            this.mdsUser.Password = this.pwdb_Password.Password;

            //Check the user/password against the current Access Database
            string strConn;
            strConn = pubGlobals.QCDataConn;
            // OleDb binds ? placeholders by position, so the name given to the parameter below
            // does not affect which value is matched.
            string mySQLStmt = "SELECT * FROM users where userid = ? ORDER BY userid";


            using (OleDbConnection myConnection = new OleDbConnection(strConn))
            {
                try
                {
                    OleDbCommand SQLCommand = new OleDbCommand(mySQLStmt, myConnection);
                    SQLCommand.Parameters.AddWithValue("@userid", mdsUser.UserId);
                    {
                        myConnection.Open();

                        OleDbDataReader myReader = SQLCommand.ExecuteReader();

                        // No rows means the ID is unknown, so the ID box is cleared and refocused.
                        if (myReader.HasRows)
                        {
                            while (myReader.Read())
                            {
                                // Test for valid user
                                myUserId = myReader[0].ToString();
                                // Columns are read by ordinal from SELECT *, so this depends on
                                // column 0 being the ID, column 1 the password and column 2 the
                                // rights.
                                myUserRights = myReader[2].ToString();
                                myUserPswd = myReader[1].ToString();

                                // Every row returned for the ID is compared. Any match sets retVal
                                // to true, and each row that does not match clears the password
                                // box and shows a message.
                                if (myUserPswd == mdsUser.Password)
                                {
                                    mdsUser.UserId = myUserId;
                                    mdsUser.Rights = myUserRights;
                                    this.pubuserid = myUserId;
                                    retVal = true;
                                }
                                else
                                {
                                    pwdb_Password.Clear();
                                    this.pwdb_Password.Focus();
                                    Share.ShowMessageBox("Invalid Password", "Login: Login Failed", MessageBoxButton.OK, MessageBoxImage.Error);
                                }
                            }
                        }
                        else
                        {
                            txbUserId.Clear();
                            this.txbUserId.Focus();
                            Share.ShowMessageBox("Invalid User ID", "Login: Login Failed", MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                        myReader.Close();
                    }
                }
                catch (Exception e)
                {
                    // Any open or read error is shown, and CheckUser then returns whatever retVal
                    // held at that point.
                    Share.ShowMessageBox("An error occurred" + e.Message, "Form Closing", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }

            return retVal;
        }

        #endregion

        #region Command Button events
        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {   
            bool? retVal= CheckUser();

            // Assigning DialogResult closes a modal window, so it is set only on success; on false
            // the window stays open.
            if (retVal==true)
                this.DialogResult =retVal;
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Setting false closes the dialog and makes ShowDialog return false.
            this.DialogResult = false;
        }

        #endregion

        #region Global KeyDown F1 - F10 Handlers **DO NOT DELETE ***
        private void LoginWindow_KeyDown(object sender, KeyEventArgs e)
        {
            // Every key press is forwarded to the shared function-key handler.
            MDSQCT.HelperClasses.ClsGlobalHotKey.KeyF.RunF(e);
        }
        #endregion

    }
}
