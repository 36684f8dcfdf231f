/*
 * Holds the application paused until the user re-enters the password stored as PubPassword in the
 * window's Globals instance. OK accepts a match or reports an empty or wrong entry. The Closing
 * handler blocks every other way out until the box matches.
 */
using MDSQCT.HelperClasses;
using System.Windows;
using System;
using System.ComponentModel;

namespace MDSQCT.Views;



public partial class PauseWindow : Window
{
    /// <summary>
    /// Starts as a new instance; a caller can assign its own Globals before showing the window.
    /// </summary>
    public Globals myGlobals = new Globals();
    public PauseWindow()
    {
        InitializeComponent();
    }

    private void BtnOk_Click(object sender, RoutedEventArgs e)
    {
        // Both sides are trimmed, so surrounding spaces are ignored; case counts, as at login.
        // Setting DialogResult closes the window, and Window_Closing then lets it close.
        if (pwdbPassword.Password.Trim() == myGlobals.PubPassword.Trim())
        {
            this.DialogResult = true;
        }
        else if (pwdbPassword.Password.Trim() == "")
        {
            Share.ShowMessageBox("Password is Required.", "Message", MessageBoxButton.OK, MessageBoxImage.Error);
            pwdbPassword.Focus();
        }
        else
        {
            Share.ShowMessageBox("Invalid Password.", "Message", MessageBoxButton.OK, MessageBoxImage.Error);
            pwdbPassword.Focus();
        }
    }

    /// <summary>
    /// Runs for every close, title-bar button included; after a successful OK it repeats the same
    /// comparison, which passes.
    /// </summary>
    private void Window_Closing(object sender, CancelEventArgs e)
    {
        if (pwdbPassword.Password.Trim() == myGlobals.PubPassword.Trim())
        {
            e.Cancel = false;
        }
        else
        {
            Share.ShowMessageBox("To continue, enter the password and select OK.", "Message", MessageBoxButton.OK, MessageBoxImage.Error);
            pwdbPassword.Focus();
            e.Cancel = true;
        }
    }
}
