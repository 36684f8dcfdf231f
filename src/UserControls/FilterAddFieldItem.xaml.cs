/*
 * Dialog that lets the user pick more filter fields to add. The caller sets myFilterAddGlobals,
 * PubFilterType and PubFilterFieldnames, then calls InitializeSetup. That method picks a
 * dictionary connection and table for the filter type and has MDSLoadData.LoadFilterFieldData fill
 * LstvFieldItems and FilterEditFieldList. On load, an empty list closes the dialog with a message.
 * OK turns the selected rows into a semicolon-terminated list of export orders in
 * PubNewfilter_fieldnames.
 */
using System.Collections.ObjectModel;
using System.Windows;
using MDSQCT.DataModel;
using MDSQCT.HelperClasses;
using MDSQCT.Modules;

namespace MDSQCT.UserControls;

/// <summary>
/// Interaction logic for FilterAddFieldItem.xaml
/// </summary>
public partial class FilterAddFieldItem : Window
{
    /// <summary>
    /// Must be assigned before InitializeSetup runs, because every branch there reads connection
    /// and table names from it.
    /// </summary>
    public Globals myFilterAddGlobals;

    public string PubFilterType;
    public string PubFilterFieldnames;
    public bool Publoadingform = true;
    public string PubDictConn;
    public string PubDictTable;
    /// <summary>
    /// Result the caller reads after OK: each selected field's FieldExportOrder followed by a
    /// semicolon.
    /// </summary>
    public string PubNewfilter_fieldnames;

    /// <summary>
    /// Passed by ref to the loader together with the list view, so the loader may replace it.
    /// </summary>
    public ObservableCollection<FilterEditFieldsList> FilterEditFieldList;

    public FilterAddFieldItem()
    {
        InitializeComponent();

    }

