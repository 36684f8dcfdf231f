using System.Windows;

namespace MDSQCT.Views
{
    /// <summary>
    /// Interaction logic for DocumentViewer.xaml
    /// </summary>
    public partial class DocumentViewer : System.Windows.Window
    {
        /// <summary>
        /// Window with an empty grid; the constructor only loads the XAML.
        /// </summary>
        public DocumentViewer()
        {
            InitializeComponent();
        }
    }
}
