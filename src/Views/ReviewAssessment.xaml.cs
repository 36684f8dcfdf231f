/*
 * Runs a WPF window for reviewing one assessment item by item against its original answers.
 * ReviewAssessmentLoad fills the shared Review object in a fixed order: dictionary settings,
 * filters, rules, the item list, then the original and review RUG, ADL and PDPM results. It
 * returns false at the first failing or declined step. BtnReview_Click edits one row through
 * MDSReview.ReviewItem, writes the answer into Mvars1 and recomputes the review-side results. The
 * save handlers store XML, the review and the assessment, then run post-actions and close; Cancel
 * closes without saving.
 */
using MDSQCT.HelperClasses;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Linq;
using MDSQCT.DataModel;
using MDSQCT.Modules;
using Size = System.Windows.Size;

namespace MDSQCT.Views
{
	/// <summary>
	/// Interaction logic for ReviewAssessment.xaml
	/// </summary>
	public partial class ReviewAssessment : System.Windows.Window
	{
        #region Variables
        //11.26.19
        public ObservableCollection<ReviewAssessmentItemsList> ReviewItemsList;
        /// <summary>
        /// ScoreList and ReviewItemsList are each handed by ref to the MDSLoadData loaders together
        /// with their ListView (LstScore, LstReview), so a loader can replace the collection the
        /// view shows. Code in this class reads rows back through the ListView, not through these
        /// fields.
        /// </summary>
        public ObservableCollection<ReviewScoreList> ScoreList;
        /// <summary>
        /// mainAssessmentList and the mainAssessments view below are never assigned in this class.
        /// Both save paths pass them by ref to ReviewAssessmentPostActions, so whatever the opener
        /// stores in them is what the post-save step receives.
        /// </summary>
        public ObservableCollection<AssessmentListItem> mainAssessmentList;
        public System.Windows.Controls.ListView mainAssessments;

        /// <summary>
        /// Supplies the connection strings, dictionary table names, user id, rights, report path
        /// and version text that the handlers here read. BtnPause_Click gives this same instance to
        /// the pause window, and the save and default handlers pass it by ref, so those calls can
        /// change or replace it.
        /// </summary>
        public Globals MyReviewGlobals = new Globals();
        /// <summary>
        /// The one Review that the handlers read and change: the stored strings, Mvars1 items,
        /// score totals, timers and computed grouper results all live on it. Module calls take it
        /// by ref, so later steps see whatever object is left in this field after each call.
        /// </summary>
        public Review myReviewAssessment = new Review();
        /// <summary>
        /// Filled by MDSReview.GetAssessmentDefaultItems in BtnDefault_Click. Its Screens,
        /// Screenset, Mdstandu and Mdsfacop values are then copied onto myReviewAssessment before
        /// the dictionary variables are reloaded.
        /// </summary>
        public MDSQCT.HelperClasses.ReviewHelper myReviewHelperSettings = new HelperClasses.ReviewHelper();

        public string DictConn = "";
        public string DictTable = "";

        /// <summary>
        /// Registers nine Alt+letter shortcuts, each forwarding to the same handler its button or
        /// menu uses. A shortcut therefore behaves exactly like the click, including the message
        /// boxes and the window closing after a successful save. For example, Alt+S runs
        /// BtnSaveComplete_Click and Alt+C runs the confirmed cancel.
        /// </summary>
        private void BindShortcuts()
        {
           
            BindShortcut(Key.A, ModifierKeys.Alt, AssmentFormAll_Executed);
            BindShortcut(Key.D, ModifierKeys.Alt, AssmentForm_Executed);
            BindShortcut(Key.M, ModifierKeys.Alt, Helpusermanual_Executed);
            BindShortcut(Key.B, ModifierKeys.Alt, Helpabout_Executed);
            BindShortcut(Key.T, ModifierKeys.Alt, ReviewReport_Executed);
            BindShortcut(Key.P, ModifierKeys.Alt, Pause_Executed);
            BindShortcut(Key.S, ModifierKeys.Alt, SaveComplete_Executed);
            BindShortcut(Key.I, ModifierKeys.Alt, SaveInUse_Executed);
            BindShortcut(Key.C, ModifierKeys.Alt, Cancel_Executed);


        }


        /// <summary>
        /// Creates a fresh RoutedCommand for each shortcut and adds it to the window's
        /// CommandBindings. No InputBinding is needed: WPF matches a key press routed up to the
        /// window against the InputGestures of the commands bound there, so the shortcut works
        /// wherever focus sits inside this window.
        /// </summary>
        private void BindShortcut(Key key, ModifierKeys modifiers, ExecutedRoutedEventHandler executed)
        {
            var command = new RoutedCommand();
            command.InputGestures.Add(new KeyGesture(key, modifiers));
            CommandBindings.Add(new CommandBinding(command, executed));
        }

        #endregion

        #region Constructors 

        public ReviewAssessment()
        {
            InitializeComponent();
            BindShortcuts();

            // Overwritten at the start of ReviewAssessmentLoad and again after each resumed pause.
            // BtnPause_Click adds the span from this value to the current time onto Totcumtime, so
            // whichever of these writes came last marks where the counted time begins.
            myReviewAssessment.Clock_start_date = DateTime.Now;
        }
        #endregion

        #region Methods

        #region Explain Item Menus
        /// <summary>
        /// Each _Executed handler in this region forwards to its _Click twin.
        /// ExecutedRoutedEventArgs derives from RoutedEventArgs, so one body serves both a menu
        /// click and a command. None of these explain-item commands are among the nine that
        /// BindShortcuts registers.
        /// </summary>
        private void MnuraiA_Executed(object sender, ExecutedRoutedEventArgs e) => MnuraiA_Click(sender, e);

        private void MnuraiA_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The handlers in this region differ only in the section code they pass to
            // ViewRAIManual. The code is a fixed literal, so the section opened does not depend on
            // the assessment type or on the selected review row.
            Modules.MDSReview.ViewRAIManual("A");
        }

        private void MnuraiB_Executed(object sender, ExecutedRoutedEventArgs e) => MnuraiB_Click(sender,e);

