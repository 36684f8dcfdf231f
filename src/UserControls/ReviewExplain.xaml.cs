using System.Windows;

namespace MDSQCT.UserControls;

/// <summary>
/// Interaction logic for ReviewExplain.xaml: shows the text the caller puts into txtRug.
/// </summary>
public partial class ReviewExplain : Window
{
    public ReviewExplain()
    {
        InitializeComponent();
    }

    private void BtnClose_Click(object sender, RoutedEventArgs e)
    {
        Close();
    }
}
