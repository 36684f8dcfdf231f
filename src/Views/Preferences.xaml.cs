/*
 * Edits the backup, exchange, import and report folders and the font size held in a Globals
 * object, then saves them to the preferences XML file. The caller must set PrefGlobals and call
 * InitializeStartup before showing the window; that call fills the boxes and disables fields
 * according to user rights. Browse buttons pick folders through Share.PickFolder. OK validates the
 * enabled paths, writes the qualified paths back into PrefGlobals, saves them and closes.
 */
using MDSQCT.HelperClasses;
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;

namespace MDSQCT.Views;



/// <summary>
/// Interaction logic for Preferences.xaml
/// </summary>
public partial class Preferences : Window
{
    /// <summary>
    /// Not created here, so it stays null until the caller assigns it; every handler reads and
    /// writes settings through it.
    /// </summary>
    public Globals PrefGlobals;
    public XMLHelper myXMLHelper = new XMLHelper();
    public Preferences()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Must run after PrefGlobals is assigned. Rights "A" leave everything editable. Any other
    /// value disables the backup path, and "V" also disables the exchange, import and report paths.
    /// </summary>
    public void InitializeStartup()
    {
        tbx_backup.Text = PrefGlobals.PubBackupPath;
         tbx_exchange.Text = PrefGlobals.PubExchangePath;
        tbx_import.Text = PrefGlobals.PubImportPath;
        tbx_report.Text = PrefGlobals.PubReportPath;
        // Offers sizes 8 through 24 inclusive, 17 entries; a stored font size outside that range
        // matches no item, so nothing is selected and OK leaves PubFontSize unchanged.
        for (int i = 8; i <= 24; i++)
        {
            lstFontSize.Items.Add(i);
        }
        lstFontSize.SelectedItem = PrefGlobals.PubFontSize;
        if (PrefGlobals.PubRights != "A")
        {
            tbx_backup.IsEnabled = false;
            lbl_backup.IsEnabled = false;
            if(PrefGlobals.PubRights == "V")
            {
                tbx_backup.IsEnabled = false;
                tbx_exchange.IsEnabled = false;
                tbx_import.IsEnabled = false;
                tbx_report.IsEnabled = false;
                lbl_exchange.IsEnabled = false;
                lbl_import.IsEnabled = false;
                lbl_report.IsEnabled = false;
            }
        }
            
}

    /// <summary>
    /// Shows static help text only and changes no settings.
    /// </summary>
    private void btn_fonthelp_Click(object sender, RoutedEventArgs e)
    {
        string msg = "This feature changes the font size for all of the windows objects except the following:\n\n";
        msg = msg + "Windows Title Bar: Defaults to Windows Operating System Font\n";
        msg = msg + "Windows Menu: Defaults to Windows Operating System Font\n\n";
        msg = msg + "To change Windows font settings contact your system administrator or (if available) go to Start, Settings, Control Panel, Display options and select the Appearance Tab and then select the Advanced Button.  You can then select the object type and change the font to what you require.\n\n";
        MessageBox.Show(msg, "Options - Font Help", MessageBoxButton.OK, MessageBoxImage.Information);
    }

    /// <summary>
    /// Asks for confirmation first; closing here discards edits because PrefGlobals is only changed
    /// in the OK handler.
    /// </summary>
    private void btn_cancel_Click(object sender, RoutedEventArgs e)
    {
        if (Share.ShowYesNoMessageBox("Are you sure you want to cancel?", "Cancel"))
        {
            Close();
        }
    }

    /// <summary>
    /// When the box is empty, browsing starts at the saved exchange path if it is set and exists on
    /// disk, otherwise at the application path; when the box has text, browsing starts there.
    /// Whatever PickFolder returns replaces the box text in every case. The backup, import and
    /// report buttons follow the same pattern.
    /// </summary>
    private void btn_exchange_Click(object sender, RoutedEventArgs e)
    {
        var msg = "";
        if (tbx_exchange.Text == "")
        {
            if (!string.IsNullOrEmpty(PrefGlobals.PubExchangePath) && Directory.Exists(Share.QualifyPath(PrefGlobals.PubExchangePath)))
            {
                msg = Share.PickFolder("Exchange Path,", Share.QualifyPath(PrefGlobals.PubExchangePath), true);
            }
            else
                msg = Share.PickFolder("Exchange Path,", Share.QualifyPath(PrefGlobals.PubAppPath), true);
        }
        else
        {
            msg = Share.PickFolder("Exchange Path,", tbx_exchange.Text, false);
        }

        tbx_exchange.Text = msg;
    }

    private void btn_backup_Click(object sender, RoutedEventArgs e)
    {
        var msg = "";
        if (tbx_backup.Text == "")
        {
            if (!string.IsNullOrEmpty(PrefGlobals.PubBackupPath) && Directory.Exists(Share.QualifyPath(PrefGlobals.PubBackupPath)))
                msg = Share.PickFolder("Backup Path,", Share.QualifyPath(PrefGlobals.PubBackupPath), true);
            else
                msg = Share.PickFolder("Backup Path,", Share.QualifyPath(PrefGlobals.PubAppPath), true);
        }
        else
        {
            msg = Share.PickFolder("Backup Path,", tbx_backup.Text, false);
        }

        tbx_backup.Text = msg;
    }

