/*
 * Lets the user list, add, edit and delete filters, reloading the list view through MDSLoadData
 * after each change that reports success. Callers construct the window and then call
 * InitializeStartup, which fills LstvFilters and FilterList using the QCDataConn connection of
 * myFilterGlobals. Adding opens a FilterTypes picker and then a FilterEdit dialog. Editing opens
 * FilterEdit seeded from the selected row. Both read Pubfiltername after the editor closes to
 * decide whether to reload.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Collections.ObjectModel;

using MDSQCT.UserControls;
using MDSQCT.DataModel;
using MDSQCT.Modules;
using MDSQCT.HelperClasses;

namespace MDSQCT.Views
{
    /// <summary>
    /// Interaction logic for FilterMaintenance.xaml
    /// </summary>
    public partial class FilterMaintenance : Window
    {

        #region Variable Declaration

        public Globals myFilterGlobals = new Globals();
        /// <summary>
        /// Passed by ref to MDSLoadData.LoadFiltersData together with LstvFilters, so the loader
        /// can replace this collection on each reload.
        /// </summary>
        public ObservableCollection<FilterListItem> FilterList;

        #endregion

        #region Initialize and Startup

        public FilterMaintenance()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Must run after construction, because the constructor only builds the XAML and the list
        /// stays empty until this is called. Any change to myFilterGlobals has to happen before
        /// this call, since the connection string is read here.
        /// </summary>
        public void InitializeStartup()
        {
            
            // Load Filter Collection for display
            MDSLoadData.LoadFiltersData(myFilterGlobals.QCDataConn, ref LstvFilters, ref FilterList, "");

            LstvFilters.Focus();
    
        }
        #endregion

        #region Command Button Events 

         private void BtnAddFilter_Click(object sender, RoutedEventArgs e)
        {
            string returnedFilterName = string.Empty;

            FilterTypes myFilterType = new FilterTypes();
            myFilterType.InitializeStartup();
            bool? retFilterType = myFilterType.ShowDialog();
            // Only an explicit false result abandons the add; a true or null result continues to
            // the editor with the chosen type.
            if (retFilterType == false)
            {
                myFilterType = null;
            }
            else
            {

                FilterEdit myfilEdit = new FilterEdit();
                // The new-filter editor gets only the type, with no ID or name, plus this window's
                // Globals for its connection.
                myfilEdit.Pubfiltertype= myFilterType.PubSelectedFilterType;
                myfilEdit.MyFilEdtGlobals = myFilterGlobals;
                myfilEdit.InitializeSetup();
                myfilEdit.ShowDialog();

                // An empty name after the editor closes means nothing is reloaded; otherwise that
                // name is passed as the loader's fourth argument, where startup and delete pass an
                // empty string.
                returnedFilterName = myfilEdit.Pubfiltername;
                if (!string.IsNullOrEmpty(returnedFilterName))
                {
                    // Reload the filter collection list box
                    MDSLoadData.LoadFiltersData(myFilterGlobals.QCDataConn, ref LstvFilters, ref FilterList, returnedFilterName);
                }
                myFilterType = null;
            }
        }

        private void BtnDeleteFilter_Click(object sender, RoutedEventArgs e)
        {
            FilterListItem myFilterList = new FilterListItem();
            // This guard runs before the cast below, because with no selection SelectedItem is
            // null.
            if(LstvFilters.SelectedItems.Count==0)
            {
                Share.ShowMessageBox("A Filter must be selected to delete.", "Delete Filter Error", MessageBoxButton.OK, MessageBoxImage.Error);
                LstvFilters.Focus();
                return;
            }

            myFilterList = (FilterListItem)LstvFilters.SelectedItem;

            // Both the name and the ID of the selected row go to DeleteFilter. The list is
            // reloaded with an empty name only when DeleteFilter returns true.
            if (MDSSaveData.DeleteFilter(myFilterGlobals.QCDataConn, myFilterList.Filtername, myFilterList.FilterID))
            {
                // Reload the filter collection list box
                MDSLoadData.LoadFiltersData(myFilterGlobals.QCDataConn, ref LstvFilters, ref FilterList, "");
            }
        }

        private void BtnEditFilter_Click(object sender, RoutedEventArgs e)
        {
            string returnedFilterName = string.Empty;
            if (LstvFilters.SelectedItems.Count == 0)
            {
                Share.ShowMessageBox("A Filter must be selected to edit.", "Edit Filter", MessageBoxButton.OK, MessageBoxImage.Error);
                LstvFilters.Focus();
                return;
            }

            FilterEdit myfilEdit = new FilterEdit();
            FilterListItem myFilterItem= new FilterListItem();
            myFilterItem = (FilterListItem)LstvFilters.SelectedItem;
            myfilEdit.Pubfiltertype = myFilterItem.FilterType;
            myfilEdit.Pubfilterid = myFilterItem.FilterID;
            // Pubfiltername is preset to the current name, so the editor hands back a non-empty
            // name unless it clears the name, and in that case the list is not reloaded.
            myfilEdit.Pubfiltername = myFilterItem.Filtername;
            myfilEdit.MyFilEdtGlobals = myFilterGlobals;
            myfilEdit.InitializeSetup();
            myfilEdit.ShowDialog();

            returnedFilterName = myfilEdit.Pubfiltername;
            if (!string.IsNullOrEmpty(returnedFilterName))
            {
                // Reload the filter collection list box
                MDSLoadData.LoadFiltersData(myFilterGlobals.QCDataConn, ref LstvFilters, ref FilterList, returnedFilterName);
            }
            myFilterItem = null;
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        #endregion

        #region Global KeyDown F1 - F10 Handlers **DO NOT DELETE ***
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // Every key press is forwarded to the shared function-key handler so that F1-F10
            // behave the same here as in other windows.
            ClsGlobalHotKey.KeyF.RunF(e);
        }
        #endregion
    }
}
