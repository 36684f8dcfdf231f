/*
 * Three-button prompt whose choice is read from retAction after the window closes.
 */
using System.Windows;

namespace MDSQCT.Views
{
    public partial class FuYesToAllMsgBox : Window
    {
        /// <summary>
        /// Set to "" for No, "CONTINUE" for Yes or "CONTINUE_ALL" for Yes to All; closing the
        /// window any other way leaves it "".
        /// </summary>
        public string retAction = "";

        public FuYesToAllMsgBox()
        {
            InitializeComponent();
        }

        private void BtnNo_Click(object sender, RoutedEventArgs e)
        {
            this.retAction = "";
            this.Close();
        }

        private void BtnYes_Click(object sender, RoutedEventArgs e)
        {
            this.retAction = "CONTINUE";
            this.Close();
        }

        private void BtnYesToAll_Click(object sender, RoutedEventArgs e)
        {
            this.retAction = "CONTINUE_ALL";
            this.Close();
        }
    }
}
