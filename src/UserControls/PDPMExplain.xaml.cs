using System.Windows;

namespace MDSQCT.UserControls;

/// <summary>
/// Interaction logic for PDPMExplain.xaml: shows the text the caller puts into TbxPDPM.
/// </summary>
public partial class PDPMExplain : Window
{
    public PDPMExplain()
    {
        InitializeComponent();
    }

    private void BtnClose_Click(object sender, RoutedEventArgs e)
    {
        Close();
    }
}
