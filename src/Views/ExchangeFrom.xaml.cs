/*
 * Lets the user choose an exchange file and load it into the QC database. The choose button opens
 * a file picker and writes the choice back into the text box. The exchange button checks that the
 * box names an existing file. It then passes the trimmed path, the connection string from
 * myExchangeFromGlobals and the two first-import fields by reference to
 * ExchangeData.Import_exchange_file.
 */
using MDSQCT.HelperClasses;
using MDSQCT.Modules;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MDSQCT.Views
{
    /// <summary>
    /// Interaction logic for ExchangeFrom.xaml
    /// </summary>
    public partial class ExchangeFrom : Window
    {
        /// <summary>
        /// Passed by reference to the import, which can replace these starting values.
        /// </summary>
        public string? pubfirstImportHIC = "!";
        public string? pubfirstImportLastname = "";
        /// <summary>
        /// A new Globals has null paths and connection strings, so the handlers depend on the
        /// values put here before they run.
        /// </summary>
        public Globals myExchangeFromGlobals = new();

        public ExchangeFrom()
        {
            InitializeComponent();
        }

        private void btn_Close_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void btn_Import_Click(object sender, RoutedEventArgs e)
        {
           
        }

        private void btn_ChooseFile_Click(object sender, RoutedEventArgs e)
        {
            string infilename = "";

            // With an empty box the picker starts from the exchange path; otherwise it starts from
            // the typed text.
            if (txbExchangeGetFile.Text.Trim() == "")
            {
                infilename = Share.PickFile("Exchange File", myExchangeFromGlobals.PubExchangePath, true);
            }
            else
            {
                infilename = Share.PickFile("Exchange From File", txbExchangeGetFile.Text, false);
            }

            txbExchangeGetFile.Text = infilename;
        }

        private void btn_ExchangeFrom_Click(object sender, RoutedEventArgs e)
        {
            this.Cursor = Cursors.Wait;

            // This test is not trimmed, so a box holding only spaces passes it; File.Exists then
            // fails on the empty trimmed path and the does-not-exist message appears.
            if (txbExchangeGetFile.Text == "")
            {
                Share.ShowMessageBox("Enter Exchange File to Get From", "Exchange File (Get From) Message", MessageBoxButton.OK, MessageBoxImage.Error);
                txbExchangeGetFile.Focus();
                this.Cursor = null;
                return;
            }
            else // update the database with this previous exchange file
            {
                if (File.Exists(txbExchangeGetFile.Text.Trim()) == false)
                {
                    Share.ShowMessageBox("Exchange File (Get From) does not exist.", "Import Message", MessageBoxButton.OK, MessageBoxImage.Error);
                    txbExchangeGetFile.Focus();
                    this.Cursor = null;
                    return;
                }

                ExchangeData.Import_exchange_file(myExchangeFromGlobals.QCDataConn, txbExchangeGetFile.Text.Trim(), ref pubfirstImportHIC, ref pubfirstImportLastname);
                this.Cursor = null;
                return;
            }
        }

        private void txbExchangeGetFile_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

    }
}
