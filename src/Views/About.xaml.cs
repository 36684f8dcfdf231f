/*
 * Shows a dialog whose OK button sets DialogResult to true, which closes the window and makes
 * ShowDialog return true.
 */
using System.Windows;
using System.Windows.Controls;


namespace MDSQCT.Views
{
    /// <summary>
    /// Interaction logic for About.xaml
    /// </summary>
    public partial class About : Window
    {
        public About()
        {
            InitializeComponent();
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void txbVersionId_TextChanged(object sender, TextChangedEventArgs e)
        {

        }
    }
}
