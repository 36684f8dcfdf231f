/*
 * Starts the application: after a short delay on a background task, it switches to the UI thread,
 * prepares the shared Globals, checks the folders and database files, then shows the splash and
 * login dialogs in turn. A false result from either dialog, or a failed setup check, shuts the
 * application down. After a successful login the user's details are copied into Globals, the user
 * is marked in the QC database, and the main window runs modally. When that window closes, the
 * mark is cleared and the application exits.
 */
using MDSQCT.DataModel;
using MDSQCT.HelperClasses;
using MDSQCT.Modules;
using MDSQCT.Views;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;


namespace MDSQCT
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Filled by InitializeGlobals at startup and later handed to the main window, so its
        /// settings and user fields are shared.
        /// </summary>
        Globals myGlobals = new();
        /// <summary>
        /// Replaced by the Login window's user once login succeeds.
        /// </summary>
        Users mdsUser = new();

        private void ApplicationStart(System.Object sender, StartupEventArgs e)
        {
            Task.Factory.StartNew(() =>
            {
                Thread.Sleep(500); // At least a 500 MSec wait for the splash screen to display fully, because this is in a task.
                // The task runs off the UI thread, so every window has to be created and shown
                // through the dispatcher.
                Dispatcher.Invoke(() =>
                {
                    MainManagement MainMDSQCT = new();
                    MainMDSQCT.Visibility = Visibility.Hidden;

                    // Initialize Global Structure
                    myGlobals.InitializeGlobals();

                    // Returns false when a required database file is missing; the message has
                    // already been shown, so the else branch only shuts down.
                    if (ApplicationStartupSetup())
                    {
                        SplashMDS wSplashMDS = new();
                  
                        if (wSplashMDS.ShowDialog() == false)
                        {
                            Current.Shutdown();
                            return;
                        }

                        Login wLogin = new();
                        if (wLogin.ShowDialog() == false)
                        {
                            Current.Shutdown();
                            return;
                        }
                        else
                        {
                            // Rebuilds the five connection strings before the database is first
                            // written.
                            myGlobals.SetDataConnVars(wLogin.pubdblocation);
                            mdsUser = wLogin.mdsUser;

                            // These copies let the main window read the logged-in user's rights
                            // and identity through MyPubGlobals.
                            myGlobals.PubRights = mdsUser.Rights;
                            myGlobals.PubUserid = mdsUser.UserId;
                            myGlobals.PubPassword = mdsUser.Password;
                            // Marks the user as logged on; cleared again when the main screen closes.
                            MDSSaveData.FreezeClearUser(myGlobals.QCDataConn, "F", myGlobals.PubUserid);

                            //The Login screen was successful, so the Main program may be displayed and used:
                            // ShowDialog below makes it visible, and throws on a window already shown.

                            MainMDSQCT.MyUser = mdsUser;
                            MainMDSQCT.MyPubGlobals = myGlobals;

                            // LoadMain has to run before ShowDialog, which blocks until the main
                            // window closes.
                            MainMDSQCT.LoadMain();

                            MainMDSQCT.ShowDialog();
                            // Runs only after the main window closes, and clears the mark set at
                            // login by passing an empty flag.
                            MDSSaveData.FreezeClearUser(myGlobals.QCDataConn, "", myGlobals.PubUserid);

                            if (Current != null)
                            {
                                Current.Shutdown();

                            }

                        }
                    }
                    else
                    {
                        Current.Shutdown();
                    }
                });
            });
        }

        /// <summary>
        /// Points PubAppPath at the working directory, creates the four working folders when
        /// absent, and checks the five database files in turn. The first missing file gets an error
        /// message and the method returns false without checking the rest. Only when all five are
        /// found do the preferences load and the result stay true.
        /// </summary>
        public bool ApplicationStartupSetup()
        {
            bool startupSetupOk = true;

            myGlobals.PubAppPath = Environment.CurrentDirectory;
            // PubHelpFile must still hold the bare file name set by InitializeGlobals, so this has
            // to run once and after it; a second call would prefix the path again.
            myGlobals.PubHelpFile = Share.QualifyPath(myGlobals.PubAppPath) + myGlobals.PubHelpFile;

            myGlobals.SetDataConnVars(myGlobals.PubAppPath);

            if (!Directory.Exists(myGlobals.PubAppPath + @"\exchange")) //Exchange files (to or from another RAC) stored here
            {
                Directory.CreateDirectory(myGlobals.PubAppPath + @"\exchange");
            }

            if (!Directory.Exists(myGlobals.PubAppPath + @"\backup")) //Backup file go here
            {
                Directory.CreateDirectory(myGlobals.PubAppPath + @"\backup");
            }

            if (!Directory.Exists(myGlobals.PubAppPath + @"\import")) //Import files go here
            {
                Directory.CreateDirectory(myGlobals.PubAppPath + @"\import");
            }

            if (!Directory.Exists(myGlobals.PubAppPath + @"\reports")) // for For Reports - csv
            {
                Directory.CreateDirectory(myGlobals.PubAppPath + @"\reports");
            }

            if (!File.Exists(Share.QualifyPath(myGlobals.PubAppPath) + "mdsdave.mdb"))
            {
                Share.ShowMessageBox("File " + myGlobals.PubAppPath + @"\mdsdave.mdb must be present.  Application cannot start.",
               "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                startupSetupOk = false;
                return startupSetupOk;
            }

            if (!File.Exists(Share.QualifyPath(myGlobals.PubAppPath) + "mdsdict.mdb"))
            {
                Share.ShowMessageBox("File " + myGlobals.PubAppPath + @"\mdsdict.mdb must be present.  Application cannot start.",
               "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                startupSetupOk = false;
                return startupSetupOk;
            }

            if (!File.Exists(Share.QualifyPath(myGlobals.PubAppPath) + "swbdict.mdb"))
            {
                Share.ShowMessageBox("File " + myGlobals.PubAppPath + @"\swbdict.mdb must be present.  Application cannot start.",
               "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                startupSetupOk = false;
                return startupSetupOk;
            }

            if (!File.Exists(Share.QualifyPath(myGlobals.PubAppPath) + "icd9.mdb"))
            {
                Share.ShowMessageBox("File " + myGlobals.PubAppPath + @"\icd9.mdb must be present.  Application cannot start.",
               "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                startupSetupOk = false;
                return startupSetupOk;
            }

            if (!File.Exists(Share.QualifyPath(myGlobals.PubAppPath) + "icd10.mdb"))
            {
                Share.ShowMessageBox("File " + myGlobals.PubAppPath + @"\icd10.mdb must be present.  Application cannot start.",
               "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                startupSetupOk = false;
                return startupSetupOk;
            }

            // Populate data from XML Preferences File
            HelperClasses.XMLHelper myXML = new();
            // Receives the shared Globals and the bare preference file name set by
            // InitializeGlobals; this runs only when all five database files exist.
            myXML.LoadPreferencesXML(myGlobals, myGlobals.PubPreference_File);

            return startupSetupOk;
        }

    }
}
