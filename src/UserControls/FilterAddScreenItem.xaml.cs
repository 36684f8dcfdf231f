/*
 * A modal dialog lists the screens of one filter type that the filter does not hold yet and hands
 * back the reviewer's picks as one semicolon-terminated string. The caller sets the Pub fields,
 * calls InitializeSetup before showing the window, and reads PubNewfilter_Screennames when
 * DialogResult is true. When the list comes back empty, Window_Loaded closes the dialog at once
 * with false.
 */
using System.Collections.ObjectModel;
using System.Windows;
using MDSQCT.DataModel;
using MDSQCT.HelperClasses;
using MDSQCT.Modules;

namespace MDSQCT.UserControls;

/// <summary>
/// Interaction logic for FilterAddScreenItem.xaml: offers the screens that the filter does not hold yet.
/// </summary>
public partial class FilterAddScreenItem : Window
{
    public Globals myFilterAddGlobals;

    public string PubFilterType;
    public string PubFilterScreennames;
    public string PubDictConn;
    public string PubDictTable;
    public string PubNewfilter_Screennames;

    public ObservableCollection<FilterEditScreensList> FilterEditScreenList;

    public FilterAddScreenItem()
    {
        InitializeComponent();
    }

    public bool InitializeSetup()
    {
        // The current screens go in as "INCLUDE;" plus the list, together with "NOT", so the list
        // shows only screens outside the filter. An empty filter passes "" rather than a bare
        // "INCLUDE;". The loader's own result is returned.
        return MDSLoadData.LoadFilterScreenData(
                                PubFilterType,
                                ref LstvScreenItems,
                                ref FilterEditScreenList,
                                PubFilterScreennames == "" ? "" : "INCLUDE;" + PubFilterScreennames,
                                PubDictConn,
                                PubDictTable,
                                "NOT");
    }

    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
        if (LstvScreenItems.Items.Count == 0)
        {
            Share.ShowMessageBox("There are no more screens that can be added.", "Filter Add Screen Item", MessageBoxButton.OK, MessageBoxImage.Information);
            // Setting DialogResult on a shown dialog closes it, so the caller gets false without
            // the reviewer clicking anything.
            DialogResult = false;
        }
    }

    private void BtnOk_Click(object sender, RoutedEventArgs e)
    {
        var Iselected_list = string.Empty;

        if (LstvScreenItems.SelectedItems.Count == 0)
        {
            Share.ShowMessageBox("At least one screen must be selected to add.", "Add Filter Screen Item", MessageBoxButton.OK, MessageBoxImage.Error);
            // With nothing selected, DialogResult stays unset, so the dialog stays open for
            // another try.
            LstvScreenItems.Focus();
        }
        else
        {
            for (int i = 0; i <= LstvScreenItems.SelectedItems.Count - 1; i++)
            {
                // Each description gets its own trailing ";". For example, picking A and then B
                // gives "A;B;".
                Iselected_list = Iselected_list + ((FilterEditScreensList)LstvScreenItems.SelectedItems[i]).ScreenDescription + ";";
            }

            PubNewfilter_Screennames = Iselected_list;
            DialogResult = true;
        }
    }

    private void BtnCancel_Click(object sender, RoutedEventArgs e)
    {
        DialogResult = false;
        Close();
    }

}
