/*
 * Modal confirmation dialog. Both Yes and No copy the state of the ignore-warnings check box into
 * pubignorewarnings, then set DialogResult to true or false, so the caller can read both answers.
 */
using System.Windows;

namespace MDSQCT.UserControls;

/// <summary>
/// Interaction logic for ExchangeWarningDisplay.xaml
/// </summary>
public partial class ExchangeWarningDisplay : Window
{

    /// <summary>
    /// Set by either button from the check box. An unchecked or indeterminate box gives false.
    /// </summary>
    public bool pubignorewarnings;

    public ExchangeWarningDisplay()
    {
        InitializeComponent();
    }

    private void BtnYes_Click(object sender, RoutedEventArgs e)
    {
        if (ChbxIgnoreWarnings.IsChecked ?? false)
        {
            pubignorewarnings = true;
        }
        else
        {
            pubignorewarnings = false;
        }
        DialogResult = true;
        Close();
    }

    private void btnNo_Click(object sender, RoutedEventArgs e)
    {
        if (ChbxIgnoreWarnings.IsChecked ?? false)
        {
            pubignorewarnings = true;
        }
        else
        {
            pubignorewarnings = false;
        }
        DialogResult = false;
        Close();
    }
}