    private void btn_import_Click(object sender, RoutedEventArgs e)
    {
        var msg = "";
        if (tbx_import.Text == "")
        {
            if (!string.IsNullOrEmpty(PrefGlobals.PubImportPath) && Directory.Exists(Share.QualifyPath(PrefGlobals.PubImportPath)))
                msg = Share.PickFolder("Import Path,", Share.QualifyPath(PrefGlobals.PubImportPath), true);
            else
                msg = Share.PickFolder("Import Path,", Share.QualifyPath(PrefGlobals.PubAppPath), true);
        }
        else
        {
            msg = Share.PickFolder("Import Path,", tbx_import.Text, false);
        }

        tbx_import.Text = msg;
    }

    private void btn_report_Click(object sender, RoutedEventArgs e)
    {
        var msg = "";
        if (tbx_report.Text == "")
        {
            if (!string.IsNullOrEmpty(PrefGlobals.PubReportPath) && Directory.Exists(Share.QualifyPath(PrefGlobals.PubReportPath)))
                msg = Share.PickFolder("Report Path,", Share.QualifyPath(PrefGlobals.PubReportPath), true);
            else
                msg = Share.PickFolder("Report Path,", Share.QualifyPath(PrefGlobals.PubAppPath), true);
        }
        else
        {
            msg = Share.PickFolder("Report Path,", tbx_report.Text, false);
        }

        tbx_report.Text = msg;
    }

    /// <summary>
    /// Validation mirrors the rights used in InitializeStartup: backup is checked only for "A", and
    /// exchange, import and report for every right except "V". The first empty or missing folder
    /// shows an error, focuses its box and returns, so nothing is saved until all checked paths
    /// pass.
    /// </summary>
    private void btn_ok_Click(object sender, RoutedEventArgs e)
    {
        if (PrefGlobals.PubRights == "A")
        {
            if (tbx_backup.Text.Trim() == "")
            {
                Share.ShowMessageBox("Enter Backup Path", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                tbx_backup.Focus();
                return;
            }

            // Checks the trimmed text, while the value saved below is QualifyPath of the untrimmed
            // text.
            if (!Directory.Exists(tbx_backup.Text.Trim()))
            {
                Share.ShowMessageBox("Backup Path does not exist", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                tbx_backup.Focus();
                return;
            }
        }

        if (PrefGlobals.PubRights != "V")
        {
            if (tbx_exchange.Text.Trim() == "")
            {
                Share.ShowMessageBox("Enter Exchange Path", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                tbx_exchange.Focus();
                return;
            }

            if (!Directory.Exists(tbx_exchange.Text.Trim()))
            {
                Share.ShowMessageBox("Exchange Path does not exist", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                tbx_exchange.Focus();
                return;
            }

            if (tbx_import.Text.Trim() == "")
            {
                Share.ShowMessageBox("Enter Import Path", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                tbx_import.Focus();
                return;
            }

            if (!Directory.Exists(tbx_import.Text.Trim()))
            {
                Share.ShowMessageBox("Import Path does not exist", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                tbx_import.Focus();
                return;
            }

            if (tbx_report.Text.Trim() == "")
            {
                Share.ShowMessageBox("Enter Report Path", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                tbx_report.Focus();
                return;
            }

            if (!Directory.Exists(tbx_report.Text.Trim()))
            {
                Share.ShowMessageBox("Import Report does not exist", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                tbx_report.Focus();
                return;
            }
        }
            if (PrefGlobals.PubRights == "A")
                PrefGlobals.PubBackupPath = Share.QualifyPath(tbx_backup.Text);

        if (PrefGlobals.PubRights != "V")
        {
            PrefGlobals.PubExchangePath = Share.QualifyPath(tbx_exchange.Text);
            PrefGlobals.PubImportPath = Share.QualifyPath(tbx_import.Text);
        }
            // Saved for every right, including "V", where the report box is disabled and was not
            // checked above.
            PrefGlobals.PubReportPath = Share.QualifyPath(tbx_report.Text);

            if (lstFontSize.SelectedItem != null)
            {
                // The cast holds because the list items are the ints added in InitializeStartup.
                PrefGlobals.PubFontSize = (int)lstFontSize.SelectedItem;
            }

            //Save to xml file
            myXMLHelper.WritePreferencesXML(PrefGlobals, PrefGlobals.PubPreference_File);

        // Reached only after the XML write returns; if that call throws, the window stays open.
        Close();
    }





    private void PreferencesWindow_KeyDown(object sender, KeyEventArgs e)
    {
        // Key presses go to the shared hot-key handler, which the report browser also uses.
        ClsGlobalHotKey.KeyF.RunF(e);
    }
}
