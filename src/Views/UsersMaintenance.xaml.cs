/*
 * Add/edit user dialog. The caller sets MyUserListItem and UserConnection before showing it. OK
 * checks, in order, for a user ID, a password and one rights choice. It then builds a Users record
 * from the trimmed fields and saves it with MDSSaveData.SaveUser. Only a successful save copies
 * the ID back into MyUserListItem and closes the dialog.
 */
using System;
using System.Windows;
using System.Windows.Input;
using MDSQCT.DataModel;
using MDSQCT.HelperClasses;
using MDSQCT.Modules;

namespace MDSQCT.Views;

/// <summary>
/// Interaction logic for UsersMaintenance.xaml
/// </summary>

public partial class UsersMaintenance : Window
{
    /// <summary>
    /// Shared with the opening window: UserAction is read from it and the saved UserId is written
    /// to it, so it must not be null when OK is clicked.
    /// </summary>
    public UserListItem MyUserListItem;
    public string UserConnection = "";

    public UsersMaintenance()
    {
        InitializeComponent();
    }

    private void BtnOK_Click(object sender, RoutedEventArgs e)
    {
        Users myUsers = new Users();
        var myInsertUser = false;
        
        if (tbxUserID.Text.Trim() == "")
        {
            Share.ShowMessageBox("Enter User ID (required)", "User Maintenance", MessageBoxButton.OK, MessageBoxImage.Error);
            tbxUserID.Focus();
        }
        else if (txbPassword.Text.Trim() == "")
        {
            Share.ShowMessageBox("Enter Password (required)", "User Maintenance", MessageBoxButton.OK, MessageBoxImage.Error);
            txbPassword.Focus();
        }
        else if (radioAdministrator.IsChecked == false
            && radioReviewer.IsChecked == false
            && radioSupervisor.IsChecked == false
            && radioView.IsChecked == false)
        {
            Share.ShowMessageBox("Authorization must be selected (required)", "User Maintenance", MessageBoxButton.OK, MessageBoxImage.Error);
            txbPassword.Focus();
        }
        else
        {
            myUsers.LASTNAME = txbLastName.Text.Trim();
            myUsers.FIRSTNAME = txbFirstName.Text.Trim();
            myUsers.UserId = tbxUserID.Text.Trim();
            myUsers.Password = txbPassword.Text.Trim();
            myUsers.UserAction = MyUserListItem.UserAction;
            // Checked in the fixed order A, S, R, V. The validation above ensures at least one is
            // set.
            if (radioAdministrator.IsChecked == true)
            {
                myUsers.Rights = "A";
            }
            else if (radioSupervisor.IsChecked == true)
            {
                myUsers.Rights = "S";
            }
            else if (radioReviewer.IsChecked == true)
            {
                myUsers.Rights = "R";
            }
            else if (radioView.IsChecked == true)
            {
                myUsers.Rights = "V";
            }
            // Exact, case-sensitive match: only "add" sets InsertUser, and any other action leaves
            // it false. The InsertUser value on MyUserListItem is not consulted.
            if (MyUserListItem.UserAction == "add")
            {
                myInsertUser = true;
            }
            myUsers.InsertUser = myInsertUser;

            // If the save fails, the dialog stays open with the entered values.
            if (MDSSaveData.SaveUser(UserConnection, myUsers))
            {
                MyUserListItem.UserId = myUsers.UserId;
                DialogResult = true;
            }
        }
    }

    private void BtnCancel_Click(object sender, RoutedEventArgs e)
    {
        // Closes only after the user confirms, leaving MyUserListItem.UserId as it was.
        if (Share.ShowYesNoMessageBox("Cancel?", "Cancel"))
        {
            DialogResult = false;
        }
    }

    private void radioReviewer_Checked(object sender, RoutedEventArgs e)
    {
    }

    private void Window_KeyDown(object sender, KeyEventArgs e)
    {
        ClsGlobalHotKey.KeyF.RunF(e);
    }

}
