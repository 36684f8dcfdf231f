namespace MDSQCT
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {
        /// <summary>
        /// Empty window; startup in App opens MainManagement instead.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
