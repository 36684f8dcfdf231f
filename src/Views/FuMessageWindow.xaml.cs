using System.Windows;
using System.Windows.Controls;

namespace MDSQCT.Views
{
    /// <summary>
    /// Interaction logic for FuMessageWindow.xaml
    /// </summary>
    public partial class FuMessageWindow : Window
    {
        /// <summary>
        /// Has no logic of its own beyond loading its XAML layout.
        /// </summary>
        public FuMessageWindow()
        {
            InitializeComponent();
        }
    }
}
