/*
 * Lets the user pick a file and import it through ImportData.ImportFile using this window's
 * Globals. Choosing a file starts from the configured import path, falls back to the current
 * directory, and writes the picked path into txbImportFile. Importing checks that the box is
 * filled and that the trimmed path exists. It then hands that path to ImportFile along with
 * pubfirstImportHIC and pubfirstImportLastname by ref.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;

using MDSQCT.HelperClasses;
using MDSQCT.Modules;


namespace MDSQCT.Views
{
    /// <summary>
    /// Interaction logic for Import.xaml
    /// </summary>
    public partial class Import : Window
    {

        #region Variable Declaration

        public Globals myImportGlobals = new Globals();
        /// <summary>
        /// Starts as "!" and is passed by ref to ImportFile, which can overwrite it along with
        /// pubfirstImportLastname.
        /// </summary>
        public string pubfirstImportHIC = "!";
        public string pubfirstImportLastname = "";
        #endregion

        #region Initialize and Startup

        public Import()
        {
            InitializeComponent();
        }
        #endregion

        #region Command Button Events 

        private void btn_Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        private void btn_ChooseFile_Click(object sender, RoutedEventArgs e)
        {
            string returnedFile = string.Empty;

            string myPath = string.Empty;
            myPath = myImportGlobals.PubImportPath;
            // An unset path, or one that no longer exists, falls back to the qualified current
            // directory.
            if (string.IsNullOrEmpty(myPath) || !(Directory.Exists(myPath)))
            {
                myPath = MDSQCT.HelperClasses.Share.QualifyPath(Environment.CurrentDirectory);
            }

            // With an empty box the picker opens on the directory with the flag set to true;
            // otherwise the current text is passed as the starting point with the flag set to
            // false.
            if (txbImportFile.Text.Trim() == "")
            {
                returnedFile = MDSQCT.HelperClasses.Share.PickFile("Import File", myPath, true);
            }
            else
            {
                returnedFile = MDSQCT.HelperClasses.Share.PickFile("Import File", txbImportFile.Text, false);
            }
             
            txbImportFile.Text = returnedFile;

        }

        private void btn_Import_Click(object sender, RoutedEventArgs e)
        {
            // The wait cursor is set first, so each early return below has to reset Cursor to null
            // to restore the window's default.
            this.Cursor = System.Windows.Input.Cursors.Wait;

            // This check uses the untrimmed text, so a box holding only spaces passes here and is
            // then rejected by File.Exists on the empty trimmed path.
            if (txbImportFile.Text == "")
            {
                Share.ShowMessageBox("Enter Import File", "Import Message", MessageBoxButton.OK, MessageBoxImage.Error);
                this.txbImportFile.Focus();

                this.Cursor =null;
                return;
            }

            // Check if the user passed an import file we do not have
            if (!File.Exists(txbImportFile.Text.Trim()))
            {
                Share.ShowMessageBox("Import File does not exist.", "Import Message", MessageBoxButton.OK, MessageBoxImage.Error);
                this.txbImportFile.Focus();
                this.Cursor = null;
                return;
            }

            ImportData.ImportFile(myImportGlobals, txbImportFile.Text.Trim(), ref this.pubfirstImportHIC, ref this.pubfirstImportLastname);
            this.Cursor = null;
        }

        #endregion

        #region Global KeyDown F1 - F10 Handlers **DO NOT DELETE ***
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            MDSQCT.HelperClasses.ClsGlobalHotKey.KeyF.RunF(e);
        }
        #endregion


    }
}
