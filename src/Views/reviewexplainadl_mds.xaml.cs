/*
 * A dialog that explains the ADL score of a Review, which the caller assigns to myADLReview before
 * showing it. Each explain button passes the review by reference to MDSReview.GetADLScore with a
 * mode letter, then shows the matching explanation text from the same review. Closing always
 * reports a true dialog result.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MDSQCT.DataModel;
using MDSQCT.HelperClasses;
using MDSQCT.Modules;

namespace MDSQCT.Views
{
    /// <summary>
    /// Interaction logic for ReviewExplainADL_MDS.xaml
    /// </summary>
    public partial class reviewexplainadl_mds : Window
    {
        /// <summary>
        /// The caller must set this before either explain button is clicked. It goes to GetADLScore
        /// by reference, so that call may update or replace it.
        /// </summary>
        public Review myADLReview;
        public reviewexplainadl_mds()
        {
            InitializeComponent();
        }
        private void textBox_TextChanged(object sender, TextChangedEventArgs e)
        {
        }
        private void RichTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
        }
        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            // Sets the true result before closing, so a ShowDialog call returns true.
            this.DialogResult = true;
            this.Close();
            
        }

        private void btn_explain1_Click(object sender, RoutedEventArgs e)
        {
            MDSReview.GetADLScore(ref myADLReview, "O");
        
            Share.ShowADLExplainMessage(myADLReview.Fiqc_original_explain, "Message", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        private void btn_explain2_Click(object sender, RoutedEventArgs e)
        {
            MDSReview.GetADLScore(ref myADLReview, "R");
            Share.ShowADLExplainMessage(myADLReview.Fiqc_review_explain, "Message", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // Sends key presses to the shared hot-key handler.
            HelperClasses.ClsGlobalHotKey.KeyF.RunF(e);
        }
    }
}
