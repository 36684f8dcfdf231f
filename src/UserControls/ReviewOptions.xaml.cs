/*
 * Lets the user pick a default item set for a review and choose the Section T and RUGs filter
 * options. The caller fills myReviewSettings (above all TheType) and the Pub fields, then calls
 * ReviewSetup before showing the window. ReviewSetup picks the dictionary connection and table for
 * the assessment type, fills Lstv_ScreenSet and shows or hides the option controls. The OK handler
 * writes the chosen set back into the Pub fields and myReviewSettings, runs ScreenConversion and
 * closes with DialogResult true. _cancelClose is shared by both buttons and Window_Closing, and
 * PubCancel stays true unless OK completes.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MDSQCT.Modules;
using MDSQCT.DataModel;
using static MDSQCT.HelperClasses.ClsGlobalHotKey;
using static MDSQCT.HelperClasses.Share;
using static MDSQCT.Modules.MDSLoadData;
using static MDSQCT.Modules.MDSReview;
using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;

namespace MDSQCT.UserControls
{
    /// <summary>
    /// Interaction logic for ReviewOptions.xaml
    /// </summary>
    public partial class ReviewOptions : Window
    {
        /// <summary>
        /// On entry, a non-empty value hides the RUGs checkbox, and for SWB it also hides the
        /// options group. On OK it is replaced by the chosen item's ScreensetID and may then be
        /// rewritten by ScreenConversion.
        /// </summary>
        public string PubROScreens;
        public string PubROScreenSet;
        public string PubROMdsfacop;
        /// <summary>
        /// A value of "T" ticks Section T during setup. For the MDS type, OK overwrites it with the
        /// Mdstandu value that GetDefaultOptions returns.
        /// </summary>
        public string PubROMdstandu;
        public bool PubRORugsfilter;

        /// <summary>
        /// Helper calls take this by ref, so they can change its fields.
        /// </summary>
        public MDSQCT.HelperClasses.ReviewHelper myReviewSettings = new MDSQCT.HelperClasses.ReviewHelper();
        public Globals myReviewOptionGlobals = new Globals();
        public MDSQCT.Modules.MDSData myMDSData = new MDSQCT.Modules.MDSData();


        // *********
        // FORM LOAD
        // *********

        public ReviewOptions()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Call this after TheType and the Pub fields are set and before the window is shown,
        /// because the controls and the loaded list depend on them.
        /// </summary>
        public void ReviewSetup()
        {


            // Cleared so that only a completed OK leaves a review option behind.
            myReviewSettings.ReviewOption = string.Empty;
            // SWB never offers Section T. An SWB review that already has screens hides the whole
            // options group.
            if (myReviewSettings.TheType == "SWB")
            {
                if (!string.IsNullOrEmpty(PubROScreens))
                {
                    GrpOptions.Visibility = Visibility.Hidden;
                }

                ChkB_SectionT.IsChecked = false;
                ChkB_SectionT.Visibility = Visibility.Hidden;
            }
            else
            {
                // The type is wrapped in semicolons, so it matches only a whole entry in a
                // semicolon-delimited check string. For example, ";MDS30;" is not found inside
                // ";MDS30_1;".
                if (myMDSData.AssessmentMDS30_Check.Contains(";" + myReviewSettings.TheType + ";")
                    || myMDSData.AssessmentSWB30_Check.Contains(";" + myReviewSettings.TheType + ";"))
                {
                    ChkB_SectionT.IsChecked = false;
                    ChkB_SectionT.Visibility = Visibility.Hidden;
                }
            }

      
            // Each MDS type and its SWB counterpart share one dictionary table on MDSDictConn.
            // Plain SWB, and any type not listed here, falls through to the SWB connection and
            // table.
            if (myReviewSettings.TheType == "MDS")
            {
                myReviewSettings.DictConn = myReviewOptionGlobals.MDSDictConn;
                myReviewSettings.DictTable = myReviewOptionGlobals.MDSDictTable;
            }
            else if (myReviewSettings.TheType == "MDS30" || myReviewSettings.TheType == "SWB30")
            {
                myReviewSettings.DictConn = myReviewOptionGlobals.MDSDictConn;
                myReviewSettings.DictTable = myReviewOptionGlobals.MDSDictTable30;
            }
            else if (myReviewSettings.TheType == "MDS30_1" || myReviewSettings.TheType == "SWB30_1")
            {
                myReviewSettings.DictConn = myReviewOptionGlobals.MDSDictConn;
                myReviewSettings.DictTable = myReviewOptionGlobals.MDSDictTable30_1_02_1;
            }
            else if (myReviewSettings.TheType == "MDS30_2" || myReviewSettings.TheType == "SWB30_2")
            {
                myReviewSettings.DictConn = myReviewOptionGlobals.MDSDictConn;
                myReviewSettings.DictTable = myReviewOptionGlobals.MDSDictTable30_1_10_1;
            }
            else if (myReviewSettings.TheType == "MDS30_3" || myReviewSettings.TheType == "SWB30_3")
            {
                myReviewSettings.DictConn = myReviewOptionGlobals.MDSDictConn;
                myReviewSettings.DictTable = myReviewOptionGlobals.MDSDictTable30_1_13_1;
            }
            else if (myReviewSettings.TheType == "MDS30_4" || myReviewSettings.TheType == "SWB30_4")
            {
                myReviewSettings.DictConn = myReviewOptionGlobals.MDSDictConn;
                myReviewSettings.DictTable = myReviewOptionGlobals.MDSDictTable30_1_14_0;
            }
            else if (myReviewSettings.TheType == "MDS30_5" || myReviewSettings.TheType == "SWB30_5")
            {
                myReviewSettings.DictConn = myReviewOptionGlobals.MDSDictConn;
                myReviewSettings.DictTable = myReviewOptionGlobals.MDSDictTable30_1_15_0;
            }
            else if (myReviewSettings.TheType == "MDS30_6" || myReviewSettings.TheType == "SWB30_6")
            {
                myReviewSettings.DictConn = myReviewOptionGlobals.MDSDictConn;
                myReviewSettings.DictTable = myReviewOptionGlobals.MDSDictTable30_1_16_0;
            }
            else if (myReviewSettings.TheType == "MDS30_7" || myReviewSettings.TheType == "SWB30_7")
            {
                myReviewSettings.DictConn = myReviewOptionGlobals.MDSDictConn;
                myReviewSettings.DictTable = myReviewOptionGlobals.MDSDictTable30_2_01_0;
            }
            else if (myReviewSettings.TheType == "MDS30_8" || myReviewSettings.TheType == "SWB30_8")
            {
                myReviewSettings.DictConn = myReviewOptionGlobals.MDSDictConn;
                myReviewSettings.DictTable = myReviewOptionGlobals.MDSDictTable30_2_02_0;
            }
            else if (myReviewSettings.TheType == "MDS30_9" || myReviewSettings.TheType == "SWB30_9")
            {
                myReviewSettings.DictConn = myReviewOptionGlobals.MDSDictConn;
                myReviewSettings.DictTable = myReviewOptionGlobals.MDSDictTable30_3_00_0;
            }
            else if (myReviewSettings.TheType == "MDS30_10" || myReviewSettings.TheType == "SWB30_10")
            {
                myReviewSettings.DictConn = myReviewOptionGlobals.MDSDictConn;
                myReviewSettings.DictTable = myReviewOptionGlobals.MDSDictTable30_3_01_1;
            }
            else if (myReviewSettings.TheType == "MDS30_11" || myReviewSettings.TheType == "SWB30_11")
            {
                myReviewSettings.DictConn = myReviewOptionGlobals.MDSDictConn;
                myReviewSettings.DictTable = myReviewOptionGlobals.MDSDictTable30_3_01_2;
            }
            else if (myReviewSettings.TheType == "MDS30_12" || myReviewSettings.TheType == "SWB30_12")
            {
                myReviewSettings.DictConn = myReviewOptionGlobals.MDSDictConn;
                myReviewSettings.DictTable = myReviewOptionGlobals.MDSDictTable30_3_10_2;
            }
            else
            {
                myReviewSettings.DictConn = myReviewOptionGlobals.SWBDictConn;
                myReviewSettings.DictTable = myReviewOptionGlobals.SWBDictTable;
            }



            var thisScreenSetsListItem = new ScreenSetsListItem();

            // This fills Lstv_ScreenSet from the dictionary source chosen above, so the connection
            // and table must be set before it runs.
            LoadReviewScreenSetsData(ref myReviewSettings, ref  thisScreenSetsListItem, ref Lstv_ScreenSet);

            // When screens are already chosen, the RUGs filter is hidden and Section T mirrors the
            // incoming PubROMdstandu.
            if (PubROScreens != null && PubROScreens != "")
            {
                ChkB_Rugs.Visibility = Visibility.Hidden;

                if (PubROMdstandu == "T")
                    ChkB_SectionT.IsChecked = true;
                else
                    ChkB_SectionT.IsChecked = false;

            }
            else
            {
                // In report mode the RUGs option is hidden and the window is retitled.
                if (myReviewOptionGlobals.PubReport == true)
                {
                    ChkB_Rugs.Visibility = Visibility.Hidden;
                    Title = "Report Default Item Set Window";
                }
            }
            // PubCancel starts true, so closing by any route other than OK reads as cancelled.
            myReviewOptionGlobals.PubCancel = true;
        }

        // **************************
        // LIST VIEW SELECTION CHANGE
        // **************************


        private void Lstv_ScreenSet_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // selection stays empty when nothing is selected, which makes the final else show
            // Section T.
            var selection = "";
            for (int i = 0; i <= Lstv_ScreenSet.Items.Count - 1; i++)
            {
                if (Lstv_ScreenSet.SelectedIndex == i)
                {
                    var item = (ScreenSetsListItem)Lstv_ScreenSet.Items[i];
                    selection = item.Screensetname;
                }
            }


            // The type rules repeat those in ReviewSetup. Only types outside SWB and the 3.0 check
            // lists let the chosen set decide whether Section T is visible.
            if (myReviewSettings.TheType == "SWB")
            {
                if (!string.IsNullOrEmpty(PubROScreens))
                {
                    GrpOptions.Visibility = Visibility.Hidden;
                }

                ChkB_SectionT.IsChecked = false;
                ChkB_SectionT.Visibility = Visibility.Hidden;
            }
            else if (myMDSData.AssessmentMDS30_Check.Contains(";" + myReviewSettings.TheType + ";")
                 || myMDSData.AssessmentSWB30_Check.Contains(";" + myReviewSettings.TheType + ";"))
            {
                ChkB_SectionT.IsChecked = false;
                ChkB_SectionT.Visibility = Visibility.Hidden;
            }
            else
            {
                // These branches only change visibility and do not clear IsChecked, so a tick made
                // earlier is kept while the box is hidden.
                if (selection == "DISCHARG" || selection == "REENTER")
                {
                    ChkB_SectionT.Visibility = Visibility.Hidden;
                }
                else if (selection == "DAVE108")
                {
                    ChkB_SectionT.Visibility = Visibility.Visible;
                }
                else if (selection == "MPAFB")
                {
                    ChkB_SectionT.Visibility = Visibility.Hidden;
                }
                else
                {
                    ChkB_SectionT.Visibility = Visibility.Visible;
                }               
            }


        }

        // *******************
        // CANCEL BUTTON CLICK
        // *******************

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            // If the user confirms, the review option is cleared and the window closes with
            // DialogResult false.
            if (ShowYesNoMessageBox("Are you sure you want to cancel?", "Cancel") == true)
            {
                myReviewSettings.ReviewOption = "";
                myReviewOptionGlobals.PubCancel = true;
                DialogResult = false;
                _cancelClose = false;
                this.Close();
            }
            else
            {
                // The window stays open, and _cancelClose remains true until OK or a confirmed
                // Cancel resets it. Until then, Window_Closing blocks any close.
                _cancelClose = true;
            }
        }

        // *************
        // OK BUTTON
        // *************

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            // An item set is required, so OK does nothing else until one is selected.
            if (Lstv_ScreenSet.SelectedItems.Count == 0)
            {
                ShowMessageBox("A Default Item Set must be selected.", "Review Options", MessageBoxButton.OK, MessageBoxImage.Error);
                Lstv_ScreenSet.Focus();
                return;
            }


            // The selected item supplies its name to PubROScreenSet and Screenset, its ID to
            // PubROScreens, and its Screenset value to ReviewOption.
            for (int i = 0; i <= Lstv_ScreenSet.Items.Count - 1; i++)
            {
                var item = (ScreenSetsListItem)Lstv_ScreenSet.Items[i];
                if (Lstv_ScreenSet.SelectedIndex == i)
                {
                    PubROScreenSet = item.Screensetname;
                    myReviewSettings.Screenset = item.Screensetname;
                    PubROScreens = item.ScreensetID;
                    myReviewSettings.ReviewOption = item.Screenset;
                }
            }
 

            // Only the MDS type reads default options, using the current Section T tick. Other
            // types keep the PubROMdstandu and PubROMdsfacop values they came in with.
            if (myReviewSettings.TheType == "MDS")
            {
                GetDefaultOptions(ref myReviewSettings, ChkB_SectionT.IsChecked.Value);
                PubROMdstandu = myReviewSettings.Mdstandu;
                PubROMdsfacop = myReviewSettings.Mdsfacop;
            }           

            // These copies hold the chosen values, because ScreenConversion may rewrite
            // PubROScreenSet and PubROScreens through ref.
            var oldscreens = PubROScreens;
            var oldscreenset = PubROScreenSet;

            // The RUGs filter is turned on here only; it starts off with every dialog.
            if (ChkB_Rugs.IsChecked == true)
            {
                PubRORugsfilter = true;
            }

            // The last argument is true only when the record type is "D".
            ScreenConversion(PubROMdstandu, oldscreenset, oldscreens, ref PubROScreenSet, ref PubROScreens, myReviewSettings.Rectype == "D");

            // This is the only place PubCancel is set to false, which marks the dialog as
            // accepted.
            myReviewOptionGlobals.PubCancel = false;
            _cancelClose = false;
            this.DialogResult = true;
            this.Close();
        }

        // ******************
        // CHECKBOX SELECTION
        // ******************

        private void ChkB_SectionT_Checked(object sender, RoutedEventArgs e)
        {
            // Section T and the RUGs filter exclude each other, so ticking one clears the other.
            if (ChkB_SectionT.IsChecked == true)
                ChkB_Rugs.IsChecked = false;
        }

        private void ChkB_Rugs_Checked(object sender, RoutedEventArgs e)
        {
            if (ChkB_Rugs.IsChecked == true)
                ChkB_SectionT.IsChecked = false;
        }

   

        // ***********
        // FORM UNLOAD
        // ***********

        private bool _cancelClose = false;
        /// <summary>
        /// Setting e.Cancel from _cancelClose lets a declined Cancel keep the window open.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = _cancelClose;
        }

        // ********
        // KEYDOWN
        // ********

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // Key presses are passed to KeyF.RunF together with the event arguments.
            KeyF.RunF(e);
        }

    }
}