    public bool InitializeSetup()
    {
        // Stays empty when no field names were passed in, so the loader then gets an empty include
        // spec.
        var Ifields_to_include = "";

        // These are exact, case-sensitive matches. "MDS" uses MDSDictTable. "MDS30", "SWB30" and
        // the suffixes _1 to _9 share MDSDictTable30_1_16_0, while _10, _11 and _12 each have
        // their own table, and all of these use MDSDictConn. Any other value, null included, falls
        // to the SWB connection and table. For example, "SWB30_11" gives MDSDictConn with
        // MDSDictTable30_3_01_2.
        if (PubFilterType == "MDS")
        {
            PubDictConn = myFilterAddGlobals.MDSDictConn;
            PubDictTable = myFilterAddGlobals.MDSDictTable;
        }
        else if (PubFilterType == "MDS30" || PubFilterType == "SWB30")
        {
            PubDictConn = myFilterAddGlobals.MDSDictConn;
            PubDictTable = myFilterAddGlobals.MDSDictTable30_1_16_0;
        }
        else if (PubFilterType == "MDS30_1" || PubFilterType == "SWB30_1")
        {
            PubDictConn = myFilterAddGlobals.MDSDictConn;
            PubDictTable = myFilterAddGlobals.MDSDictTable30_1_16_0;
        }
        else if (PubFilterType == "MDS30_2" || PubFilterType == "SWB30_2")
        {
            PubDictConn = myFilterAddGlobals.MDSDictConn;
            PubDictTable = myFilterAddGlobals.MDSDictTable30_1_16_0;
        }
        else if (PubFilterType == "MDS30_3" || PubFilterType == "SWB30_3")
        {
            PubDictConn = myFilterAddGlobals.MDSDictConn;
            PubDictTable = myFilterAddGlobals.MDSDictTable30_1_16_0;
        }
        else if (PubFilterType == "MDS30_4" || PubFilterType == "SWB30_4")
        {
            PubDictConn = myFilterAddGlobals.MDSDictConn;
            PubDictTable = myFilterAddGlobals.MDSDictTable30_1_16_0;
        }
        else if (PubFilterType == "MDS30_5" || PubFilterType == "SWB30_5")
        {
            PubDictConn = myFilterAddGlobals.MDSDictConn;
            PubDictTable = myFilterAddGlobals.MDSDictTable30_1_16_0;
        }
        else if (PubFilterType == "MDS30_6" || PubFilterType == "SWB30_6")
        {
            PubDictConn = myFilterAddGlobals.MDSDictConn;
            PubDictTable = myFilterAddGlobals.MDSDictTable30_1_16_0;
        }
        else if (PubFilterType == "MDS30_7" || PubFilterType == "SWB30_7")
        {
            PubDictConn = myFilterAddGlobals.MDSDictConn;
            PubDictTable = myFilterAddGlobals.MDSDictTable30_1_16_0;
        }
        else if (PubFilterType == "MDS30_8" || PubFilterType == "SWB30_8")
        {
            PubDictConn = myFilterAddGlobals.MDSDictConn;
            PubDictTable = myFilterAddGlobals.MDSDictTable30_1_16_0;
        }
        else if (PubFilterType == "MDS30_9" || PubFilterType == "SWB30_9")
        {
            PubDictConn = myFilterAddGlobals.MDSDictConn;
            PubDictTable = myFilterAddGlobals.MDSDictTable30_1_16_0;
        }
        else if (PubFilterType == "MDS30_10" || PubFilterType == "SWB30_10")
        {
            PubDictConn = myFilterAddGlobals.MDSDictConn;
            PubDictTable = myFilterAddGlobals.MDSDictTable30_3_01_1;
        }
        else if (PubFilterType == "MDS30_11" || PubFilterType == "SWB30_11")
        {
            PubDictConn = myFilterAddGlobals.MDSDictConn;
            PubDictTable = myFilterAddGlobals.MDSDictTable30_3_01_2;
        }
        else if (PubFilterType == "MDS30_12" || PubFilterType == "SWB30_12")
        {
            PubDictConn = myFilterAddGlobals.MDSDictConn;
            PubDictTable = myFilterAddGlobals.MDSDictTable30_3_10_2;
        }
        else
        {
            PubDictConn = myFilterAddGlobals.SWBDictConn;
            PubDictTable = myFilterAddGlobals.SWBDictTable;
        }

        if (!string.IsNullOrEmpty(PubFilterFieldnames))
        {
            // For example, field names "X;Y" become "INCLUDE;X;Y".
            Ifields_to_include = "INCLUDE;" + PubFilterFieldnames;
        }

        MDSLoadData.LoadFilterFieldData(
                                PubFilterType, 
                                ref LstvFieldItems,
                                ref FilterEditFieldList,
                                Ifields_to_include, 
                                false,
                                PubDictConn, 
                                PubDictTable,
                                "NOT");

        return true;
    }

    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
        // If InitializeSetup left the list empty there is nothing to add. The dialog says so and
        // sets DialogResult, which closes it with true rather than false, and
        // PubNewfilter_fieldnames stays unset.
        if (LstvFieldItems.Items.Count == 0)
        {
            Share.ShowMessageBox( "There are no more items that can be added.", "Filter Add Field Item", MessageBoxButton.OK, MessageBoxImage.Information);
            DialogResult = true;
        }
    }

    private void BtnOk_Click(object sender, RoutedEventArgs e)
    {
        var Iselected_list = string.Empty;
        var Ifilter_field_edit_list = new FilterEditFieldsList();

        // With no selection, the dialog stays open and focus returns to the list.
        if (LstvFieldItems.SelectedItems.Count == 0)
        {
            Share.ShowMessageBox("At least one item must be selected to add.", "Add Filter Field Item", MessageBoxButton.OK, MessageBoxImage.Error);
            LstvFieldItems.Focus();
        }
        else
        {
            // Builds the list in selection order. For example, rows with export orders 4 and 12
            // give "4;12;", trailing semicolon included.
            for (int i = 0; i <= LstvFieldItems.SelectedItems.Count - 1; i++)
            {
                Ifilter_field_edit_list = (FilterEditFieldsList)LstvFieldItems.SelectedItems[i];
                Iselected_list = Iselected_list + Ifilter_field_edit_list.FieldExportOrder.ToString() + ";";
            }

            PubNewfilter_fieldnames = Iselected_list;
            // Setting DialogResult closes the modal dialog, so no Close call is needed here.
            DialogResult = true;
        }
    }

    private void BtnCancel_Click(object sender, RoutedEventArgs e)
    {
        DialogResult = false;
        Close();
    }

}
