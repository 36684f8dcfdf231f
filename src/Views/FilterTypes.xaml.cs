using System.Windows;
using MDSQCT.HelperClasses;

namespace MDSQCT.Views;

/// <summary>
/// Interaction logic for FilterTypes.xaml: picks the type of a new filter.
/// </summary>
public partial class FilterTypes : Window
{
    public string PubSelectedFilterType;

    public FilterTypes()
    {
        InitializeComponent();
    }

    /// <summary>
    /// The three types that LoadFiltersData and FilterEdit know.
    /// </summary>
    public void InitializeStartup()
    {
        LstFilterTypes.ItemsSource = new[] { "MDS", "MDS30", "SWB" };
        LstFilterTypes.SelectedIndex = 0;
    }

    private void BtnOk_Click(object sender, RoutedEventArgs e)
    {
        if (LstFilterTypes.SelectedItem == null)
        {
            Share.ShowMessageBox("A filter type must be selected.", "Filter Type", MessageBoxButton.OK, MessageBoxImage.Error);
            LstFilterTypes.Focus();
            return;
        }

        PubSelectedFilterType = (string)LstFilterTypes.SelectedItem;
        DialogResult = true;
    }

    private void BtnCancel_Click(object sender, RoutedEventArgs e)
    {
        DialogResult = false;
    }
}
