/*
 * Holds the working state of one assessment review as public properties. These cover identifying
 * text for the resident and assessment, screen and screen-set names, dictionary and connection
 * strings, HTML and file-path output, and add, done, filter and in-review flags.
 * InitializeReviewHelper sets the string and bool properties back to empty strings or false so the
 * same object can be reused. Nothing in this class changes the three lists or ClockStartDate.
 */
using System;
using System.Collections;

namespace MDSQCT.HelperClasses
{
    public class ReviewHelper
    {
        public string TheType { get; set; }
        public string Name { get; set; }
        public string Hic { get; set; }
        public string Status { get; set; }
        public string Version { get; set; }
        public string Assessment { get; set; }
        public string Dob { get; set; }
        public string Ard { get; set; }
        public string Assessment_id { get; set; }
        public string Fu_Assessment_id { get; set; }
        public string Screens { get; set; }
        public string Screenset { get; set; }
        public string Aa8a { get; set; }
        public string Aa8b { get; set; }
        public string Rectype { get; set; }
        public string Mdstandu { get; set; }
        public string Mdsfacop { get; set; }
        public string Assessment_string { get; set; }
        public string Rural_urban_flag { get; set; }
        public string Qid { get; set; }
        public bool Add_record { get; set; }
        public bool Review_done { get; set; }
        public bool Rugsfilter { get; set; }
        public string DictConn { get; set; }
        public string DictTable { get; set; }
        /// <summary>
        /// These three lists are created once with the object. InitializeReviewHelper does not
        /// clear them, so their contents survive a reset unless the caller empties them.
        /// </summary>
        public ArrayList Locarr = new ArrayList();
        public ArrayList Msvars1 = new ArrayList();
        public ArrayList Swbmvars = new ArrayList();
        public string Html { get; set; }
        public string Thepath { get; set; }
        public string Thefilename { get; set; }
        public string Speakstring { get; set; }
        public string Locstr { get; set; }
        public bool In_review { get; set; }
        public string QCConnection { get; set; }
        public string ReviewOption { get; set; }

        public bool LoadingForm { get; set; }

        public DateTime ClockStartDate { get; set; }    //The date and time that the app start running after the Login Window is done.


        /// <summary>
        /// Sets every string property to "" and every bool property to false, but leaves
        /// ClockStartDate and the ArrayLists as they are. Call it before loading a new review so
        /// values from the previous one are not carried over.
        /// </summary>
        public void InitializeReviewHelper()
        {
            this.TheType = "";
            this.Name = "";
            this.Hic = "";
            this.Status = "";
            this.Version = "";
            this.Assessment = "";
            this.Dob = "";
            this.Ard = "";
            this.Assessment_id = "";
            this.Fu_Assessment_id = "";
            this.Screens = "";
            this.Screenset = "";
            this.Aa8a = "";
            this.Aa8b = "";
            this.Rectype = "";
            this.Mdstandu = "";
            this.Mdsfacop = "";
            this.Assessment_string = "";
            this.Rural_urban_flag = "";
            this.Qid = "";
            this.Add_record = false;
            this.Review_done = false;
            this.Rugsfilter = false;
            this.DictConn = "";
            this.DictTable = "";
            this.Html = "";
            this.Thepath = "";
            this.Thefilename = "";
            this.Speakstring = "";
            this.Locstr = "";
            this.In_review = false;
            this.ReviewOption = "";
            this.QCConnection = "";
            this.LoadingForm = false;

        }


    }
}