        private void MnuraiB_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Modules.MDSReview.ViewRAIManual("B");
        }

        private void MnuraiC_Executed(object sender, ExecutedRoutedEventArgs e) => MnuraiC_Click(sender, e);

        private void MnuraiC_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Modules.MDSReview.ViewRAIManual("C");
        }

        private void MnuraiD_Executed(object sender, ExecutedRoutedEventArgs e) => MnuraiD_Click(sender, e);

        private void MnuraiD_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Modules.MDSReview.ViewRAIManual("D");
        }

        private void MnuraiE_Executed(object sender, ExecutedRoutedEventArgs e) => MnuraiE_Click(sender, e);

        private void MnuraiE_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Modules.MDSReview.ViewRAIManual("E");
        }

        private void MnuraiF_Executed(object sender, ExecutedRoutedEventArgs e) => MnuraiF_Click(sender, e);

        private void MnuraiF_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Modules.MDSReview.ViewRAIManual("F");
        }

        private void MnuraiG_Executed(object sender, ExecutedRoutedEventArgs e) => MnuraiG_Click(sender, e);
        private void MnuraiG_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Modules.MDSReview.ViewRAIManual("G");
        }

        private void MnuraiH_Executed(object sender, ExecutedRoutedEventArgs e) => MnuraiH_Click(sender, e);

        private void MnuraiH_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Modules.MDSReview.ViewRAIManual("H");
        }

        private void MnuraiI_Executed(object sender, ExecutedRoutedEventArgs e) => MnuraiI_Click(sender, e);

        private void MnuraiI_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Modules.MDSReview.ViewRAIManual("I");
        }

        /// <summary>
        /// GG is passed as one two-letter code, in the same way as the single-letter sections
        /// around it.
        /// </summary>
        private void MnuraiGG_Executed(object sender, ExecutedRoutedEventArgs e) => MnuraiGG_Click(sender, e);

        private void MnuraiGG_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Modules.MDSReview.ViewRAIManual("GG");
        }

        private void MnuraiJ_Executed(object sender, ExecutedRoutedEventArgs e) => MnuraiJ_Click(sender, e);

        private void MnuraiJ_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Modules.MDSReview.ViewRAIManual("J");
        }

        private void MnuraiK_Executed(object sender, ExecutedRoutedEventArgs e) => MnuraiK_Click(sender, e);

        private void MnuraiK_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Modules.MDSReview.ViewRAIManual("K");
        }

        private void MnuraiL_Executed(object sender, ExecutedRoutedEventArgs e) => MnuraiL_Click(sender, e);

        private void MnuraiL_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Modules.MDSReview.ViewRAIManual("L");
        }

        private void MnuraiM_Executed(object sender, ExecutedRoutedEventArgs e) => MnuraiM_Click(sender,e);

        private void MnuraiM_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Modules.MDSReview.ViewRAIManual("M");
        }

        private void MnuraiN_Executed(object sender, ExecutedRoutedEventArgs e) => MnuraiN_Click(sender, e);

        private void MnuraiN_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Modules.MDSReview.ViewRAIManual("N");
        }

        private void MnuraiO_Executed(object sender, ExecutedRoutedEventArgs e) => MnuraiO_Click(sender, e);

        private void MnuraiO_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Modules.MDSReview.ViewRAIManual("O");
        }

        private void MnuraiP_Executed(object sender, ExecutedRoutedEventArgs e) => MnuraiP_Click(sender, e);

        private void MnuraiP_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Modules.MDSReview.ViewRAIManual("P");
        }

        private void MnuraiQ_Executed(object sender, ExecutedRoutedEventArgs e) => MnuraiQ_Click(sender, e);

        private void MnuraiQ_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Modules.MDSReview.ViewRAIManual("Q");
        }

        private void MnuraiS_Executed(object sender, ExecutedRoutedEventArgs e) => MnuraiS_Click(sender, e);

        private void MnuraiS_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Modules.MDSReview.ViewRAIManual("S");
        }

        private void MnuraiV_Executed(object sender, ExecutedRoutedEventArgs e) => MnuraiV_Click(sender, e);

        private void MnuraiV_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Modules.MDSReview.ViewRAIManual("V");
        }

        private void MnuraiX_Executed(object sender, ExecutedRoutedEventArgs e) => MnuraiX_Click(sender, e);

        private void MnuraiX_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Modules.MDSReview.ViewRAIManual("X");
        }

        private void MnuraiZ_Executed(object sender, ExecutedRoutedEventArgs e) => MnuraiZ_Click(sender, e);

        private void MnuraiZ_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Modules.MDSReview.ViewRAIManual("Z");
        }
        #endregion

        #region RAI Manual Menus


        private void AssmentForm_Executed(object sender, ExecutedRoutedEventArgs e) => Mnu_Form_Click(sender, e);

        /// <summary>
        /// Maps the record type in Pubrectype to one form name and passes it, with Pubtype and the
        /// global PubVersion, to ViewRAIForm. Some types share a form: NO and SO open the same one,
        /// as do NS and SS, and NT and ST. A null or unlisted Pubrectype fails every == test and
        /// reaches the error box at the end. For example, "NX" shows "No applicable form exists."
        /// and opens nothing.
        /// </summary>
        private void Mnu_Form_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            //Changes for 2019 release
            if (myReviewAssessment.Pubrectype == "NC")
            {
                Modules.MDSReview.ViewRAIForm("MDS3.0_NC_Comp", myReviewAssessment.Pubtype, MyReviewGlobals.PubVersion);
            }
            else if (myReviewAssessment.Pubrectype == "ND")
            {
                Modules.MDSReview.ViewRAIForm("MDS3.0_ND_Dschg", myReviewAssessment.Pubtype, MyReviewGlobals.PubVersion);
            }
            else if (myReviewAssessment.Pubrectype == "NO" | myReviewAssessment.Pubrectype == "SO")
            {
                Modules.MDSReview.ViewRAIForm("MDS3.0_NO_SO_OMRA-Other", myReviewAssessment.Pubtype, MyReviewGlobals.PubVersion);
            }
            else if (myReviewAssessment.Pubrectype == "NOD")
            {
                Modules.MDSReview.ViewRAIForm("MDS3.0_NOD_OMRA-Other-Dschg", myReviewAssessment.Pubtype, MyReviewGlobals.PubVersion);
            }
            else if (myReviewAssessment.Pubrectype == "NP")
            {
                Modules.MDSReview.ViewRAIForm("MDS3.0_NP_PPS", myReviewAssessment.Pubtype, MyReviewGlobals.PubVersion);
            }
            else if (myReviewAssessment.Pubrectype == "NQ")
            {
                Modules.MDSReview.ViewRAIForm("MDS3.0_NQ_Quarterly", myReviewAssessment.Pubtype, MyReviewGlobals.PubVersion);
            }
            else if (myReviewAssessment.Pubrectype == "NS" || myReviewAssessment.Pubrectype == "SS")
            {
                Modules.MDSReview.ViewRAIForm("MDS3.0_NS_SS_OMRA-SOT", myReviewAssessment.Pubtype, MyReviewGlobals.PubVersion);
            }
            else if (myReviewAssessment.Pubrectype == "NSD")
            {
                Modules.MDSReview.ViewRAIForm("MDS3.0_NSD_OMRA-SOT-Dschg", myReviewAssessment.Pubtype, MyReviewGlobals.PubVersion);
            }
            else if (myReviewAssessment.Pubrectype == "NT" || myReviewAssessment.Pubrectype == "ST")
            {
                Modules.MDSReview.ViewRAIForm("MDS3.0_NT_ST_Track", myReviewAssessment.Pubtype, MyReviewGlobals.PubVersion);
            }
            else if (myReviewAssessment.Pubrectype == "NPE")
            {
                Modules.MDSReview.ViewRAIForm("MDS3.0_NPE_Part_A_PPS_Discharge", myReviewAssessment.Pubtype, MyReviewGlobals.PubVersion);
            }

            //NEW for 2018
            else if (myReviewAssessment.Pubrectype == "SD")
            {
                Modules.MDSReview.ViewRAIForm("MDS3.0_SD_Dschg", myReviewAssessment.Pubtype, MyReviewGlobals.PubVersion);
            }
            else if (myReviewAssessment.Pubrectype == "SOD")
            {
                Modules.MDSReview.ViewRAIForm("MDS3.0_SOD_OMRA-Other-Dschg", myReviewAssessment.Pubtype, MyReviewGlobals.PubVersion);
            }
            else if (myReviewAssessment.Pubrectype == "SP")
            {
                Modules.MDSReview.ViewRAIForm("MDS3.0_SP_PPS", myReviewAssessment.Pubtype, MyReviewGlobals.PubVersion);
            }

            else if (myReviewAssessment.Pubrectype == "SSD")
            {
                Modules.MDSReview.ViewRAIForm("MDS3.0_SSD_OMRA-SOT-Dschg", myReviewAssessment.Pubtype, MyReviewGlobals.PubVersion);
            }
            else if (myReviewAssessment.Pubrectype == "SPE")
            {
                // SPE opens a form whose name also lists NPE, while NPE takes its own name above.
                // The comparisons are exact string equality, so "SPE" never reaches the "NPE"
                // branch and "NPE" never reaches this one.
                Modules.MDSReview.ViewRAIForm("MDS3.0_NPE_SPE_PPS_Part_A_Discharge", myReviewAssessment.Pubtype, MyReviewGlobals.PubVersion);
            }
            else if (myReviewAssessment.Pubrectype == "OSA") // @04/19/2023 adding OSA
            {
                Modules.MDSReview.ViewRAIForm("MDS3.0_OSA", myReviewAssessment.Pubtype, MyReviewGlobals.PubVersion);
            }
            else if (myReviewAssessment.Pubrectype == "IPA")
            {
                Modules.MDSReview.ViewRAIForm("MDS3.0_IPA", myReviewAssessment.Pubtype, MyReviewGlobals.PubVersion);
            }
            else
            {
                Share.ShowMessageBox("No applicable form exists.", "RAI Form", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Bound to Alt+A by BindShortcuts. The shortcut reaches the handler whether or not
        /// Mnu_FormAll is visible, because the command binding does not depend on the menu item.
        /// </summary>
        private void AssmentFormAll_Executed(object sender, ExecutedRoutedEventArgs e) => Mnu_FormAll_Click(sender, e);

        /// <summary>
        /// Unlike Mnu_Form_Click, this handler ignores Pubrectype, so every record type gets the
        /// same all-item listing name. ReviewAssessmentLoad makes its menu item visible only for
        /// the MDS30_2 through MDS30_12 and SWB30_2 through SWB30_12 types.
        /// </summary>
        private void Mnu_FormAll_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Like the per-type form above, the all-item listing is picked by Pubtype.
            Modules.MDSReview.ViewRAIForm("MDS3.0_ALL_Item _Listing", myReviewAssessment.Pubtype, MyReviewGlobals.PubVersion);
        }





        #endregion

        #region Explain More

        #region Explain Menus
        /// <summary>
        /// Passes the word INTRO rather than a section letter, so the introduction is opened
        /// through the same ViewRAIManual call as the lettered sections.
        /// </summary>
        private void Introduction_Executed(object sender, ExecutedRoutedEventArgs e) => Mnu_Introduction_Click(sender, e);
        private void Mnu_Introduction_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Modules.MDSReview.ViewRAIManual("INTRO");
        }

        #endregion

        #region Help Menus
        private void Helpusermanual_Executed(object sender, ExecutedRoutedEventArgs e) => Mnu_helpusermanual_Click(sender, e);
            
        /// <summary>
        /// Opens the reference manual PDF from the application's base directory; the file name is
        /// appended directly to the path QualifyPath returns. UseShellExecute = true lets the shell
        /// choose the program registered for .pdf, whereas with false Process.Start would try to
        /// run the file as an executable. A missing file or an absent viewer makes Start throw, and
        /// the exception is shown as a Help Error box.
        /// </summary>
        private void Mnu_helpusermanual_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                string strFile = HelperClasses.Share.QualifyPath(AppDomain.CurrentDomain.BaseDirectory) + "MDSQCT Reference Manual.pdf";
                System.Diagnostics.Process p = new System.Diagnostics.Process();
                p.StartInfo.FileName = strFile;
                p.StartInfo.UseShellExecute = true;
                p.Start();

            }
            catch (System.Exception E)
            {
                Share.ShowMessageBox("Help Error:" + E.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void Helpabout_Executed(object sender, ExecutedRoutedEventArgs e) => Mnu_helpabout_Click(sender, e);
           
        /// <summary>
        /// The three text boxes are filled before ShowDialog, which blocks until the About window
        /// closes. Close and the null assignment run only after it returns. Alt+B reaches this
        /// handler through Helpabout_Executed.
        /// </summary>
        private void Mnu_helpabout_Click(object sender, System.Windows.RoutedEventArgs e)
        {
                              
            About formAbout = new About();
            formAbout.txbCurrentUserId.Text = MyReviewGlobals.PubUserid;
            formAbout.txbVersionDate.Text = MyReviewGlobals.PubVersiondate;
            formAbout.txbVersionId.Text = MyReviewGlobals.PubVersion;
            formAbout.ShowDialog();
            formAbout.Close();
            formAbout = null;
        }
        #endregion


        #endregion
        #region Button Clicks
        /// <summary>
        /// Bound to Alt+P, so the keyboard pause banks time and hides the window exactly as the
        /// button does.
        /// </summary>
        private void Pause_Executed(object sender, ExecutedRoutedEventArgs e) => BtnPause_Click(sender, e);

        /// <summary>
        /// Pausing folds the elapsed time into the review's Totcumtime and hides this window until
        /// the pause dialog returns.
        /// </summary>
        private void BtnPause_Click(object sender, System.Windows.RoutedEventArgs e)
        {
           
            PauseWindow pWin = new PauseWindow();
            pWin.myGlobals = MyReviewGlobals;
            // Banks the time since Clock_start_date before the window hides: TimeCalc gets the
            // start, the current time and the previous total, and its result replaces Totcumtime.
            // The clock is restarted only after a true dialog result, so the time spent paused is
            // not added to the total.
            myReviewAssessment.Totcumtime = MDSReview.TimeCalc(myReviewAssessment.Clock_start_date, DateTime.Now, myReviewAssessment.Totcumtime);
            
            Boolean result = false;

            //find main window
            foreach (Window w in Application.Current.Windows)
            {
                // Places the pause box 200 units right of and 230 below the top-left corner of the
                // first open window named wdwMainManagement. If no open window has that name, the
                // pause box keeps its own start position.
                if (w.Name == "wdwMainManagement")
                {
                    pWin.Left = w.Left + 200;
                    pWin.Top = w.Top + 230;
                    break;
                }

            }


            //if pause dialog box is called from ReviewAssessment.xaml, "this" would show
            pWin.Owner = this;
            // Owner is set before hiding, so the modal pause box belongs to this window even while
            // this window is not shown.
            this.Visibility = Visibility.Hidden;


            // ShowDialog blocks this handler until the pause box closes, so every step after it
            // runs only once the user resumes or dismisses the pause.
            result = (bool)pWin.ShowDialog();

            // Only a true result shows this window again and restarts the clock. Any other result
            // leaves the window hidden and Clock_start_date at its earlier value.
            if (result == true)
            {
                grdReviewAssessment.Opacity = 100;
                this.Visibility = Visibility.Visible;
                pWin = null;
                myReviewAssessment.Clock_start_date = DateTime.Now;
            }
        }

        //save complete
        private void SaveComplete_Executed(object sender, ExecutedRoutedEventArgs e) => BtnSaveComplete_Click(sender, e);

        /// <summary>
        /// Saves the review as complete in three dependent steps: build the review XML stamped with
        /// today's date as yyyyMMdd, add or update the review record with status C, then update the
        /// assessment. A false from either database step returns at once, leaving the window open
        /// with every edit still in memory and Pubstatus unchanged, so the user can try again.
        /// </summary>
        private void BtnSaveComplete_Click(object sender, System.Windows.RoutedEventArgs e)
        {

            // Xmldata is replaced before AddUpdateReview runs, so that call, which receives the
            // Review by ref, sees the freshly built XML rather than the XML loaded at startup.
            myReviewAssessment.Xmldata = Modules.MDSSaveData.SaveReviewXML(ref MyReviewGlobals, ref myReviewAssessment, "C", Share.DateFormat(System.DateTime.Now.ToString("yyyyMMdd")));
            if (Modules.MDSSaveData.AddUpdateReview(ref MyReviewGlobals, ref myReviewAssessment, "C") == false)
            {
                return;
            }
            else
            {
                if (Modules.MDSSaveData.UpdateAssessment(ref MyReviewGlobals, ref myReviewAssessment) == false)
                {
                    return;
                }
                else
                {
                    // The status fields are set only after both database steps succeed. They are
                    // then passed to ReviewAssessmentPostActions with the rights, assessment id,
                    // data connection, user id, and the opener's ListView and list by ref, before
                    // the window closes.
                    myReviewAssessment.Pubstatus = "C";
                    myReviewAssessment.Pubreview_done = true;
                    MDSReview myreview = new MDSReview();
                    myreview.ReviewAssessmentPostActions(myReviewAssessment.Pubreview_done, myReviewAssessment.Pubstatus, MyReviewGlobals.PubRights, myReviewAssessment.Pubassessment_id,
                         MyReviewGlobals.QCDataConn, MyReviewGlobals.PubUserid, ref mainAssessments, ref mainAssessmentList);
                    myreview = null;
                    Close();
                }
            }
        }

        private void ReviewReport_Executed(object sender, ExecutedRoutedEventArgs e) => BtnReport_Click(sender, e);

        /// <summary>
        /// Writes the review report as an HTML file and shows it in a modal ReportBrowser. The file
        /// name joins TMP_REVIEW_RPT, the time as yyyyMMddHHmmss, the user id passed through
        /// ValidFileName, and .HTML. For example, user id qa1 at 14:03:09 gives a name ending in
        /// 140309qa1.HTML, if ValidFileName keeps that id as is. Alt+T runs the same handler.
        /// </summary>
        private void BtnReport_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            
            string buf = string.Empty;
            String tmpfile = "TMP_REVIEW_RPT" + DateTime.Now.ToString("yyyyMMddHHmmss") + Share.ValidFileName(MyReviewGlobals.PubUserid) + ".HTML";
            string tmpfiletodisplay = string.Empty;
            // An empty report path falls back to a reports folder under the current directory,
            // which is not checked for existence; only a configured path must exist. A null path
            // is not equal to string.Empty, so it takes the configured branch, where
            // Directory.Exists(null) returns false and the error message stops the report.
            if (MyReviewGlobals.PubReportPath == string.Empty)
            {
                tmpfiletodisplay = System.Environment.CurrentDirectory + @"\reports\";
            }
            else
            {
                if (System.IO.Directory.Exists(MyReviewGlobals.PubReportPath) == false)
                {
                    Share.ShowMessageBox("Reports Directory " + MyReviewGlobals.PubReportPath + " does not exist.  Change in Options menu on MDS QCT Management Window.", "Assessment Report Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                tmpfiletodisplay = Share.QualifyPath(MyReviewGlobals.PubReportPath);
            }
            tmpfiletodisplay = tmpfiletodisplay + tmpfile;
            //load review data
            // A failed load stops the report only; the review and its edits stay open.
            if (Modules.MDSLoadData.LoadReportReviewCollection(ref myReviewAssessment) == false)
            {
                return;
            }
            // The font size is copied from the globals onto the Review just before rendering,
            // because RunReviewReportHTML receives only the Review.
            myReviewAssessment.PubFontSize = MyReviewGlobals.PubFontSize;

            buf = Modules.MDSReports.RunReviewReportHTML(ref myReviewAssessment);
            // A null or empty buffer ends the report silently: no file is written and no window
            // opens.
            if (String.IsNullOrEmpty(buf))
            {
                return;
            }
            // The same HTML is both saved to disk and handed to ReportBrowser as PubHTML, with the
            // file's path as PubAssessfile. ReportLoadBrowserURI is called before ShowDialog, so
            // its work is finished before the modal window appears.
            HelperClasses.XMLHelper.SaveTextFile(tmpfiletodisplay, buf);
            ReportBrowser reportDisplay = new ReportBrowser();
            reportDisplay.Title = "Review Assessment Report Window";

            reportDisplay.myReportAssess = myReviewAssessment;

            reportDisplay.PubHelpfile = MyReviewGlobals.PubHelpFile;
            reportDisplay.PubAssessfile = tmpfiletodisplay;
            reportDisplay.PubHTML = buf;
            reportDisplay.PubReportOptionsPath = MyReviewGlobals.PubReportPath;
            reportDisplay.PubReport = "REVIEW";
            reportDisplay.ReportLoadBrowserURI();
            reportDisplay.ShowDialog();
        }

        /// <summary>
        /// Reviews the selected row. The row and its Mvars1 entry fill a ReviewDataEntryItem, which
        /// MDSReview.ReviewItem edits. On a true return without cancel, the answer is written back
        /// under the item's location, that item's rules are rerun and the list is reloaded. The
        /// score totals, review string, review ADL, RUG and PDPM results and the score panel are
        /// then recomputed in that order, each step reading what the earlier one wrote.
        /// </summary>
        private void BtnReview_Click(object sender, RoutedEventArgs e)
        {
            string snfrug = string.Empty, snfrugmodel = string.Empty, sdlscore = string.Empty, ruglist = string.Empty;
            ReviewAssessmentItemsList SelectedReviewItem = new ReviewAssessmentItemsList();
            ReviewDataEntryItem myReviewItem = new ReviewDataEntryItem();
            myReviewItem.InitializeReviewItem();
            // With no selected row, focus returns to the list and nothing else happens. This guard
            // also covers a double-click routed here from LstReview_MouseDoubleClick while no row
            // is selected.
            if (LstReview.SelectedItems.Count == 0)
            {
                Share.ShowMessageBox("An Item must be selected.", "Select Review Item", MessageBoxButton.OK, MessageBoxImage.Information);
                LstReview.Focus();
                return;
            }
            try
            {
                SelectedReviewItem = (ReviewAssessmentItemsList)LstReview.SelectedItem;
                // The list index is kept so the reloaded list can select the edited row again.
                myReviewItem.selectedItemlistindex = LstReview.SelectedIndex; //use to favor location index
                myReviewItem.Itemname = SelectedReviewItem.ItemName.ToUpperInvariant();

                // Label rows stop here, before any Mvars1 lookup or editor call, so a label row
                // never opens the review editor.
                if (SelectedReviewItem.IsLabel) //Items that are labels such as item header
                {
                    Share.ShowMessageBox("This item is a label and is not available for review.", "Select Review Item", MessageBoxButton.OK, MessageBoxImage.Information);
                    myReviewItem.Itemreadonly = true;
                    return;
                }

                // Disabled and read-only rows still open the editor. Itemreadonly travels with the
                // item into ReviewItem, and both checks can apply to the same row, each showing
                // its own message.
                if (SelectedReviewItem.Reviewed == "DISABLED")
                {
                    Share.ShowMessageBox("This item is disabled.  You cannot save any changes on the following screen.", "Select Review Item", MessageBoxButton.OK, MessageBoxImage.Information);
                    myReviewItem.Itemreadonly = true;
                }

                if (myReviewAssessment.Mvars1[SelectedReviewItem.ItemName.ToUpperInvariant()].read_only)
                {
                    Share.ShowMessageBox("Item is read only.  You cannot save any changes on the following screen.", "Select Review Item", MessageBoxButton.OK, MessageBoxImage.Information);
                    myReviewItem.Itemreadonly = true;
                }

                // Location, upper-cased, becomes the key for the write-back and the
                // FireVariableRules call after the editor returns, so an edited item is updated
                // under its location rather than under its row name.
                myReviewItem.Location = myReviewAssessment.Mvars1[SelectedReviewItem.ItemName.ToUpperInvariant()].location.ToUpperInvariant();
                myReviewItem.Locedittype = myReviewAssessment.Mvars1[SelectedReviewItem.ItemName.ToUpperInvariant()].edittype.ToString();
                myReviewItem.Item_title = SelectedReviewItem.Item;
                myReviewItem.Original_title = SelectedReviewItem.ItemName;
                myReviewItem.Original_value = SelectedReviewItem.OriginalValue;
                myReviewItem.Review_value = SelectedReviewItem.Reviewed;
                myReviewItem.Reason = myReviewAssessment.Mvars1[SelectedReviewItem.ItemName].reason;
                myReviewItem.Notes = myReviewAssessment.Mvars1[SelectedReviewItem.ItemName].notes;
                myReviewItem.Length = myReviewAssessment.Mvars1[SelectedReviewItem.ItemName].length;
                myReviewItem.Number_maximum_text = myReviewAssessment.Mvars1[SelectedReviewItem.ItemName].number_maximum_text;
                myReviewItem.Number_minimum_text = myReviewAssessment.Mvars1[SelectedReviewItem.ItemName].number_minimum_text;
                myReviewItem.Number_maximum = myReviewAssessment.Mvars1[SelectedReviewItem.ItemName].number_maximum;
                myReviewItem.Number_minimum = myReviewAssessment.Mvars1[SelectedReviewItem.ItemName].number_minimum;
                myReviewItem.Date_partial = myReviewAssessment.Mvars1[SelectedReviewItem.ItemName].date_partial;
                // Do_p1b is raised only when Pubtype is exactly SWB or MDS and the raw location,
                // not the upper-cased copy, contains 38B or P1B respectively. Contains is
                // case-sensitive, so a location spelled with a lower-case p1b would not set it.
                // Every other Pubtype, including the 3.0 types, leaves Do_p1b as
                // InitializeReviewItem left it.
                if (myReviewAssessment.Pubtype == "SWB")
                {
                    if (myReviewAssessment.Mvars1[SelectedReviewItem.ItemName].location.Contains("38B"))
                    {
                        myReviewItem.Do_p1b = true;
                    }
                }
                else if (myReviewAssessment.Pubtype == "MDS")
                {

                    if (myReviewAssessment.Mvars1[SelectedReviewItem.ItemName].location.Contains("P1B"))
                    {
                        myReviewItem.Do_p1b = true;
                    }
                }

                // ReviewItem reports through its return value and through fields on myReviewItem.
                // A false return skips every step below.
                if (Modules.MDSReview.ReviewItem(ref myReviewAssessment, ref myReviewItem))
                {
                    // A cancel inside the editor skips all recalculation. With a non-empty
                    // Calculator_option, the write-back, the rule run and the list reload are
                    // skipped, but the totals, the review string and the grouper results below are
                    // still recomputed from the rows as they stand.
                    if (myReviewItem.reviewcancel == false)
                    {
                        //if there are skips, there will be a restart of this subroutine (2) using this calculator option
                        if (String.IsNullOrEmpty(myReviewItem.Calculator_option))
                        {
                            // update reason on array
                            myReviewAssessment.Mvars1[myReviewItem.Location].reason = myReviewItem.Reason;
                            myReviewAssessment.Mvars1[myReviewItem.Location].notes = myReviewItem.Notes;
                            // ajudval is the value ReviewValue prefers, so it must be written
                            // before the rules, the match rebuild and the review string are
                            // rebuilt. Otherwise those steps would still see the previous answer.
                            myReviewAssessment.Mvars1[myReviewItem.Location].ajudval = myReviewItem.Review_value;

                            // The item's skip rules follow the change on the review column; the
                            // items they clear or enable change too, so every row is rebuilt.
                            MDSInference.FireVariableRules(ref myReviewAssessment, myReviewItem.Location, true, 3, false, true, myReviewItem.Location, "2");
                            MDSReview.BuildMatchAll(ref myReviewAssessment, true, true);

                            //update the screen
                            Modules.MDSLoadData.LoadReviewList(ref myReviewAssessment, ref LstReview, ref ReviewItemsList);
                            // The row index saved before editing is reapplied to the rebuilt list.
                            // It restores the same row only while the reload keeps the rows in the
                            // same order and count.
                            LstReview.SelectedIndex = myReviewItem.selectedItemlistindex;
                        }

                        //calculate numerator and denominator
                        myReviewAssessment.Numerator = 0;
                        myReviewAssessment.Denominator = 0;
                        myReviewAssessment.Numerator_5percent = 0;
                        myReviewAssessment.Numerator_reason_adjusted = 0;
                        ReviewAssessmentItemsList reviewitems = new ReviewAssessmentItemsList();
                        // The four totals were zeroed above and are built up again by SumItemScore
                        // for each non-label row now in LstReview. The sums therefore cover the
                        // rows that list holds, which CmbFilter_SelectionChanged reloads for each
                        // filter choice, rather than every entry in Mvars1.
                        for (var i = 0; i <= LstReview.Items.Count - 1; i++)
                        {
                            reviewitems = (ReviewAssessmentItemsList)LstReview.Items[i];
                            // A label row carries the key of its group's first item: count that item once.
                            if (reviewitems.IsLabel) continue;
                            // The row key and the location found under it are both upper-cased, so
                            // SumItemScore receives the same form of key that the write-back used.
                            MDSReview.SumItemScore(ref myReviewAssessment, myReviewAssessment.Mvars1[reviewitems.ItemKey.ToUpperInvariant()].location.ToUpperInvariant());
                        }

                        // The review string is rebuilt after the write-back and the sums. DoRUGS
                        // and the PDPM block below both read Assessment_string_review, so moving
                        // this line later would give them the previous answers.
                        myReviewAssessment.Assessment_string_review = MDSReview.BuildReviewStringFromCollection(ref myReviewAssessment);

                        //Calculate ADL Score
                        MDSReview.GetADLScore(ref myReviewAssessment,"R");

                        //calculate rufs
                        Modules.MDSRugs.DoRUGS(myReviewAssessment.Pubtype, myReviewAssessment.Pubrural_urban_flag, myReviewAssessment.Assessment_string_review,
                            ref snfrug, ref snfrugmodel, false, myReviewAssessment.DictConn, ref sdlscore, ref ruglist);
                        // DoRUGS gets false as its sixth argument here, where BtnRUG_Click passes
                        // true when it asks for the alternate model. It fills snfrug, snfrugmodel,
                        // sdlscore and ruglist through ref, and these are copied to the
                        // review-side fields.
                        myReviewAssessment.Fiqc_review_rug = snfrug;
                        myReviewAssessment.Fiqc_review_rug_model = snfrugmodel;
                        // Only the MDS 3.0 grouping gives an ADL score; the 1.x types keep GetADLScore's.
                        if (!string.IsNullOrEmpty(sdlscore)) myReviewAssessment.Fiqc_review_adl = sdlscore;
                        myReviewAssessment.Rug_detail_list_review = ruglist;

                        // A fresh ClsPDPMItem is filled on each review: the type, the review
                        // string and, when readable, an assessment date. Do_snfpdpm later reads
                        // these to produce HIPPSCode.
                        var pdpmItem = new ClsPDPMItem();
                        string v_A0310A = string.Empty, v_A0310B = string.Empty;
                        DateTime V_assessmentdate;
                        




                        //pdpm for review
                        pdpmItem.Thepubtype = myReviewAssessment.Pubtype;
                        pdpmItem.Mdsrecord = myReviewAssessment.Assessment_string_review;
                        // The date is read only when the two characters at offset 489 are not
                        // blank. The slices at 489 (two characters), 491 (two) and 485 (four) are
                        // joined with slashes in that order, so a segment laid out as yyyyMMdd
                        // starting at 485 becomes MM/dd/yyyy. TryParse uses the current culture;
                        // if it fails, AssessmentDate keeps its starting value.
                        if (myReviewAssessment.Assessment_string_review.Substring(489, 2).Trim() != string.Empty)
                        {
                            var dday = myReviewAssessment.Assessment_string_review.Substring(489, 2) + "/" + myReviewAssessment.Assessment_string_review.Substring(491, 2) + "/" + myReviewAssessment.Assessment_string_review.Substring(485, 4);
                            if (DateTime.TryParse(dday, out V_assessmentdate))
                            {
                                pdpmItem.AssessmentDate = V_assessmentdate;
                            }
                        }

                        // Only the _9 through _12 types read the gate values; for other types,
                        // v_A0310A stays empty and the PDPM gate below fails. The gate also needs
                        // A0310A not blank and A0310B equal to 01 or 08, or 99 with the state code
                        // 1. Wrapping in semicolons makes Contains match whole entries: "08" gives
                        // ";08;", which ";01;08;" contains; "8" gives ";8;", which it does not; an
                        // empty value gives ";;", which neither list contains.
                        if (myReviewAssessment.Pubtype == "MDS30_9" | myReviewAssessment.Pubtype == "SWB30_9"
                            | myReviewAssessment.Pubtype == "MDS30_10" | myReviewAssessment.Pubtype == "SWB30_10"
                            | myReviewAssessment.Pubtype == "MDS30_11" | myReviewAssessment.Pubtype == "SWB30_11"
                            | myReviewAssessment.Pubtype == "MDS30_12" | myReviewAssessment.Pubtype == "SWB30_12")
                        {
                            // The state code is the single character at zero-based offset 1826,
                            // which is position 1827 counted from one, the position
                            // BtnPDPM_Click's explanation text names.
                            pdpmItem.STATE_PDPM_OBRA_CD = myReviewAssessment.Assessment_string_review.Substring(1826, 1);
                            // Both gate values are the review's answers, as the grouped review
                            // string holds them.
                            v_A0310A = ReviewValue("A0310A");
                            v_A0310B = ReviewValue("A0310B");
                        }

                        //Recalculate PDPM when new version F2440
                        if ((myReviewAssessment.Pubtype == "MDS30_9" | myReviewAssessment.Pubtype == "SWB30_9"
                            | myReviewAssessment.Pubtype == "MDS30_10" | myReviewAssessment.Pubtype == "SWB30_10"
                            | myReviewAssessment.Pubtype == "MDS30_11" | myReviewAssessment.Pubtype == "SWB30_11"
                            | myReviewAssessment.Pubtype == "MDS30_12" | myReviewAssessment.Pubtype == "SWB30_12")
                            && v_A0310A != string.Empty
                            && (";01;08;".Contains(";" + v_A0310B + ";") ||
                                        (";99;".Contains(";" + v_A0310B + ";") && pdpmItem.STATE_PDPM_OBRA_CD == "1")))
                        {
                            // Review_Assessment = true marks this as the review side for
                            // Do_snfpdpm, which fills HIPPSCode by ref. ReviewAssessmentLoad
                            // passes false for the original side.
                            pdpmItem.Review_Assessment = true;
                            HelperClasses.PDPM.Do_snfpdpm(ref pdpmItem);
                            myReviewAssessment.Fiqc_review_pdpm = pdpmItem.HIPPSCode.Trim();
                        }
                        else
                        {
                            // Outside the gate, both codes are set to N/A. The assignment after
                            // this if/else runs on both paths, so Fiqc_review_pdpm ends as either
                            // the trimmed computed code or N/A, never a value left over from a
                            // previous review.
                            pdpmItem.HIPPSCode = "N/A";
                            pdpmItem.HIPPSVersionCode = "N/A";
                        }




                        //@07.28.2022
                        myReviewAssessment.Fiqc_review_pdpm = pdpmItem.HIPPSCode.Trim();

                        // The score panel is reloaded last, after every review-side field it can
                        // show has been updated.
                        Modules.MDSLoadData.LoadReviewScoresData(ref LstScore, ref ScoreList, ref myReviewAssessment);
                   } // not canceled from within review item


                }
            }
            catch (Exception ex)
            {
                // Any exception from the lookups, the editor or the recalculation ends here and
                // its message is shown. Steps finished before the throw stay done; for example, an
                // Mvars1 write-back is kept even if the later RUG call fails.
                Share.ShowMessageBox("Could not review item: " + ex.Message, "Review Item Error", MessageBoxButton.OK, MessageBoxImage.Error);

            }

        }//BtnReview_Click

        /// <summary>
        /// An item's value in the review string: the reviewed value when there is one, else the
        /// original, "@" being blank (as BuildReviewStringFromCollection builds it).
        /// </summary>
        private string ReviewValue(string key)
        {
            // Examples: ajudval null or empty with origval "01" gives "01"; ajudval "08" gives
            // "08" whatever origval holds; ajudval "@" gives an empty string, which fails the
            // not-blank A0310A test in the PDPM gate.
            string value = string.IsNullOrEmpty(myReviewAssessment.Mvars1[key].ajudval) ? myReviewAssessment.Mvars1[key].origval : myReviewAssessment.Mvars1[key].ajudval;
            return value == "@" ? string.Empty : value;
        }


        /// <summary>
        /// GetAssessmentDefaultItems fills the helper, and a false return stops everything. Four
        /// screen settings are then copied onto the Review, and ResetDefaultVars is set true before
        /// LoadDictionaryVars, where ReviewAssessmentLoad passes false to the same call. The list
        /// and score panel are reloaded last; a failed load returns before the later steps. Rights
        /// V disable this button during load.
        /// </summary>
        private void BtnDefault_Click(object sender, RoutedEventArgs e)
            {
                //gets settings from HelperClass, sets myGlobals Item Number and Default
                if (Modules.MDSReview.GetAssessmentDefaultItems(ref MyReviewGlobals, ref myReviewHelperSettings, true, false) == false)
                {
                    return;
                }
                myReviewAssessment.Pubscreens = myReviewHelperSettings.Screens;
                myReviewAssessment.Pubscreenset = myReviewHelperSettings.Screenset;
                myReviewAssessment.Pubmdstandu = myReviewHelperSettings.Mdstandu;
                myReviewAssessment.Pubmdsfacop = myReviewHelperSettings.Mdsfacop;
                myReviewAssessment.ResetDefaultVars = true;
                //to reset default items we need to reload dictionary.  Public defaults param is set, so they should be reset
                if (Modules.MDSLoadData.LoadDictionaryVars(ref myReviewAssessment) == false)
                {
                    return;
                }

                if (Modules.MDSLoadData.LoadReviewList(ref myReviewAssessment, ref LstReview, ref ReviewItemsList) == false)
                {
                    return;
                }
                Modules.MDSLoadData.LoadReviewScoresData(ref LstScore, ref ScoreList, ref myReviewAssessment);

            }

        //save in use
        private void SaveInUse_Executed(object sender, ExecutedRoutedEventArgs e) => BtnSaveInUse_Click(sender, e);

        private void BtnSaveInUse_Click(object sender, RoutedEventArgs e)
        {
            myReviewAssessment.Xmldata = Modules.MDSSaveData.SaveReviewXML(ref MyReviewGlobals, ref myReviewAssessment, "I", Share.DateFormat(System.DateTime.Now.ToString("yyyyMMdd")));
            if (Modules.MDSSaveData.AddUpdateReview(ref MyReviewGlobals, ref myReviewAssessment, "I") == false)
            {
                return;
            }
            else
            {
                if (Modules.MDSSaveData.UpdateAssessment(ref MyReviewGlobals, ref myReviewAssessment) == false)
                {
                    return;
                }
                else
                {
                    myReviewAssessment.Pubstatus = "I";
                    myReviewAssessment.Pubreview_done = true;
                    MDSReview myreview = new MDSReview();
                    myreview.ReviewAssessmentPostActions(myReviewAssessment.Pubreview_done, myReviewAssessment.Pubstatus, MyReviewGlobals.PubRights, myReviewAssessment.Pubassessment_id,
                             MyReviewGlobals.QCDataConn, MyReviewGlobals.PubUserid, ref mainAssessments, ref mainAssessmentList);
                    myreview = null;
                    Close();
                }

            }
        }

        //cancel
        private void Cancel_Executed(object sender, ExecutedRoutedEventArgs e) => BtnCancel_Click(sender, e);

        /// <summary>
        /// A No answer leaves the window as it was; a Yes closes it without saving. Viewers with
        /// rights V, whose load disabled saving, skip the FreezeClearAssessment call, which is
        /// given an empty string as its second argument.
        /// </summary>
        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            if (Share.ShowYesNoMessageBox("Are you sure you want to cancel?", "Cancel") == true)
            {
                // Releases the assessment lock, as the save paths' post-actions do.
                if (MyReviewGlobals.PubRights != "V") Modules.MDSSaveData.FreezeClearAssessment(MyReviewGlobals.QCDataConn, "", myReviewAssessment.Pubassessment_id, MyReviewGlobals.PubUserid);
                Close();

            }


        }





        #endregion


        #region Other Methods
        /// <summary>
        /// Prepares the window and the shared Review. The caller gets true when every step
        /// finished, and false when a step failed, when the user declined to continue another
        /// user's review, or after an exception was shown. The steps run in a fixed order:
        /// dictionary settings before any read, stored strings before the filters and the prompt,
        /// rules and match before the list, and the review string before the review-side grouping.
        /// </summary>
        public Boolean ReviewAssessmentLoad()
        {
            // origsnfrugmodel and revsnfrugmodel keep the two models apart. snfrug, sdlscore and
            // ruglist are shared by both DoRUGS calls, so each result is copied to its field
            // before the next call overwrites it.
            string snfrug = string.Empty, snfrugmodel = string.Empty, sdlscore = string.Empty, ruglist = string.Empty, origsnfrugmodel = string.Empty, revsnfrugmodel = string.Empty;

            try
            {

                //read only =  false => rights= V or review_done and not pause   
                MyReviewGlobals.PubLoadingForm = true;
                // The clock restarts here, so time spent in the window before loading is not
                // counted. Further down, Totcumtime is seeded from the stored Adjudication_time,
                // so each pause adds to the total already saved rather than starting from zero.
                myReviewAssessment.Clock_start_date = DateTime.Now;
                myReviewAssessment.DictICD10Conn = MyReviewGlobals.ICD10Conn;
                myReviewAssessment.DictICD9Conn = MyReviewGlobals.ICD9Conn;

                // Chooses the dictionary connection and table from Pubtype. MDS and every
                // MDS30/SWB30 pair use MDSDictConn with one table per pair; for example, both
                // MDS30_7 and SWB30_7 use MDSDictTable30_2_01_0. The 3.0 cases also show the form
                // and manual menus, and _2 through _12 add the all-item listing. Every case sets
                // DictDataConn to QCDataConn.
                switch (myReviewAssessment.Pubtype)
                {
                    case "MDS":
                        myReviewAssessment.DictConn = MyReviewGlobals.MDSDictConn;
                        myReviewAssessment.DictDataConn = MyReviewGlobals.QCDataConn;
                        myReviewAssessment.DictTable = MyReviewGlobals.MDSDictTable;
                        break;
                    case "MDS30":
                    case "SWB30":
                        myReviewAssessment.DictConn = MyReviewGlobals.MDSDictConn;
                        myReviewAssessment.DictDataConn = MyReviewGlobals.QCDataConn;
                        myReviewAssessment.DictTable = MyReviewGlobals.MDSDictTable30;

                        //RAI forms/manual
                        Mnu_AssessmentForm.Visibility = Visibility.Visible;
                        Mnu_RAIManual.Visibility = Visibility.Visible;

                        break;
                    case "MDS30_1":
                    case "SWB30_1":
                        myReviewAssessment.DictConn = MyReviewGlobals.MDSDictConn;
                        myReviewAssessment.DictDataConn = MyReviewGlobals.QCDataConn;
                        myReviewAssessment.DictTable = MyReviewGlobals.MDSDictTable30_1_02_1;

                        //RAI forms/manual
                        Mnu_AssessmentForm.Visibility = Visibility.Visible;
                        Mnu_RAIManual.Visibility = Visibility.Visible;

                        break;
                    case "MDS30_2":
                    case "SWB30_2":
                        myReviewAssessment.DictConn = MyReviewGlobals.MDSDictConn;
                        myReviewAssessment.DictDataConn = MyReviewGlobals.QCDataConn;
                        myReviewAssessment.DictTable = MyReviewGlobals.MDSDictTable30_1_10_1;

                        //RAI forms/manual
                        Mnu_AssessmentForm.Visibility = Visibility.Visible;
                        Mnu_RAIManual.Visibility = Visibility.Visible;
                        //entire collection
                        Mnu_FormAll.Visibility = Visibility.Visible;
                        break;
                    case "MDS30_3":
                    case "SWB30_3":
                        myReviewAssessment.DictConn = MyReviewGlobals.MDSDictConn;
                        myReviewAssessment.DictDataConn = MyReviewGlobals.QCDataConn;
                        myReviewAssessment.DictTable = MyReviewGlobals.MDSDictTable30_1_13_1;

                        //RAI forms/manual
                        Mnu_AssessmentForm.Visibility = Visibility.Visible;
                        Mnu_RAIManual.Visibility = Visibility.Visible;
                        //entire collection
                        Mnu_FormAll.Visibility = Visibility.Visible;
                        break;
                    case "MDS30_4":
                    case "SWB30_4":
                        myReviewAssessment.DictConn = MyReviewGlobals.MDSDictConn;
                        myReviewAssessment.DictDataConn = MyReviewGlobals.QCDataConn;
                        myReviewAssessment.DictTable = MyReviewGlobals.MDSDictTable30_1_14_0;

                        //RAI forms/manual
                        Mnu_AssessmentForm.Visibility = Visibility.Visible;
                        Mnu_RAIManual.Visibility = Visibility.Visible;
                        //entire collection
                        Mnu_FormAll.Visibility = Visibility.Visible;
                        break;
                    case "MDS30_5":
                    case "SWB30_5":
                        myReviewAssessment.DictConn = MyReviewGlobals.MDSDictConn;
                        myReviewAssessment.DictDataConn = MyReviewGlobals.QCDataConn;
                        myReviewAssessment.DictTable = MyReviewGlobals.MDSDictTable30_1_15_0;

                        //RAI forms/manual
                        Mnu_AssessmentForm.Visibility = Visibility.Visible;
                        Mnu_RAIManual.Visibility = Visibility.Visible;
                        //entire collection
                        Mnu_FormAll.Visibility = Visibility.Visible;
                        break;
                    case "MDS30_6":
                    case "SWB30_6":
                        myReviewAssessment.DictConn = MyReviewGlobals.MDSDictConn;
                        myReviewAssessment.DictDataConn = MyReviewGlobals.QCDataConn;
                        myReviewAssessment.DictTable = MyReviewGlobals.MDSDictTable30_1_16_0;

                        //RAI forms/manual
                        Mnu_AssessmentForm.Visibility = Visibility.Visible;
                        Mnu_RAIManual.Visibility = Visibility.Visible;
                        //entire collection
                        Mnu_FormAll.Visibility = Visibility.Visible;
                        break;
                    case "MDS30_7":
                    case "SWB30_7":
                        myReviewAssessment.DictConn = MyReviewGlobals.MDSDictConn;
                        myReviewAssessment.DictDataConn = MyReviewGlobals.QCDataConn;
                        myReviewAssessment.DictTable = MyReviewGlobals.MDSDictTable30_2_01_0;

                        //RAI forms/manual
                        Mnu_AssessmentForm.Visibility = Visibility.Visible;
                        Mnu_RAIManual.Visibility = Visibility.Visible;
                        //entire collection
                        Mnu_FormAll.Visibility = Visibility.Visible;
                        break;
                    case "MDS30_8":
                    case "SWB30_8":
                        myReviewAssessment.DictConn = MyReviewGlobals.MDSDictConn;
                        myReviewAssessment.DictDataConn = MyReviewGlobals.QCDataConn;
                        myReviewAssessment.DictTable = MyReviewGlobals.MDSDictTable30_2_02_0;

                        //RAI forms/manual
                        Mnu_AssessmentForm.Visibility = Visibility.Visible;
                        Mnu_RAIManual.Visibility = Visibility.Visible;
                        //entire collection
                        Mnu_FormAll.Visibility = Visibility.Visible;
                        break;
                    case "MDS30_9":
                    case "SWB30_9":
                        myReviewAssessment.DictConn = MyReviewGlobals.MDSDictConn;
                        myReviewAssessment.DictDataConn = MyReviewGlobals.QCDataConn;
                        myReviewAssessment.DictTable = MyReviewGlobals.MDSDictTable30_3_00_0;

                        //RAI forms/manual
                        Mnu_AssessmentForm.Visibility = Visibility.Visible;
                        Mnu_RAIManual.Visibility = Visibility.Visible;
                        //entire collection
                        Mnu_FormAll.Visibility = Visibility.Visible;
                        break;
                    case "MDS30_10":
                    case "SWB30_10":
                        myReviewAssessment.DictConn = MyReviewGlobals.MDSDictConn;
                        myReviewAssessment.DictDataConn = MyReviewGlobals.QCDataConn;
                        myReviewAssessment.DictTable = MyReviewGlobals.MDSDictTable30_3_01_1;

                        //RAI forms/manual
                        Mnu_AssessmentForm.Visibility = Visibility.Visible;
                        Mnu_RAIManual.Visibility = Visibility.Visible;
                        //entire collection
                        Mnu_FormAll.Visibility = Visibility.Visible;
                        break;
                    case "MDS30_11":
                    case "SWB30_11":
                        myReviewAssessment.DictConn = MyReviewGlobals.MDSDictConn;
                        myReviewAssessment.DictDataConn = MyReviewGlobals.QCDataConn;
                        myReviewAssessment.DictTable = MyReviewGlobals.MDSDictTable30_3_01_2;

                        //RAI forms/manual
                        Mnu_AssessmentForm.Visibility = Visibility.Visible;
                        Mnu_RAIManual.Visibility = Visibility.Visible;
                        //entire collection
                        Mnu_FormAll.Visibility = Visibility.Visible;
                        break;
                    case "MDS30_12":
                    case "SWB30_12":
                        myReviewAssessment.DictConn = MyReviewGlobals.MDSDictConn;
                        myReviewAssessment.DictDataConn = MyReviewGlobals.QCDataConn;
                        myReviewAssessment.DictTable = MyReviewGlobals.MDSDictTable30_3_10_2;

                        //RAI forms/manual
                        Mnu_AssessmentForm.Visibility = Visibility.Visible;
                        Mnu_RAIManual.Visibility = Visibility.Visible;
                        //entire collection
                        Mnu_FormAll.Visibility = Visibility.Visible;
                        break;

                    // Reached by SWB, by any Pubtype not listed above, and by a null Pubtype. It
                    // uses the SWB connection and table, and leaves the menus untouched.
                    default:
                        myReviewAssessment.DictDataConn = MyReviewGlobals.QCDataConn;
                        myReviewAssessment.DictConn = MyReviewGlobals.SWBDictConn; ;
                        myReviewAssessment.DictTable = MyReviewGlobals.SWBDictTable;
                        break;
                }

                //Get xml 
                myReviewAssessment.HeaderIDstring = Modules.MDSReadData.GetReviewHeaderXML(ref myReviewAssessment);

                //any changes needed based on rights
                if (MyReviewGlobals.PubRights == "V")
                {
                    // Rights V make the review read-only and disable review, both saves and the
                    // default reset on buttons and menus. Read_only set here also keeps viewers
                    // out of the other-user prompt below.
                    myReviewAssessment.ReviewReadOnly = true;
                    myReviewAssessment.Read_only = true;
                    BtnReview.IsEnabled = false;
                    BtnSaveComplete.IsEnabled = false;
                    BtnSaveInUse.IsEnabled = false;
                    BtnDefault.IsEnabled = false;
                    Mnu_SaveComplete.IsEnabled = false;
                    Mnu_SaveInUse.IsEnabled = false;
                    Mnu_ChangeDefaultItem.IsEnabled = false;
                }

                // load original and review string
                if (Modules.MDSReadData.GetReviewData(MyReviewGlobals, ref myReviewAssessment) == false)
                {
                    return false;
                }

                //load filters for combobox
                if (string.IsNullOrEmpty(myReviewAssessment.Pubfilterid))
                {
                    myReviewAssessment.Pubfilterid = myReviewAssessment.FilterId;
                }

                // Filter id resolution: a preset Pubfilterid wins, otherwise the stored FilterId
                // is used; "999999" is then replaced by "13", and a still-empty id becomes "-1".
                // Examples: Pubfilterid empty with FilterId "999999" gives "13"; both empty gives
                // "-1"; Pubfilterid "5" stays "5" whatever FilterId holds.
                if (myReviewAssessment.Pubfilterid == "999999")
                {
                    myReviewAssessment.Pubfilterid = "13"; //temporarily remap RAI treatment changes
                }
                if (string.IsNullOrEmpty(myReviewAssessment.Pubfilterid))
                {
                    myReviewAssessment.Pubfilterid = "-1";
                }

                // CmbFilter is passed by ref to be filled. If filling it raises
                // CmbFilter_SelectionChanged, that handler skips its list reload whenever Mvars1
                // is null.
                if (Modules.MDSLoadData.LoadReviewFilters(ref myReviewAssessment, ref CmbFilter) == false)
                {
                    return false;

                }

                //show message if continuing review by another user
                if ((myReviewAssessment.Read_only == false) && (MyReviewGlobals.PubUserid.ToUpper() != myReviewAssessment.Adjudication_userid.ToUpper()))
                {
                    // Asked only when the review is editable and the stored reviewer differs from
                    // the current user. Both ids are upper-cased first, so a difference in case
                    // alone does not prompt. Answering No returns false before any item data is
                    // loaded.
                    if (Share.ShowYesNoMessageBox("Assessment was last reviewed by user " + myReviewAssessment.Adjudication_userid + ".  " + Environment.NewLine + Environment.NewLine + "Continue with review?", "Review Assessment") == false)
                    {
                        return false;
                    }
                }



                //get screen logic, so even if option is disbaled screen logic changed still get that data
                if (Modules.MDSReadData.GetScreenSetLogic(ref MyReviewGlobals, ref myReviewAssessment) == false)
                {
                    return false;
                }

                //load totcumtime (adjudication time)
                myReviewAssessment.Totcumtime = myReviewAssessment.Adjudication_time;
                //load P1b adjustable calculator
                if (Modules.MDSLoadXML.LoadP1bCalculator(ref myReviewAssessment) == false)
                {
                    return false;

                }
                if (Modules.MDSLoadXML.LoadSkipXML(ref myReviewAssessment) == false)
                {
                    return false;
                }

                //clear numeric and ari fields for default , reset myvars in case anything from save
                myReviewAssessment.ResetDefaultVars = false;
                // ResetDefaultVars is false for this call, while BtnDefault_Click sets it true
                // before calling the same LoadDictionaryVars.
                if (Modules.MDSLoadData.LoadDictionaryVars(ref myReviewAssessment) == false)
                {
                    return false;
                }

                //load matching variables into collection
                if (Modules.MDSLoadData.LoadAssessmentDataToCollection(ref myReviewAssessment) == false)
                {
                    return false;
                }

                //Load Review Data into collection
                if (myReviewAssessment.Xmldata != string.Empty)
                {
                    // Stored review answers are loaded only when Xmldata is not exactly
                    // string.Empty. A null Xmldata is unequal to string.Empty, so it still reaches
                    // this loader.
                    if (Modules.MDSLoadData.LoadReviewDataToCollection(ref myReviewAssessment) == false)
                    {
                        return false;
                    }

                }


                //load reasons
                if (Modules.MDSLoadData.LoadReasonsToCollection(ref myReviewAssessment) == false)
                {
                    return false;

                }

                //load rule file and populate variables in the collection accordingly -this is so when we load review list the counts will be correct
                MDSInference.EvaluateRules(ref myReviewAssessment, true, 3); //not evaluate rules but still check 

                //Build match column using existing data and rules all
                MDSReview.BuildMatchAll(ref myReviewAssessment, true, true);

                //load the review list
                Modules.MDSLoadData.LoadReviewList(ref myReviewAssessment, ref LstReview, ref ReviewItemsList);

                //Get orignal facility_rug from original record
                myReviewAssessment.Facility_rug = MDSReview.GetFacilityRUG(ref myReviewAssessment);

                //Get original state_rug from original record
                myReviewAssessment.State_rug = MDSReview.GetStateRUG(ref myReviewAssessment);

                //Calculate ADL Score
                MDSReview.GetADLScore(ref myReviewAssessment, "O");

                //calculate state (original) rufs
                Modules.MDSRugs.DoRUGS(myReviewAssessment.Pubtype, myReviewAssessment.Pubrural_urban_flag, myReviewAssessment.Pubassessment_string_original,
                    ref snfrug, ref origsnfrugmodel, false, myReviewAssessment.DictConn, ref sdlscore, ref ruglist);
                // Unlike Facility_rug and State_rug, which were read straight from the original
                // record above, the original RUG is computed here from
                // Pubassessment_string_original. Item edits do not change any of these three,
                // since BtnReview_Click only recomputes the review side.
                myReviewAssessment.Fiqc_original_rug = snfrug;
                myReviewAssessment.Fiqc_original_rug_model = origsnfrugmodel;
                // Only the MDS 3.0 grouping gives an ADL score; the 1.x types keep GetADLScore's.
                if (!string.IsNullOrEmpty(sdlscore)) myReviewAssessment.Fiqc_original_adl = sdlscore;
                myReviewAssessment.Rug_detail_list_original = ruglist;

                //calculate state review (original) rufs
                myReviewAssessment.Assessment_string_review = MDSReview.BuildReviewStringFromCollection(ref myReviewAssessment);
                //Calculate ADL Score
                MDSReview.GetADLScore(ref myReviewAssessment, "R");

                // Assessment_string_review is built just above from the collection as it now
                // stands, and the review ADL and this grouping both come after it, so the review
                // side starts from the stored review answers merged over the original ones.
                Modules.MDSRugs.DoRUGS(myReviewAssessment.Pubtype, myReviewAssessment.Pubrural_urban_flag, myReviewAssessment.Assessment_string_review, ref snfrug, ref revsnfrugmodel, false,
                    myReviewAssessment.DictConn, ref sdlscore, ref ruglist);
                myReviewAssessment.Fiqc_review_rug = snfrug;
                myReviewAssessment.Fiqc_review_rug_model = revsnfrugmodel;
                // If this call leaves sdlscore empty, Fiqc_review_adl keeps the value GetADLScore
                // produced with R.
                if (!string.IsNullOrEmpty(sdlscore)) myReviewAssessment.Fiqc_review_adl = sdlscore;
                myReviewAssessment.Rug_detail_list_review = ruglist;


                // thepdpm serves the original string and pdpmItem the review string.
                // V_assessmentdate and the two A0310 locals are shared, so the review block
                // overwrites them only after the original block has finished with them.
                var thepdpm = new ClsPDPMItem();//this only needs to be set if the version changes
                var pdpmItem = new ClsPDPMItem();
                string v_A0310A = string.Empty, v_A0310B = string.Empty;
                DateTime V_assessmentdate;
                //pdpm for original
                thepdpm.Thepubtype = myReviewAssessment.Pubtype;
                thepdpm.Mdsrecord = myReviewAssessment.Pubassessment_string_original;
                // The same date slicing as in BtnReview_Click, applied to the original string.
                if (myReviewAssessment.Pubassessment_string_original.Substring(489, 2).Trim() != string.Empty)
                {
                    var dday = myReviewAssessment.Pubassessment_string_original.Substring(489, 2) + "/" + myReviewAssessment.Pubassessment_string_original.Substring(491, 2) + "/" + myReviewAssessment.Pubassessment_string_original.Substring(485, 4);

                    if (DateTime.TryParse(dday, out V_assessmentdate))
                    {
                        thepdpm.AssessmentDate = V_assessmentdate;
                    }
                }
                if (myReviewAssessment.Pubtype == "MDS30_9" | myReviewAssessment.Pubtype == "SWB30_9"
                            | myReviewAssessment.Pubtype == "MDS30_10" | myReviewAssessment.Pubtype == "SWB30_10"
                            | myReviewAssessment.Pubtype == "MDS30_11" | myReviewAssessment.Pubtype == "SWB30_11"
                            | myReviewAssessment.Pubtype == "MDS30_12" | myReviewAssessment.Pubtype == "SWB30_12")
                {
                    thepdpm.STATE_PDPM_OBRA_CD = myReviewAssessment.Pubassessment_string_original.Substring(1826, 1);
                    // The original side reads origval directly, while the review side below uses
                    // ReviewValue, which prefers ajudval when it is set.
                    v_A0310A = myReviewAssessment.Mvars1["A0310A"].origval;
                    v_A0310B = myReviewAssessment.Mvars1["A0310B"].origval;
                }

                if ((myReviewAssessment.Pubtype == "MDS30_9" |
                    myReviewAssessment.Pubtype == "SWB30_9" |
                    myReviewAssessment.Pubtype == "MDS30_10" |
                    myReviewAssessment.Pubtype == "SWB30_10" |
                    myReviewAssessment.Pubtype == "MDS30_11" |
                    myReviewAssessment.Pubtype == "SWB30_11" |
                    myReviewAssessment.Pubtype == "MDS30_12" |
                    myReviewAssessment.Pubtype == "SWB30_12")
                    && v_A0310A != string.Empty
                    && (";01;08;".Contains(";" + v_A0310B + ";") ||
                        (";99;".Contains(";" + v_A0310B + ";") && thepdpm.STATE_PDPM_OBRA_CD == "1")))
                {
                    // Review_Assessment = false marks the original side. When Do_snfpdpm returns a
                    // non-blank corrected code that differs from HIPPSCode once trimmed, it is
                    // appended in parentheses: HIPPSCode "ABC12" with corrected "ABC34" becomes
                    // "ABC12 (ABC34)". Fiqc_original_pdpm is set here before the suffix and
                    // assigned again after both blocks, so the stored value carries the suffix.
                    thepdpm.Review_Assessment = false;
                    HelperClasses.PDPM.Do_snfpdpm(ref thepdpm);
                    myReviewAssessment.Fiqc_original_pdpm = thepdpm.HIPPSCode.Trim();
                    if (string.IsNullOrWhiteSpace(thepdpm.HIPPSCodeOriginalCorrectedValue) == false)
                    {
                        if (thepdpm.HIPPSCode.Trim() != thepdpm.HIPPSCodeOriginalCorrectedValue.Trim())
                        {
                            thepdpm.HIPPSCode += " (" + thepdpm.HIPPSCodeOriginalCorrectedValue.Trim() + ")";
                        }
                    }
                }
                else
                {
                    // Outside the gate, the original side also reads N/A.
                    thepdpm.HIPPSCode = "N/A";
                    thepdpm.HIPPSVersionCode = "N/A";
                }
                //pdpm for review
                pdpmItem.Thepubtype = myReviewAssessment.Pubtype;
                pdpmItem.Mdsrecord = myReviewAssessment.Assessment_string_review;
                // The review side repeats BtnReview_Click's slicing, gate and Do_snfpdpm call. A
                // change to one copy must be made in the other as well, or the values shown at
                // load and after an edit will disagree.
                if (myReviewAssessment.Assessment_string_review.Substring(489, 2).Trim() != string.Empty)
                {
                    var dday = myReviewAssessment.Assessment_string_review.Substring(489, 2) + "/" + myReviewAssessment.Assessment_string_review.Substring(491, 2) + "/" + myReviewAssessment.Assessment_string_review.Substring(485, 4);
                    if (DateTime.TryParse(dday, out V_assessmentdate))
                    {
                        pdpmItem.AssessmentDate = V_assessmentdate;
                    }
                }
                if (myReviewAssessment.Pubtype == "MDS30_9" | myReviewAssessment.Pubtype == "SWB30_9"
                            | myReviewAssessment.Pubtype == "MDS30_10" | myReviewAssessment.Pubtype == "SWB30_10"
                            | myReviewAssessment.Pubtype == "MDS30_11" | myReviewAssessment.Pubtype == "SWB30_11"
                            | myReviewAssessment.Pubtype == "MDS30_12" | myReviewAssessment.Pubtype == "SWB30_12")
                {
                    pdpmItem.STATE_PDPM_OBRA_CD = myReviewAssessment.Assessment_string_review.Substring(1826, 1);
                    v_A0310A = ReviewValue("A0310A");
                    v_A0310B = ReviewValue("A0310B");
                }

                if ((myReviewAssessment.Pubtype == "MDS30_9" |
                    myReviewAssessment.Pubtype == "SWB30_9" |
                    myReviewAssessment.Pubtype == "MDS30_10" |
                    myReviewAssessment.Pubtype == "SWB30_10" |
                    myReviewAssessment.Pubtype == "MDS30_11" |
                    myReviewAssessment.Pubtype == "SWB30_11" |
                    myReviewAssessment.Pubtype == "MDS30_12" |
                    myReviewAssessment.Pubtype == "SWB30_12")
                    && v_A0310A != string.Empty
                    && (";01;08;".Contains(";" + v_A0310B + ";") ||
                        (";99;".Contains(";" + v_A0310B + ";") && pdpmItem.STATE_PDPM_OBRA_CD == "1")))
                {
                    pdpmItem.Review_Assessment = true;
                    HelperClasses.PDPM.Do_snfpdpm(ref pdpmItem);
                    myReviewAssessment.Fiqc_review_pdpm = pdpmItem.HIPPSCode.Trim();
                }
                else
                {
                    pdpmItem.HIPPSCode = "N/A";
                    pdpmItem.HIPPSVersionCode = "N/A";
                }



                //@07.28.2022
                myReviewAssessment.Fiqc_original_pdpm = thepdpm.HIPPSCode.Trim();
                // Both PDPM fields are reassigned from the items after the if/else blocks. Each
                // ends as a trimmed code or N/A, and the original may carry its parenthesised
                // corrected code.
                myReviewAssessment.Fiqc_review_pdpm = pdpmItem.HIPPSCode.Trim();




                //load review score
                Modules.MDSLoadData.LoadReviewScoresData(ref LstScore, ref ScoreList, ref myReviewAssessment);

                //dynamic panel and editable column width
                this.Height = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height - 350;
                // The window and list are sized from the primary screen's pixel bounds. On a 1920
                // by 1080 screen, the window is 1670 wide and 730 high, and LstReview is 1595
                // wide, 75 narrower than the window. WPF sizes are device-independent units, so on
                // a scaled display these numbers do not map one to one to screen pixels.
                this.Width = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width - 250;
                LstReview.Width = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width - 325;


                return true;
            }
            catch (System.Exception E)
            {

                // Any exception during the load shows its message and returns false, the same
                // result the caller gets from a failed step.
                Share.ShowMessageBox("Could not get review data. " + E.Message, "ReviewAssessmentLoad", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }




        #region Events
        private void LstReview_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Shows fixed text on when the PDPM grouper applies. Its 01, 08 and 99 cases mirror the
        /// gate in the PDPM blocks, and its position 1827 matches the zero-based Substring(1826, 1)
        /// used for STATE_PDPM_OBRA_CD. Nothing is read from the Review.
        /// </summary>
        private void BtnPDPM_Click(object sender, RoutedEventArgs e)
        {
            var msg = string.Empty;

            MDSQCT.UserControls.PDPMExplain pdpmExplain = new UserControls.PDPMExplain();
            pdpmExplain.Title = "PDPF Grouper Window";
            msg = "A description of the PDPM Grouper can be found in Chapter 6 of the RAI Manual for the MDS 3.0. Contact CMS for a copy of the manual.\n\n";
            msg += "Notes: \n\n";
            msg += "(1) The PDPM Grouper calculation is applicable for the following assessments: \n\n";
            msg += "    a.  Assessments on or after 10/1/2019 where A310B equals one of the following: \n\n";
            msg += "        01 - 5-day Scheduled assessment\n";
            msg += "        08 - IPA - Interim Payment Assessment\n\n";
            msg += "    b.  State OBRA Assessments on or after 10/1/2020 where A310B equals 99 - None of the above and STATE_PDPM_OBRA_CD (position 1827 of the assessment string) = 1. \n\n";
            //@07.28.2022 Msg+
            msg = msg + "(2) The PDPM Grouper was updated to version V2.4000.\n\n";

            pdpmExplain.TbxPDPM.Text = msg;
            pdpmExplain.ShowDialog();
            pdpmExplain = null;
        }

        /// <summary>
        /// A double-click runs the same review as the button, with the mouse arguments passed as
        /// RoutedEventArgs. The selection at the moment of the double-click decides which row is
        /// reviewed.
        /// </summary>
        private void LstReview_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            BtnReview_Click(sender, e);
        }


        #endregion

        /// <summary>
        /// Like BtnState_Click, this shows fixed text and reads nothing from the Review.
        /// </summary>
        private void BtnFacility_Click(object sender, RoutedEventArgs e)
        {
            Share.ShowMessageBox("The Facility RUGS is the value that the facility calculated at their location before submitting the assessment to the state system.  This value is only applicable to the original assessment.", "Facility RUGs", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        private void BtnState_Click(object sender, RoutedEventArgs e)
        {
            Share.ShowMessageBox("The State RUGS is the value that the state calculated once they received the assessment from the facility.  This value is only applicable to the original assessment.", "State RUGs", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /// <summary>
        /// Shows RUG details. For 3.0 types, the text is built from the stored detail lists and an
        /// applicability phrase. For other types, it shows the stored calculated RUG and model for
        /// each side, computes an alternate by calling DoRUGS with true, and prints N/A for any
        /// empty value. Only locals change; the Review's RUG fields are not rewritten.
        /// </summary>
        private void BtnRUG_Click(object sender, RoutedEventArgs e)
        {
            string buffer = string.Empty, snfrug = string.Empty, snfrugmodel = string.Empty, sdlscore = string.Empty, ruglist = string.Empty;
                     
            UserControls.ReviewExplain rugsDisplay = new UserControls.ReviewExplain();

            // The same semicolon-wrapped test as the A0310B gate, so a type matches only where a
            // check list holds it between semicolons.
            if (ReviewAssessments.AssessmentMDS30_Check.Contains(";" + myReviewAssessment.Pubtype + ";") ||
                ReviewAssessments.AssessmentSWB30_Check.Contains(";" + myReviewAssessment.Pubtype + ";"))
            {
                
                //built upon renewal 2012
                //AA and A also called 1 prior to 10/1/2011
                //multiple assessments like MDSSWB30_1 is 10/1/2011
                //multiple assessments like MDSSWB30_2 is 4/1/2012
                //MDSSWB30_X is 10/1/2013
                if (myReviewAssessment.Pubtype == "SWB30" | myReviewAssessment.Pubtype == "MDS30")
                {
                    // sdlscore is reused here to hold an applicability phrase, not a score. Any
                    // 3.0 type other than the base, _1 and _2 pairs takes the last branch.
                    sdlscore = "prior to 10/1/2011";
                }
                else if (myReviewAssessment.Pubtype == "SWB30_1" | myReviewAssessment.Pubtype == "MDS30_1")
                {
                    sdlscore = "on or after 10 / 1 / 2011";
                }
                else if (myReviewAssessment.Pubtype == "SWB30_2" | myReviewAssessment.Pubtype == "MDS30_2")
                {
                    sdlscore = "on or after 4/1/2012";
                }
                else
                {
                    sdlscore = "on or after 10/1/2013";
                }


                buffer = "------------------------------------------------------------------------------------------------------------------\n";
                buffer += "NOTE: The RUG Calculation will not be available starting with the MDSQCT 19.18.00 Release.  Please use the MDSQCT 19.17.00 version and prior to see RUG calculations.\n";
                buffer += "-----------------------------------------------------------------------------------------------------------------\n\n";
                buffer += "A description of the RUG-IV Classification System can be found in Chapter 6 of the RAI Manual for the MDS 3.0. Contact CMS for a copy of the manual.\n\n";
                buffer += "Note: This RUG-IV calculation is applicable for assessments " + sdlscore + "\n\n";
                buffer += "For MDS QCT the RUG-IV 66-group model (used for ";
                buffer += "Medicare) will be in effect.  The hierarchy for this model includes ";
                buffer += "10 Rehabilitation Plus Extensive Services groups at the top level, ";
                buffer += "followed by 14 Rehabilitation groups at the second level, and then ";
                buffer += "the remaining groups (Extensive Services, Special Care High, etc.).\n\n";

                buffer += "Following are additional detail results provided by the RUGS-IV calculator.\n\n";
                buffer = buffer + "Original assessment RUG-IV Details\n" + myReviewAssessment.Rug_detail_list_original;
                buffer = buffer + "\n\nReview assessment RUG-IV Details\n" + myReviewAssessment.Rug_detail_list_review;
                rugsDisplay.Title = "RUGS Detail Window";
                rugsDisplay.txtRug.Text = buffer;
                rugsDisplay.ShowDialog();

            }
            else
            {
                buffer = "On 1/1/2006, a new RUGs Group Model (53 Group Model) could be used.  ";
                buffer += "Optionally, the user could continue to use the older model (44 Group Model).  ";
                buffer += "Below is an explanation of what the RUG is using the applicable model (Calculated) and also using the other (Alternate) model.";
                buffer += "\n\n";
                buffer += "NOTE:  The applicable (Calculated) RUG model is determined from the assessment reference date.  Assessment reference dates that are earlier than 1/1/2006 will be calculated using the older model.\n\n";

                // Calculated values come from the fields set at load or after the last item
                // review; empty ones print as N/A.
                snfrug = myReviewAssessment.Fiqc_original_rug;
                snfrugmodel = myReviewAssessment.Fiqc_original_rug_model;
                if (String.IsNullOrEmpty(snfrug))
                {
                    snfrug = "N/A";
                }
                if (string.IsNullOrEmpty(snfrugmodel))
                {
                    snfrugmodel = "N/A";
                }

                buffer = buffer + "Calculated RUG for Original Assessment (RUGS Model=" + snfrugmodel + " Group): \t" + snfrug + "\n";

                //alternate

                //get original alternate
                Modules.MDSRugs.DoRUGS(myReviewAssessment.Pubtype, myReviewAssessment.Pubrural_urban_flag, myReviewAssessment.Pubassessment_string_original,
                    ref snfrug, ref snfrugmodel, true, myReviewAssessment.DictConn, ref sdlscore, ref ruglist);

                // The alternate call overwrites snfrug and snfrugmodel, which is why the
                // calculated values were appended to buffer before it runs.
                if (String.IsNullOrEmpty(snfrug))
                {
                    snfrug = "N/A";
                }
                if (String.IsNullOrEmpty(snfrugmodel))
                {
                    snfrugmodel = "N/A";
                }
                buffer = buffer + "Alternate  RUG for Original Assessment  (RUGS Model=" + snfrugmodel + " Group): \t" + snfrug + "\n";
                buffer += "\n";

                snfrug = myReviewAssessment.Fiqc_review_rug;
                snfrugmodel = myReviewAssessment.Fiqc_review_rug_model;
                if (string.IsNullOrEmpty(snfrug))
                {
                    snfrug = "N/A";
                }
                if (string.IsNullOrEmpty(snfrugmodel))
                {
                    snfrugmodel = "N/A";
                }
                buffer = buffer + "Calculated RUG for Review Assessment (RUGS Model=" + snfrugmodel + " Group): \t" + snfrug + "\n";

                //get review alternate
                Modules.MDSRugs.DoRUGS(myReviewAssessment.Pubtype, myReviewAssessment.Pubrural_urban_flag, myReviewAssessment.Assessment_string_review,
                    ref snfrug, ref snfrugmodel, true, myReviewAssessment.DictConn, ref sdlscore, ref ruglist);

                if (String.IsNullOrEmpty(snfrug))
                {
                    snfrug = "N/A";
                }
                if (string.IsNullOrEmpty(snfrugmodel))
                {
                    snfrugmodel = "N/A";
                }
                buffer = buffer + "Alternate  RUG for Review Assessment  (RUGS Model=" + snfrugmodel + " Group): \t" + snfrug + "\n";
                rugsDisplay.Title = "RUGS Detail Window";
                rugsDisplay.txtRug.Text = buffer;
                rugsDisplay.ShowDialog();
            }

        }

        /// <summary>
        /// Fills the ADL explanation window with the rules for MDS, for SWB, or, for any other
        /// type, for the 3.0 items, then shows both stored scores. The two labels are set only in
        /// the MDS and SWB branches. The window gets a new Review carrying only the type and the
        /// two strings, so it never holds this window's Review object.
        /// </summary>
        private void btnADL_Click(object sender, RoutedEventArgs e)
        {
            reviewexplainadl_mds adlexpanationWindow = new reviewexplainadl_mds();
            if (myReviewAssessment.Pubtype == "MDS")
            {
                adlexpanationWindow.Title = "Explain MDS ADL Score Window";
                adlexpanationWindow.lbl_explain1.Content = "Original Assessment MDS ADL Score";
                adlexpanationWindow.lbl_explain2.Content = "Review Assessment MDS ADL Score";

                adlexpanationWindow.TbxBedMob.Text = "For each pair of variables below, calculate the ADL score as follows:\n\n";
                adlexpanationWindow.TbxBedMob.Text += "Bed mobility (G1aa - self performance, G1ab - support provided)\n";
                adlexpanationWindow.TbxBedMob.Text += "Transfer (G1ba - self performance, G1bb - support provided)\n";
                adlexpanationWindow.TbxBedMob.Text += "Toilet use (G1ia - self performance, G1ib - support provided)\n\n\n";
                adlexpanationWindow.TbxBedMob.Text += "IF self performance variable = \t AND support provided variable = \t THEN ADL Score = \n";
                adlexpanationWindow.TbxBedMob.Text += "     -, 0, or 1  \t\t\t\t anything     \t\t\t1\n";
                adlexpanationWindow.TbxBedMob.Text += "     2           \t\t\t\t anything     \t\t\t3\n";
                adlexpanationWindow.TbxBedMob.Text += "     3, 4 or 8   \t\t\t\t -, 0, 1 or 2 \t\t\t4\n";
                adlexpanationWindow.TbxBedMob.Text += "     3, 4 or 8   \t\t\t\t 3 or 8       \t\t\t5\n";

                adlexpanationWindow.TbxEat.Text = "IF Parenteral/IV present (K5a)=1 (Yes)\t\t\t\t\t\t\tTHEN ADL Score = \n";
                adlexpanationWindow.TbxEat.Text += "\t\t\t\t\t\t\t\t\t\t\t3 \n";
                adlexpanationWindow.TbxEat.Text += "OTHERWISE IF Tube Feeding (K5b) = 1 (Yes)\n";
                adlexpanationWindow.TbxEat.Text += "  AND                                    \n";
                adlexpanationWindow.TbxEat.Text += "    K6a = 3 or 4(Tube intake is 51 % or more of total calories in 7 days)\n";
                adlexpanationWindow.TbxEat.Text += "    OR                                     \n";
                adlexpanationWindow.TbxEat.Text += "    K6a = 2(Tube intake is 26 % -50 % of total calories in 7 days)\t\t\t\t\tTHEN ADL Score = \n";
                adlexpanationWindow.TbxEat.Text += "AND average fluid intake per day via tube in last 7 days is 501 or more cc per day(K6b >= 2)\t3\n\n";
                adlexpanationWindow.TbxEat.Text += "OTHERWISE calculate the ADL score as follows:\n";
                adlexpanationWindow.TbxEat.Text += "  IF Eating (G1ha-self performance)=\t\t\t\t\t\t\t\tTHEN ADL Score = \n";
                adlexpanationWindow.TbxEat.Text += "     -, 0, or 1\t\t\t\t\t\t\t\t\t\t1\n";
                adlexpanationWindow.TbxEat.Text += "     2         \t\t\t\t\t\t\t\t\t\t2\n";
                adlexpanationWindow.TbxEat.Text += "     3, 4, or 8\t\t\t\t\t\t\t\t\t\t3\n";
            }
            else if (myReviewAssessment.Pubtype == "SWB")
            {
                adlexpanationWindow.Title = "Explain Swing Bed (SWB) ADL Score Window";
                adlexpanationWindow.lbl_explain1.Content = "Original Assessment SWB ADL Score";
                adlexpanationWindow.lbl_explain2.Content = "Review Assessment SWB ADL Score";

                adlexpanationWindow.TbxBedMob.Text = "For each pair of variables below, calculate the ADL score as follows:\n\n";
                adlexpanationWindow.TbxBedMob.Text += "Bed mobility (23aa - self performance, 23ab- support provided)\n";
                adlexpanationWindow.TbxBedMob.Text += "Transfer (23ba - self performance, 23bb-support provided)\n";
                adlexpanationWindow.TbxBedMob.Text += "Toilet use (23da - self performance, 23db-support provided)\n\n\n";
                adlexpanationWindow.TbxBedMob.Text += "IF self performance variable = \t AND support provided variable = \t THEN ADL Score = \n";
                adlexpanationWindow.TbxBedMob.Text += "     -, 0, or 1  \t\t\t\t anything     \t\t\t1\n";
                adlexpanationWindow.TbxBedMob.Text += "     2           \t\t\t\t anything     \t\t\t3\n";
                adlexpanationWindow.TbxBedMob.Text += "     3, 4 or 8   \t\t\t\t -, 0, 1 or 2 \t\t\t4\n";
                adlexpanationWindow.TbxBedMob.Text += "     3, 4 or 8   \t\t\t\t 3 or 8       \t\t\t5\n";

                adlexpanationWindow.TbxEat.Text = "IF Parenteral/IV present (29a)=1 (Yes)\t\t\t\t\t\t\tTHEN ADL Score = \n";
                adlexpanationWindow.TbxEat.Text += "\t\t\t\t\t\t\t\t\t\t\t3 \n";
                adlexpanationWindow.TbxEat.Text += "OTHERWISE IF Tube Feeding (29b)=1 (Yes)\n";
                adlexpanationWindow.TbxEat.Text += "  AND                                    \n";
                adlexpanationWindow.TbxEat.Text += "    30a = 3 or 4 (Tube intake is 51 % or more of total calories in 7 days)\n";
                adlexpanationWindow.TbxEat.Text += "    OR                                     \n";
                adlexpanationWindow.TbxEat.Text += "    30a = 2 (Tube intake is 26 % -50 % of total calories in 7 days)\t\t\t\t\tTHEN ADL Score = \n";
                adlexpanationWindow.TbxEat.Text += "    AND average fluid intake per day via tube in last 7 days is 501 or more cc per day(30b >= 2)\t3\n\n";
                adlexpanationWindow.TbxEat.Text += "OTHERWISE calculate the ADL score as follows:\n";
                adlexpanationWindow.TbxEat.Text += "    IF Eating (23ca-self performance)=\t\t\t\t\t\t\tTHEN ADL Score = \n";
                adlexpanationWindow.TbxEat.Text += "     -, 0, or 1\t\t\t\t\t\t\t\t\t\t1\n";
                adlexpanationWindow.TbxEat.Text += "     2         \t\t\t\t\t\t\t\t\t\t2\n";
                adlexpanationWindow.TbxEat.Text += "     3, 4, or 8\t\t\t\t\t\t\t\t\t\t3\n";
            }
            else
            {
                //MDS30

                adlexpanationWindow.Title = "Explain MDS3.0 ADL Score Window";
                adlexpanationWindow.TbxBedMob.Text = "For each pair of variables below, calculate the ADL score as follows:\n\n";
                adlexpanationWindow.TbxBedMob.Text += "Bed mobility (G0110A1 - self performance, G0110A2 - support provided)\n";
                adlexpanationWindow.TbxBedMob.Text += "Transfer (G0110B1 - self performance, G0110B2 - support provided)\n";
                adlexpanationWindow.TbxBedMob.Text += "Toilet use (G0110I1-self performance, G0110I2 - support provided)\n\n";
                adlexpanationWindow.TbxBedMob.Text += "IF self performance variable = \t AND support provided variable = \t THEN ADL Score = \n";
                adlexpanationWindow.TbxBedMob.Text += "     -, 0, 1, 7 or 8\t\t\t\t anything     \t\t\t0\n";
                adlexpanationWindow.TbxBedMob.Text += "     2           \t\t\t\t anything     \t\t\t1\n";
                adlexpanationWindow.TbxBedMob.Text += "     3           \t\t\t\t -, 0, 1 or 2 \t\t\t2\n";
                adlexpanationWindow.TbxBedMob.Text += "     4           \t\t\t\t 3            \t\t\t3\n";
                adlexpanationWindow.TbxBedMob.Text += "     3 or 4      \t\t\t\t 4            \t\t\t4\n";


                adlexpanationWindow.TbxEat.Text = "For the pair of variables below, calculate the ADL score as follows:\n\n";
                adlexpanationWindow.TbxEat.Text += "Eating (G0110H1 - self performance, G0110H2 - support provided)\n\n";
                adlexpanationWindow.TbxEat.Text += "IF self performance variable = \t AND support provided variable = \t THEN ADL Score = \n";
                adlexpanationWindow.TbxEat.Text += "     -, 0, 1, 2, 7 or 8\t\t\t\t -, 0, 1 or 8\t\t\t0\n";
                adlexpanationWindow.TbxEat.Text += "     -, 0, 1, 2, 7 or 8\t\t\t\t 2 or 3       \t\t\t2\n";
                adlexpanationWindow.TbxEat.Text += "     3           \t\t\t\t -, 0 or 1   \t\t\t2\n";
                adlexpanationWindow.TbxEat.Text += "     3           \t\t\t\t 2 or 3       \t\t\t3\n";
                adlexpanationWindow.TbxEat.Text += "     4           \t\t\t\t -, 0 or 1   \t\t\t2\n";
                adlexpanationWindow.TbxEat.Text += "     4           \t\t\t\t 2 or 3       \t\t\t4\n\n\n\n";
            }


            adlexpanationWindow.txt_explain1.Text = myReviewAssessment.Fiqc_original_adl;
            adlexpanationWindow.txt_explain2.Text = myReviewAssessment.Fiqc_review_adl;
            adlexpanationWindow.myADLReview = new Review();
            adlexpanationWindow.myADLReview.Pubtype = myReviewAssessment.Pubtype;
            adlexpanationWindow.myADLReview.Pubassessment_string_original = myReviewAssessment.Pubassessment_string_original;
            adlexpanationWindow.myADLReview.Assessment_string_review = myReviewAssessment.Assessment_string_review;
           
            adlexpanationWindow.ShowDialog();

        }
       
        /// <summary>
        /// Sets Pubfilterid from the chosen item's ItemIDNumber as text, then rebuilds the list and
        /// the score panel. While Mvars1 is null, the handler only records the filter id. A failed
        /// list load returns before the score reload, and the score totals themselves are not
        /// summed again here.
        /// </summary>
        private void CmbFilter_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            
                ClsItems SelFilter = new ClsItems();
                SelFilter = (ClsItems)CmbFilter.Items[CmbFilter.SelectedIndex];
                //set filter
                myReviewAssessment.Pubfilterid = SelFilter.ItemIDNumber.ToString() + string.Empty;

                if (myReviewAssessment.Mvars1 != null)
                {
              
                    if (MDSLoadData.LoadReviewList(ref myReviewAssessment, ref LstReview, ref ReviewItemsList) == false)
                    {
                        return;
                    }
                    MDSLoadData.LoadReviewScoresData(ref LstScore, ref ScoreList, ref myReviewAssessment);
                }

        }//cmbFilter_selectionchanged


        #endregion

        #endregion

        #region Pausing 

        //KeyDown event handler for the Accelerators option 
        private void wdwReviewAssessment_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Every key press in the window, not only the Alt shortcuts, is passed to
            // ClsGlobalHotKey.KeyF.RunF. The Alt+letter commands are matched separately through
            // the window's CommandBindings.
            MDSQCT.HelperClasses.ClsGlobalHotKey.KeyF.RunF(e);
        }
        #endregion
    }
}
