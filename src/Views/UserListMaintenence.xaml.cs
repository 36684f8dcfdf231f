/*
 * User list window. The caller must call InitializeStartup after construction; it loads users from
 * QCDataConn into Lstv_Users and selects the first row. Add and Edit open a UsersMaintenance
 * dialog that shares a UserListItem with this window, and the list is reloaded with that item's
 * UserId afterwards. Delete removes the selected user through MDSSaveData, unless it is the
 * logged-on user, and then reloads.
 */
using System;
using System.Windows;
using System.Windows.Input;
using MDSQCT.DataModel;
using MDSQCT.HelperClasses;
using MDSQCT.Modules;

namespace MDSQCT.Views;

/// <summary>
/// Interaction logic for UserListMaintenence.xaml
/// </summary>

public partial class UserListMaintenence : Window
{
    /// <summary>
    /// Created with the window. Its QCDataConn and PubUserid drive every load, every save and the
    /// self-delete check.
    /// </summary>
    public Globals myUserGlobals = new Globals();
    public MDSData myMDSData = new MDSData();

    public UserListMaintenence()
    {
        InitializeComponent();
    }

    private void BtnClose_Click(object sender, RoutedEventArgs e)
    {
        Close();
    }

    public void InitializeStartup()
    {
        myMDSData.LoadUserData(myUserGlobals.QCDataConn, Lstv_Users, "", "");
        // Keeps any existing selection. The first row is selected only when the list has rows but
        // nothing is selected.
        if (Lstv_Users.Items.Count > 0 && Lstv_Users.SelectedItems.Count is 0)
        {
            Lstv_Users.SelectedIndex = 0;
            Lstv_Users.Focus();
        }
    }

    private void BtnDeleteUser_Click(object sender, RoutedEventArgs e)
    {
        UserListItem myUserListItem = new UserListItem();
        var myMessage = string.Empty;

        if (Lstv_Users.SelectedItems.Count is 0)
        {
            Share.ShowMessageBox("A User must be selected to delete.", "User Maintenance", MessageBoxButton.OK, MessageBoxImage.Error);
            Lstv_Users.Focus();
        }
        else
        {
            myUserListItem = (UserListItem)Lstv_Users.SelectedItem;
            // The comparison ignores case, so "admin" and "ADMIN" both count as the logged-on
            // user.
            if (myUserListItem.UserId.ToUpper() == myUserGlobals.PubUserid.ToUpper())
            {
                myMessage = "User Id " + myUserGlobals.PubUserid +
                                    " cannot be deleted. You are currently logged on as this user.";

                Share.ShowMessageBox(myMessage, "User Maintenance", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else
            {
                // The list is reloaded only when the delete reports success.
                if (MDSSaveData.DeleteUser(myUserGlobals.QCDataConn, myUserGlobals.PubUserid, myUserListItem.UserId))
                {
                    myMDSData.LoadUserData(myUserGlobals.QCDataConn, Lstv_Users, "", "");
                }
            }
        }
    }

    private void BtnAddUser_Click(object sender, RoutedEventArgs e)
    {
        UsersMaintenance myUserMaintForm = new UsersMaintenance();
        UserListItem myUserListItem = new UserListItem();

        myUserMaintForm.MyUserListItem = myUserListItem;
        // A blank UserId marks "nothing saved". UsersMaintenance writes the trimmed ID back only
        // after a successful save, so a cancel or a failed save leaves it empty and the reload is
        // skipped.
        myUserMaintForm.MyUserListItem.UserId = "";
        myUserMaintForm.MyUserListItem.UserAction = "add";
        myUserMaintForm.UserConnection = myUserGlobals.QCDataConn;
        myUserMaintForm.MyUserListItem.InsertUser = true;
        myUserMaintForm.Title = "Add User Window";
        myUserMaintForm.ShowDialog();
        if (myUserMaintForm.MyUserListItem.UserId != "")
        {
            myMDSData.LoadUserData(myUserGlobals.QCDataConn, Lstv_Users, myUserMaintForm.MyUserListItem.UserId, "");
        }
        myUserMaintForm = null;
    }

    private void BtnEditUser_Click(object sender, RoutedEventArgs e)
    {
        if (Lstv_Users.SelectedItems.Count is 0)
        {
            Share.ShowMessageBox("A User must be selected to edit.", "Edit User", MessageBoxButton.OK, MessageBoxImage.Error);
            Lstv_Users.Focus();
        }
        else
        {
            Users myOldUser = new Users();
            UsersMaintenance myUserMaintForm = new UsersMaintenance();
            // The selected row object itself is handed over, so UserAction and any saved UserId
            // are written straight into the list's item.
            myUserMaintForm.MyUserListItem = (UserListItem)Lstv_Users.SelectedItem;
            myUserMaintForm.MyUserListItem.UserAction = "edit";

            //*  Get the old user Data
            myOldUser.UserId = myUserMaintForm.MyUserListItem.UserId;
            // Reads the stored record into myOldUser by ref, because the password and rights are
            // taken from it rather than from the list item.
            MDSReadData.GetUserData(myUserGlobals.QCDataConn, ref myOldUser);

            myUserMaintForm.txbPassword.Text = myOldUser.Password;
            myUserMaintForm.txbFirstName.Text = myUserMaintForm.MyUserListItem.First_name;
            myUserMaintForm.txbLastName.Text = myUserMaintForm.MyUserListItem.Last_name;
            myUserMaintForm.txbPassword.Text = myOldUser.Password;
            myUserMaintForm.tbxUserID.Text = myUserMaintForm.MyUserListItem.UserId;
            myUserMaintForm.UserConnection = myUserGlobals.QCDataConn;
            myUserMaintForm.MyUserListItem.InsertUser = false;
            myUserMaintForm.Title = "Edit User " + myUserMaintForm.MyUserListItem.UserId;

            // Maps the rights letter to a radio button. Any other letter leaves all four
            // unchecked, and the dialog then refuses OK until one is picked.
            if (myOldUser.Rights == "A")
            {
                myUserMaintForm.radioAdministrator.IsChecked = true;
            }
            else if (myOldUser.Rights == "S")
            {
                myUserMaintForm.radioSupervisor.IsChecked = true;
            }
            else if (myOldUser.Rights == "R")
            {
                myUserMaintForm.radioReviewer.IsChecked = true;
            }
            else if (myOldUser.Rights == "V")
            {
                myUserMaintForm.radioView.IsChecked = true;
            }

            myUserMaintForm.ShowDialog();
            // Reloads whether the dialog was saved or cancelled, passing the item's UserId, which
            // may have changed.
            myMDSData.LoadUserData(myUserGlobals.QCDataConn, Lstv_Users, myUserMaintForm.MyUserListItem.UserId, "");
            myOldUser = null;
            myUserMaintForm = null;

        }

    }

    private void Window_KeyDown(object sender, KeyEventArgs e)
    {
        // Forwards every key press to the shared hotkey handler.
        ClsGlobalHotKey.KeyF.RunF(e);
    }
}
