using System.Windows;
using System.Windows.Controls;

namespace MDSQCT
{
    /// <summary>
    /// Interaction logic for Contact.xaml
    /// </summary>
    public partial class Contact : Page
    {
        /// <summary>
        /// Page with two label and text box pairs; it has no behaviour beyond the XAML.
        /// </summary>
        public Contact()
        {
            InitializeComponent();
        }
    }
}
