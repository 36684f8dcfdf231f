/*
 * A WPF dialog that adds or edits a named filter, which has a description, a list of items keyed
 * by export order and a list of screens keyed by description, each list with an include or exclude
 * mode. The caller sets Pubfiltertype, Pubfiltername and Pubfilterid, then calls InitializeSetup
 * before showing the window. InitializeSetup picks the dictionary connection and table from the
 * filter type and, when editing, loads the stored filter into both list views. The add buttons
 * open child dialogs seeded with the current list as a semicolon-joined string, then reload the
 * list from the merged string; the delete buttons remove the selected rows from the shared
 * collections and renumber them. OK validates the form, builds "INCLUDE;" or "EXCLUDE;" prefixed
 * strings and saves them through MDSSaveData.AddUpdateFilters. On success it writes the name, and
 * for a new filter the id, back into the public fields for the caller.
 */
using MDSQCT.DataModel;
using MDSQCT.HelperClasses;
using MDSQCT.Modules;
using MDSQCT.UserControls;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MDSQCT.Views
{
    /// <summary>
    /// Interaction logic for FilterEdit.xaml
    /// </summary>
    public partial class FilterEdit
    {
        /// <summary>
        /// Supplies the connection strings and table names used by every database call here; it is
        /// passed by ref to AddUpdateFilters and handed to both child add dialogs.
        /// </summary>
        public Globals MyFilEdtGlobals = new Globals();
        /// <summary>
        /// Id of the filter being edited, used to read the stored data. After a successful add it
        /// is overwritten with the value AddUpdateFilters returns in myTableName.
        /// </summary>
        public string Pubfilterid;
        /// <summary>
        /// A null or empty value from the caller puts the dialog in add mode. After a successful OK
        /// it holds the trimmed name that was saved.
        /// </summary>
        public string Pubfiltername;
        /// <summary>
        /// Type code that selects the dictionary source in InitializeSetup and is passed to every
        /// load, save and child dialog.
        /// </summary>
        public string Pubfiltertype;
        /// <summary>
        /// Set only by InitializeSetup; it decides whether OK runs the duplicate-name checks and
        /// whether Pubfilterid is written back.
        /// </summary>
        public bool Pubfilteradd;
        /// <summary>
        /// Together with PubDictTable this stays unset until InitializeSetup runs, so the add
        /// buttons and the save rely on that call having been made first.
        /// </summary>
        public string PubDictConn;
        public string PubDictTable;
        /// <summary>
        /// Backing collection for the items list view: the load helper fills it by ref, and the
        /// delete handler edits it in place.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<FilterEditFieldsList> FilterEditFieldList;
        /// <summary>
        /// Backing collection for the screens list view, filled and edited the same way as the
        /// items collection.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<FilterEditScreensList> FilterEditScreenList;

        public FilterEdit()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Returns false only when the stored filter cannot be read in edit mode, and true
        /// otherwise. It must run after the public fields are set and before the window is shown.
        /// </summary>
        public bool InitializeSetup()
        {
            string myFilterDesc = string.Empty;
            string myFieldNames = string.Empty;
            string myScreenNames = string.Empty;
            int myItems = 0;

            // Types MDS30 and SWB30, and their _1 to _9 suffixes, all share MDSDictTable30_1_16_0;
            // the _10, _11 and _12 suffixes each get their own table. For example, "SWB30_11"
            // gives MDSDictConn with MDSDictTable30_3_01_2. "MDS" uses MDSDictTable. Any other
            // value, including null or "SWB", falls through to SWBDictConn and SWBDictTable.
            if (Pubfiltertype == "MDS")
            {
                PubDictConn = MyFilEdtGlobals.MDSDictConn;
                PubDictTable = MyFilEdtGlobals.MDSDictTable;
            }
            else if (Pubfiltertype == "MDS30" || Pubfiltertype == "SWB30")
            {
                PubDictConn = MyFilEdtGlobals.MDSDictConn;
                PubDictTable = MyFilEdtGlobals.MDSDictTable30_1_16_0;
            }
            else if (Pubfiltertype == "MDS30_1" || Pubfiltertype == "SWB30_1")
            {
                PubDictConn = MyFilEdtGlobals.MDSDictConn;
                PubDictTable = MyFilEdtGlobals.MDSDictTable30_1_16_0;
            }
            else if (Pubfiltertype == "MDS30_2" || Pubfiltertype == "SWB30_2")
            {
                PubDictConn = MyFilEdtGlobals.MDSDictConn;
                PubDictTable = MyFilEdtGlobals.MDSDictTable30_1_16_0;
            }
            else if (Pubfiltertype == "MDS30_3" || Pubfiltertype == "SWB30_3")
            {
                PubDictConn = MyFilEdtGlobals.MDSDictConn;
                PubDictTable = MyFilEdtGlobals.MDSDictTable30_1_16_0;
            }
            else if (Pubfiltertype == "MDS30_4" || Pubfiltertype == "SWB30_4")
            {
                PubDictConn = MyFilEdtGlobals.MDSDictConn;
                PubDictTable = MyFilEdtGlobals.MDSDictTable30_1_16_0;
            }
            else if (Pubfiltertype == "MDS30_5" || Pubfiltertype == "SWB30_5")
            {
                PubDictConn = MyFilEdtGlobals.MDSDictConn;
                PubDictTable = MyFilEdtGlobals.MDSDictTable30_1_16_0;
            }
            else if (Pubfiltertype == "MDS30_6" || Pubfiltertype == "SWB30_6")
            {
                PubDictConn = MyFilEdtGlobals.MDSDictConn;
                PubDictTable = MyFilEdtGlobals.MDSDictTable30_1_16_0;
            }
            else if (Pubfiltertype == "MDS30_7" || Pubfiltertype == "SWB30_7")
            {
                PubDictConn = MyFilEdtGlobals.MDSDictConn;
                PubDictTable = MyFilEdtGlobals.MDSDictTable30_1_16_0;
            }
            else if (Pubfiltertype == "MDS30_8" || Pubfiltertype == "SWB30_8")
            {
                PubDictConn = MyFilEdtGlobals.MDSDictConn;
                PubDictTable = MyFilEdtGlobals.MDSDictTable30_1_16_0;
            }
            else if (Pubfiltertype == "MDS30_9" || Pubfiltertype == "SWB30_9")
            {
                PubDictConn = MyFilEdtGlobals.MDSDictConn;
                PubDictTable = MyFilEdtGlobals.MDSDictTable30_1_16_0;
            }
            else if (Pubfiltertype == "MDS30_10" || Pubfiltertype == "SWB30_10")
            {
                PubDictConn = MyFilEdtGlobals.MDSDictConn;
                PubDictTable = MyFilEdtGlobals.MDSDictTable30_3_01_1;
            }
            else if (Pubfiltertype == "MDS30_11" || Pubfiltertype == "SWB30_11")
            {
                PubDictConn = MyFilEdtGlobals.MDSDictConn;
                PubDictTable = MyFilEdtGlobals.MDSDictTable30_3_01_2;
            }
            else if (Pubfiltertype == "MDS30_12" || Pubfiltertype == "SWB30_12")
            {
                PubDictConn = MyFilEdtGlobals.MDSDictConn;
                PubDictTable = MyFilEdtGlobals.MDSDictTable30_3_10_2;
            }
            else
            {
                PubDictConn = MyFilEdtGlobals.SWBDictConn;
                PubDictTable = MyFilEdtGlobals.SWBDictTable;
            }

            // Add or edit mode depends only on whether a name was supplied. The window title is
            // prefixed to match the mode.
            if (String.IsNullOrEmpty(Pubfiltername))
            {
                Pubfilteradd = true;
                Title = "Add " + Title;
            }
            else
            {
                Pubfilteradd = false;
                Title = "Edit " + Title;
                // In edit mode the name cannot be changed, so OK saves under the same name that
                // was loaded.
                TbxName.IsReadOnly = true;
                TbxName.Text = Pubfiltername;
                // Reads the description and the stored item and screen strings by id. On failure
                // the method returns before any list is filled or the description is shown.
                if (!MDSReadData.GetFilterData(Pubfilterid, "", ref myFilterDesc, ref myFieldNames, ref myScreenNames, MyFilEdtGlobals.QCDataConn))
                {
                    return false;
                }
                TbxFilterDesc.Text = myFilterDesc;
            }

            // Check to see if there are any items
            myItems = MDSReadData.GetItemLengths(Pubfiltertype, "INCLUDE;99999;", PubDictConn, PubDictTable, "NOT");

            // Only edit mode preloads the lists. An empty stored string leaves that list empty and
            // both of its checkboxes unticked.
            if (!Pubfilteradd)
            {
                if (!string.IsNullOrEmpty(myFieldNames))
                {
                    // The stored string starts with its mode word. Anything that does not begin
                    // with "INCLUDE" is treated as exclude, so "EXCLUDE;12;40;" ticks the Exclude
                    // box.
                    if (myFieldNames.IndexOf("INCLUDE") == 0)
                    {
                        CbxFieldInclude.IsChecked = true;
                    }
                    else
                    {
                        CbxFieldExclude.IsChecked = true;
                    }
                    // The whole prefixed string is passed in, and the helper fills both the list
                    // view and FilterEditFieldList by ref.
                    MDSLoadData.LoadFilterFieldData(Pubfiltertype, ref LstvFieldItems, ref FilterEditFieldList, myFieldNames, false, PubDictConn, PubDictTable, "");
                }

                if (!string.IsNullOrEmpty(myScreenNames))
                {
                    // Same mode test as for items: a screen string that does not start with
                    // "INCLUDE" ticks Exclude.
                    if (myScreenNames.IndexOf("INCLUDE") == 0)
                    {
                        CbxScreenInclude.IsChecked = true;
                    }
                    else
                    {
                        CbxScreenExclude.IsChecked = true;
                    }
                    MDSLoadData.LoadFilterScreenData(Pubfiltertype, ref LstvScreenItems, ref FilterEditScreenList, myScreenNames, PubDictConn, PubDictTable, "");
                }
            }

            return true;
        }

        /// <summary>
        /// Cancel leaves every public field as it was, so nothing reaches the caller.
        /// </summary>
        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// Each validation failure shows a message and returns with the dialog still open and all
        /// edits intact. Only a successful save closes the window.
        /// </summary>
        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            string myFieldNamesIn = string.Empty;
            string myFieldNames = string.Empty;
            string myScreenNamesIn = string.Empty;
            string myScreenNames = string.Empty;
            string myItemDescription = string.Empty;
            string myTableName = string.Empty;
            string myFilterTableActionType = string.Empty;

            FilterEditFieldsList myItemFields = new FilterEditFieldsList();
            FilterEditScreensList myScreenFields = new FilterEditScreensList();

            // The name is trimmed first, so a name made only of spaces counts as empty.
            if (String.IsNullOrEmpty(TbxName.Text.Trim()))
            {
                Share.ShowMessageBox("A filter name must be entered.", "Filter Error", MessageBoxButton.OK, MessageBoxImage.Error);
                TbxName.Focus();
            }
            else if (String.IsNullOrEmpty(TbxName.Text.Trim()))
            {
                Share.ShowMessageBox("A filter name must be entered.", "Filter Error", MessageBoxButton.OK, MessageBoxImage.Error);
                TbxName.Focus();
            }
            else
            {
                // Duplicate checks run only in add mode, in this order: reserved names in the QC
                // data, then user names in the QC data, then names in the dictionary connection. A
                // lookup that returns "ERROR" stops OK without showing a message here. A non-empty
                // description means the name is already taken.
                if (Pubfilteradd)
                {
                    // Get the filter description - Reserved
                    myItemDescription = MDSReadData.GetSingleValue(MyFilEdtGlobals.QCDataConn, "select description from filters where do_not_let_user_change<>0 and name " +
                        Share.NullSearch(TbxName.Text.Trim()), myFilterTableActionType);

                    if (myItemDescription == "ERROR")
                    {
                        return;
                    }

                    if (!string.IsNullOrEmpty(myItemDescription))
                    {
                        Share.ShowMessageBox("Filter name " + TbxName.Text.Trim() + " cannot be used.  It already exists as a reserved filter name.",
                            "Filter Error", MessageBoxButton.OK, MessageBoxImage.Error);
                        TbxName.Focus();
                        return;
                    }

                    // Get the filter description - NOT Reserved
                    myItemDescription = MDSReadData.GetSingleValue(MyFilEdtGlobals.QCDataConn, "select description from filters where do_not_let_user_change=0 and name " +
                        Share.NullSearch(TbxName.Text.Trim()), myFilterTableActionType);

                    if (myItemDescription == "ERROR")
                    {
                        return;
                    }

                    if (!string.IsNullOrEmpty(myItemDescription))
                    {
                        Share.ShowMessageBox("Filter name " + TbxName.Text.Trim() + " cannot be used.  It already exists.",
                            "Filter Error", MessageBoxButton.OK, MessageBoxImage.Error);
                        TbxName.Focus();
                        return;
                    }

                    // Get the filter description - return if there is a data error
                    myItemDescription = MDSReadData.GetSingleValue(PubDictConn, "select description from filters where name " +
                        Share.NullSearch(TbxName.Text.Trim()), myFilterTableActionType);

                    if (myItemDescription == "ERROR")
                    {
                        return;
                    }

                    if (!string.IsNullOrEmpty(myItemDescription))
                    {
                        Share.ShowMessageBox("Filter name " + TbxName.Text.Trim() + " cannot be used.  It already exists as a reserved filter name.",
                            "Filter Error", MessageBoxButton.OK, MessageBoxImage.Error);
                        TbxName.Focus();
                        return;
                    }
                }

                // The description is required in both modes. It is checked after the name, so in
                // add mode a taken name is reported first.
                if (String.IsNullOrEmpty(TbxFilterDesc.Text.Trim()))
                {
                    Share.ShowMessageBox("A filter description must be entered.", "Filter Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    TbxFilterDesc.Focus();
                    return;
                }

                // Rules for each list: a non-empty list needs one of its two checkboxes ticked,
                // and an empty list must have both unticked. The Checked handlers below clear the
                // partner box, so at most one box per pair is ticked through the UI.
                if (LstvFieldItems.Items.Count > 0 && CbxFieldExclude.IsChecked == false && CbxFieldInclude.IsChecked == false)
                {
                    Share.ShowMessageBox("The Include Items checkbox or Exclude Items checkbox must be selected when there are items in the Items list.",
                        "Filter Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                
                if (LstvFieldItems.Items.Count == 0 && (CbxFieldInclude.IsChecked == true))
                {
                    Share.ShowMessageBox("The Include Items checkbox cannot be selected when there are no items in the Items list.",
                        "Filter Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                
                if (LstvFieldItems.Items.Count == 0 && (CbxFieldExclude.IsChecked == true))
                {
                    Share.ShowMessageBox("The Exclude Items checkbox cannot be selected when there are no items in the Items list.",
                        "Filter Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                if (LstvScreenItems.Items.Count > 0 && CbxScreenExclude.IsChecked == false && CbxScreenInclude.IsChecked == false)
                {
                    Share.ShowMessageBox("The Include Screens checkbox or Exclude Screens checkbox must be selected when there are items in the Screens list.",
                        "Filter Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                
                if (LstvScreenItems.Items.Count == 0 && (CbxScreenInclude.IsChecked == true))
                {
                    Share.ShowMessageBox("The Include Screens checkbox cannot be selected when there are no items in the Screens list.",
                        "Filter Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                
                if (LstvScreenItems.Items.Count == 0 && (CbxScreenExclude.IsChecked == true))
                {
                    Share.ShowMessageBox("The Exclude Screens checkbox cannot be selected when there are no items in the Screens list.",
                        "Filter Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                // A filter may hold only items or only screens, but not neither.
                if (LstvFieldItems.Items.Count ==0 && LstvScreenItems.Items.Count == 0)
                {
                    Share.ShowMessageBox("At least one Item or one Screen must be Included/Excluded in a filter.", 
                        "Filter Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                // Get the list of screens
                for (int i = 0; i <= LstvScreenItems.Items.Count - 1; i++)
                {
                    myScreenFields = LstvScreenItems.Items[i] as FilterEditScreensList;
                    myScreenNames = myScreenNames + myScreenFields.ScreenDescription + ";";
                }

                // Get the list of items and the exported order
                for (int i = 0; i <= LstvFieldItems.Items.Count - 1; i++)
                {
                    myItemFields = LstvFieldItems.Items[i] as FilterEditFieldsList;
                    myFieldNames = myFieldNames + myItemFields.FieldExportOrder + ";";
                }

                // The mode word is added only when the list is non-empty, so an empty list is
                // saved as an empty string. Validation has already ensured one box is ticked, so
                // an unticked Include here means Exclude.
                if (!string.IsNullOrEmpty(myScreenNames))
                {
                    myScreenNamesIn = CbxScreenInclude.IsChecked == true ? "INCLUDE;" + myScreenNames : "EXCLUDE;" + myScreenNames;
                }

                if (!string.IsNullOrEmpty(myFieldNames))
                {
                    // For example, items 12 and 40 with Exclude ticked become "EXCLUDE;12;40;".
                    myFieldNamesIn = CbxFieldInclude.IsChecked == true ? "INCLUDE;" + myFieldNames : "EXCLUDE;" + myFieldNames;
                }

                // Update the filter record and possibly delete and insert
                FilterMaintenanceItem myFiltItem = new FilterMaintenanceItem();
                // AddFilterRecord carries the add or edit mode into the save, together with the
                // trimmed name, the description, both prefixed strings and the type.
                myFiltItem.FilterDescription = TbxFilterDesc.Text.Trim();
                myFiltItem.FilterName = TbxName.Text.Trim();
                myFiltItem.FieldnameListString = myFieldNamesIn;
                myFiltItem.ScreenListString = myScreenNamesIn;
                myFiltItem.Pubtype = Pubfiltertype;
                myFiltItem.AddFilterRecord = Pubfilteradd;

                // If the save fails the dialog stays open. myTableName is filled by ref and is
                // read only in add mode.
                if (!MDSSaveData.AddUpdateFilters(ref MyFilEdtGlobals, ref myFiltItem, ref myTableName))
                {
                    return;
                }

                // Written back only after a successful save, so the caller sees the saved name.
                Pubfiltername = TbxName.Text.Trim();


                if (Pubfilteradd)
                {
                    Pubfilterid = myTableName;
                }
               
                // Close is called without setting DialogResult.
                Close();
            }
        }

        /// <summary>
        /// Passes the current items to the child dialog as a semicolon-joined string of export
        /// orders. When the child returns a non-empty PubNewfilter_fieldnames, it is appended and
        /// the whole list is reloaded. For example, an existing "12;" plus a returned "40;" reloads
        /// from "INCLUDE;12;40;". The prefix only feeds the loader and does not change the
        /// checkboxes.
        /// </summary>
        private void BtnAddField_Click(object sender, RoutedEventArgs e)
        {
            string myExportOrder = string.Empty;
            string myNewFilterFieldnames = string.Empty;

            FilterEditFieldsList myItemFields = new FilterEditFieldsList(); 
            FilterAddFieldItem myItems = new FilterAddFieldItem();
            myItems.PubFilterType = Pubfiltertype; 
            myItems.PubDictConn = PubDictConn; 
            myItems.PubDictTable = PubDictTable; 
            myItems.myFilterAddGlobals = MyFilEdtGlobals;

            if (LstvFieldItems.Items.Count > 0)
            {
                for (int i = 0; i <= LstvFieldItems.Items.Count - 1; i++)
                {
                    myItemFields = LstvFieldItems.Items[i] as FilterEditFieldsList;
                    myExportOrder = myExportOrder + myItemFields.FieldExportOrder + ";";
                }
            }

            myItems.PubFilterFieldnames = myExportOrder;
            myItems.PubFilterType = Pubfiltertype;
            myItems.PubDictConn = PubDictConn;
            myItems.PubDictTable = PubDictTable;
            myItems.InitializeSetup();
            myItems.ShowDialog();

            myNewFilterFieldnames = myItems.PubNewfilter_fieldnames;
            myItems = null;

            // An empty result, such as when the child adds nothing, leaves the list untouched.
            if (!string.IsNullOrEmpty(myNewFilterFieldnames))
            {
                myExportOrder = "INCLUDE;" + myExportOrder + myNewFilterFieldnames;
                MDSLoadData.LoadFilterFieldData(Pubfiltertype, ref LstvFieldItems, ref FilterEditFieldList, myExportOrder, false, PubDictConn, PubDictTable, string.Empty);
            }
        }

        /// <summary>
        /// Collects the export orders of the selected rows, removes every matching row from
        /// FilterEditFieldList, renumbers the rest from 1 and rebinds the view. Any exception is
        /// shown in a message box instead of being thrown.
        /// </summary>
        private void BtnDeleteField_Click(object sender, RoutedEventArgs e)
        {
            int i = 0;
            string mySelectedItems = string.Empty;
            System.Collections.ObjectModel.ObservableCollection<FilterEditFieldsList> myFilterEditItems;
            FilterEditFieldsList myItemFields = new FilterEditFieldsList();

            try
            {
                if (LstvFieldItems.SelectedItems.Count == 0)
                {
                    Share.ShowMessageBox("You must select one or more items to delete.", "Edit Filter Items Message", MessageBoxButton.OK, MessageBoxImage.Error);
                    LstvFieldItems.Focus();
                    return;
                }

                myFilterEditItems = FilterEditFieldList;

                // The leading ";" wraps every key on both sides, so Contains matches whole entries
                // only. For example, with ";4;" selected, a row with export order 14 is tested as
                // ";14;" and is not removed.
                mySelectedItems = ";";

                foreach (FilterEditFieldsList items in LstvFieldItems.SelectedItems)
                {
                    mySelectedItems = mySelectedItems + items.FieldExportOrder + ";";
                }

                for (i = 0; i <= myFilterEditItems.Count - 1; i++)
                {
                    myItemFields = myFilterEditItems[i];
                    if (mySelectedItems.Contains(";" + myItemFields.FieldExportOrder + ";"))
                    {
                        myFilterEditItems.Remove(myItemFields);
                        // Removing a row shifts the later rows down one place, so stepping i back
                        // re-examines the same index. Without this, the row after each removed one
                        // would be skipped.
                        i--;
                    }
                }

                // Renumbers the remaining rows in order: rows 1, 2 and 3 with row 2 deleted become
                // 1 and 2.
                for (i = 0; i <= myFilterEditItems.Count - 1; i++)
                {
                    myItemFields = myFilterEditItems[i];
                    myItemFields.ListRowNumber = i + 1;
                    myFilterEditItems[i] = myItemFields;
                }

                FilterEditFieldList = myFilterEditItems;
                // Refresh makes the view re-read every row, so the new row numbers appear without
                // relying on change notification from the rows.
                LstvFieldItems.ItemsSource = FilterEditFieldList;
                LstvFieldItems.Items.Refresh();
            }
            catch (Exception ex)
            {
                Share.ShowMessageBox("An error occurred in Delte Field Item: " + ex.Message, "Delete Field Item Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Works like the item delete but matches rows by ScreenDescription, using the same
        /// ";"-wrapped whole-entry test and the same step-back on removal.
        /// </summary>
        private void BtnDeleteScreen_Click(object sender, RoutedEventArgs e)
        {
            int i = 0;
            string mySelectedItems = string.Empty;
            FilterEditScreensList myScreenFields = new FilterEditScreensList();

            if (LstvScreenItems.SelectedItems.Count == 0)
            {
                Share.ShowMessageBox("You must select one or more screens to delete.", "Edit Filter Screen Message", MessageBoxButton.OK, MessageBoxImage.Error);
                LstvScreenItems.Focus();
                return;
            }

            System.Collections.ObjectModel.ObservableCollection<FilterEditScreensList> myFilterEditScreens;
            myFilterEditScreens = FilterEditScreenList;

            mySelectedItems = ";";

            foreach (FilterEditScreensList items in LstvScreenItems.SelectedItems)
            {
                mySelectedItems = mySelectedItems + items.ScreenDescription + ";";
            }

            // Stepping i back after a removal keeps the loop from skipping the row that moves into
            // the freed index.
            for (i = 0; i <= myFilterEditScreens.Count - 1; i++)
            {
                myScreenFields = myFilterEditScreens[i];
                if (mySelectedItems.Contains(";" + myScreenFields.ScreenDescription + ";"))
                {
                    myFilterEditScreens.Remove(myScreenFields);
                    i--;
                }
            }

            // The screen rows are renumbered from 1, just as the item rows are.
            for (i = 0; i <= myFilterEditScreens.Count - 1; i++)
            {
                myScreenFields = myFilterEditScreens[i];
                myScreenFields.ListRowNumber = i + 1;
                myFilterEditScreens[i] = myScreenFields;
            }

            FilterEditScreenList = myFilterEditScreens;
            LstvScreenItems.ItemsSource = FilterEditScreenList;
            LstvScreenItems.Items.Refresh();
        }

        /// <summary>
        /// Passes the current screen descriptions to the child dialog. When it returns a non-empty
        /// PubNewfilter_Screennames, the list is reloaded from "INCLUDE;" plus the old names and
        /// the new ones.
        /// </summary>
        private void BtnAddScreen_Click(object sender, RoutedEventArgs e)
        {
            string myScreenNames = string.Empty;
            string myNewFilterScreennames = string.Empty;
            FilterEditScreensList myScreenFields = new FilterEditScreensList();

            FilterAddScreenItem myScreens = new FilterAddScreenItem
            {
                myFilterAddGlobals = MyFilEdtGlobals
            };

            if (LstvScreenItems.Items.Count > 0)
            {
                for (int i = 0; i <= LstvScreenItems.Items.Count - 1; i++)
                {
                    myScreenFields = LstvScreenItems.Items[i] as FilterEditScreensList;
                    myScreenNames = myScreenNames + myScreenFields.ScreenDescription + ";";
                }
            }

            myScreens.PubFilterScreennames = myScreenNames;
            myScreens.PubFilterType = Pubfiltertype;
            myScreens.PubDictConn = PubDictConn;
            myScreens.PubDictTable = PubDictTable;
            myScreens.InitializeSetup();
            myScreens.ShowDialog();
            myNewFilterScreennames = myScreens.PubNewfilter_Screennames;
            myScreens = null;

            // Nothing is reloaded when the child returns an empty string.
            if (!string.IsNullOrEmpty(myNewFilterScreennames))
            {
                myNewFilterScreennames = "INCLUDE;" + myScreenNames + myNewFilterScreennames;
                MDSLoadData.LoadFilterScreenData(Pubfiltertype, ref LstvScreenItems, ref FilterEditScreenList, myNewFilterScreennames, PubDictConn, PubDictTable, string.Empty);
            }
        }

        /// <summary>
        /// Ticking one box of a pair clears its partner, so each pair behaves like radio buttons
        /// that can also both be unticked. The null check covers a three-state IsChecked.
        /// </summary>
        private void CbxFieldExclude_Checked(object sender, RoutedEventArgs e)
        {
            if (CbxFieldExclude.IsChecked != null && (bool)CbxFieldExclude.IsChecked)
            {
                CbxFieldInclude.IsChecked = false;
            }
        }

        private void CbxFieldInclude_Checked(object sender, RoutedEventArgs e)
        {
            if (CbxFieldInclude.IsChecked != null && (bool)CbxFieldInclude.IsChecked)
            {
                CbxFieldExclude.IsChecked = false;
            }
        }

        /// <summary>
        /// Same pairing for the screen checkboxes: ticking Include clears Exclude.
        /// </summary>
        private void CbxScreenInclude_Checked(object sender, RoutedEventArgs e)
        {
            if (CbxScreenInclude.IsChecked != null && (bool)CbxScreenInclude.IsChecked)
            {
                CbxScreenExclude.IsChecked = false;
            }
        }

        private void CbxScreenExclude_Checked(object sender, RoutedEventArgs e)
        {
            if (CbxScreenExclude.IsChecked != null && (bool)CbxScreenExclude.IsChecked)
            {
                CbxScreenInclude.IsChecked = false;
            }
        }

        /// <summary>
        /// Forwards every key press in this window to the shared ClsGlobalHotKey.KeyF.RunF handler.
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            ClsGlobalHotKey.KeyF.RunF(e);
        }

    }
}
