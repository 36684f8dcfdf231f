using System.Windows;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;

namespace MDSQCT.Views
{
    /// <summary>
    /// Interaction logic for DocumentViewer.xaml
    /// </summary>
    public partial class DocumentViewer : System.Windows.Window
    {
        private XpsDocument xpsDocument;

        /// <summary>
        /// Window with an empty grid; the constructor only loads the XAML.
        /// </summary>
        public DocumentViewer()
        {
            InitializeComponent();
        }
    }
}
