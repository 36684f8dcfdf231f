/*
 * Provides stateless static helpers used across the application. They build SQL comparison
 * fragments with single quotes doubled, show WPF message boxes and WinForms folder and file
 * pickers, and do small string jobs such as date reformatting, zero padding, counting and
 * delimiter parsing. The two lock checks read the users or assessment table through MDSReadData
 * and then ask the user through ShowYesNoMessageBox. In both, a read error, a No answer or an
 * exception ends as false.
 */
using System;
using System.Windows.Forms;
using System.Windows;
using System.Text.RegularExpressions;
using MDSQCT.Modules;
using MDSQCT.UserControls;

namespace MDSQCT.HelperClasses
{
    public class Share
    {
        /// <summary>
        /// Builds the right side of a WHERE test. Null or blank input gives " is null "; anything
        /// else gives a quoted equality with each single quote doubled, so it's becomes ='it''s'.
        /// </summary>
        public static string NullSearch(String thestring)
        {
            string str;
            if (thestring == null || "" == thestring.Trim())
            {
                str = " is null ";
            }
            else
            {
                str = " ='" + thestring.Replace("'", "''") + "' ";
            }

            return str;

        }

        /// <summary>
        /// Negated form of NullSearch: blank input gives " is not null " and other input a quoted
        /// inequality with quotes doubled. The input must not be null, because Trim is called on it
        /// directly.
        /// </summary>
        public static string NullSearchNot(String thestring)
        {
            string str;

            if ("" == thestring.Trim())
            {
                str = " is not null ";
            }
            else
            {
                str = " <>'" + thestring.Replace("'", "''") + "' ";
            }

            return str;
        }

        /// <summary>
        /// Formats one SQL value: blank input gives " Null ", otherwise the text in single quotes
        /// with embedded quotes doubled. Only the emptiness test trims, so surrounding spaces are
        /// kept in the literal.
        /// </summary>
        public static string NullCheck(String thestring)
        {
            string str;
            if (string.IsNullOrEmpty(thestring.Trim()))
            {
                str = " Null ";
            }

            else
            {
                if (thestring.Contains("'"))
                {
                    thestring = thestring.Replace("'", "''");
                }


                str = "'" + thestring + "'";
            }

            return str;

        }

        public static void ShowMessageBox(String themessage, String thecaption,
               MessageBoxButton thebuttons, MessageBoxImage theMessageBoxImage)
        {
            System.Windows.MessageBox.Show(themessage, thecaption, thebuttons, theMessageBoxImage);

        }

        /// <summary>
        /// Shows the message in a modal ReviewExplain window, with the caption as its title and the
        /// text in its txtRug box. The call blocks until the window closes.
        /// </summary>
        public static void ShowADLExplainMessage(String themessage, String thecaption,
               MessageBoxButton thebuttons, MessageBoxImage theMessageBoxImage)
        {
            var Reviewing = new ReviewExplain();
            Reviewing.Title = thecaption;
            Reviewing.txtRug.Text = themessage;
            Reviewing.ShowDialog();

        }

        /// <summary>
        /// Returns true only when the user clicks Yes; No gives false.
        /// </summary>
        public static Boolean ShowYesNoMessageBox(String themessage, String thecaption)
        {
            MessageBoxResult result = System.Windows.MessageBox.Show(themessage, thecaption,
                                      MessageBoxButton.YesNo,
                                      MessageBoxImage.Question);

            if (result == MessageBoxResult.Yes)
                return true;
            else
                return false;

        }

        // ---- return the slash delimited path from the input path value.
        public static String QualifyPath(String cDir)
        {
            string retPath = cDir;

            // Adds a trailing backslash when it is missing, so C:\data becomes C:\data\ and
            // C:\data\ stays the same. Empty or null input throws inside the try and returns "".
            try
            {
                if (retPath.Substring(retPath.Length - 1, 1) != "\\")
                {
                    retPath = retPath + "\\";
                }

                return retPath;
            }
            catch
            {
                return "";
            }
        }


        /// <summary>
        /// On OK, returns the chosen folder. On cancel, returns "" when clearvalue is true and
        /// default_path otherwise. Any exception shows an error box and returns default_path.
        /// </summary>
        public static String PickFolder(String locmsg, String default_path, bool clearvalue)
        {
            try
            {
                String retval;

                FolderBrowserDialog FolderBrowserDialog1 = new FolderBrowserDialog();

                FolderBrowserDialog1.Description = "Select the directory to be used for " + locmsg + ".";
                FolderBrowserDialog1.RootFolder = Environment.SpecialFolder.MyComputer;

                FolderBrowserDialog1.SelectedPath = default_path;

                DialogResult result = FolderBrowserDialog1.ShowDialog();

                if (result == DialogResult.OK)
                {
                    retval = FolderBrowserDialog1.SelectedPath;
                }
                else
                {
                    if (clearvalue == true)
                    { retval = ""; }
                    else
                    { retval = default_path; }
                }

                FolderBrowserDialog1.Dispose();

                return retval;
            }
            catch (Exception errmsg)
            {
                ShowMessageBox("Could not select folder:" + errmsg.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return default_path;
            }
        }



        /// <summary>
        /// Works like PickFolder for a single file: default_file becomes the dialog's starting
        /// directory, and cancel and errors follow the same clearvalue and fallback rules.
        /// </summary>
        public static String PickFile(String locmsg, String default_file, bool clearvalue)
        {
            try
            {
                String retval;

                OpenFileDialog OpenFileDialog1 = new OpenFileDialog();

                OpenFileDialog1.Title = "Select the file to be used for " + locmsg + ".";
                OpenFileDialog1.InitialDirectory = default_file;

                DialogResult result = OpenFileDialog1.ShowDialog();

                if (result == DialogResult.OK)
                {
                    retval = OpenFileDialog1.FileName;
                }
                else
                {
                    if (clearvalue == true)
                    { retval = ""; }
                    else
                    { retval = default_file; }
                }

                OpenFileDialog1.Dispose();

                return retval;
            }
            catch (Exception errmsg)
            {
                ShowMessageBox("Could not select file:" + errmsg.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return default_file;
            }
        }

        /// <summary>
        /// Collects, comma-joined, every other user whose isinuse is '@' or '!'. An "ERROR" result
        /// returns false with no prompt. A non-empty list asks whether to continue, with stricter
        /// wording for action "P". Only for "P", and only once past the prompt, is FreezeClearUser
        /// called before returning true.
        /// </summary>
        public static bool CheckOtherUsers(String locconnection, String userid, String action)
        {
            string locerrmsg = "";
            bool locretval = false;

            String statement = "select userid from users where userid " + Share.NullSearchNot(userid) + " and (isinuse='@' or isinuse='!')";

            try
            {
                String distinctusers = MDSReadData.GetSingleValues(locconnection, statement, ",", true, locerrmsg);

                if (distinctusers == "ERROR")
                { return false; }

                if (distinctusers != "")
                {
                    if (action == "P")
                    {
                        if (ShowYesNoMessageBox("Other users (" + distinctusers + ") are shown as currently logged on(or had an unexpected abort previously)."
                            + "This administrative function should only be performed when no other users are logged on." + "\n" + "\n" +
                            "Continue anyway ? ", "Message") == false)
                        { return false; }
                    }
                    else
                    {
                        if (ShowYesNoMessageBox("Other users (" + distinctusers + ") are shown as currently logged on (or had an unexpected abort previously). " +
                                   "It is recommended that this function only be performed when no other users are logged on. " + "\n" + "\n" +
                                   "Continue? ", "Message") == false)
                        { return false; }
                    }
                }

                if (action == "P")
                { MDSSaveData.FreezeClearUser(locconnection, "P", userid); }

                locretval = true;
            }
            catch (Exception errmsg)
            {
                ShowMessageBox("Could not check other users:" + errmsg.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                locretval = false;
            }

            return locretval;
        }


        /// <summary>
        /// Removes all leading '0' characters, so "00120" gives "120" and "000" gives "".
        /// </summary>
        public static String StripLeadingZeros(String invalue)
        {
            return invalue.TrimStart(new Char[] { '0' });
        }

        /// <summary>
        /// Left-pads with '0' up to inlength; longer input comes back unchanged, not truncated.
        /// </summary>
        public static String PadWithLeadingZeros(String invalue, int inlength)
        {
            return invalue.PadLeft(inlength, '0');
        }

        /// <summary>
        /// Drops '/' and turns backslash, quotes, '*', brackets, angle brackets, '=', '+', ',', ';'
        /// and '.' into spaces, so "a.b" becomes "a b".
        /// </summary>
        public static String ValidFileName(String filname)
        {
            string locfilname = filname;
            locfilname = locfilname.Replace("/", "");
            locfilname = locfilname.Replace("\\", " ");
            locfilname = locfilname.Replace("'", " ");
            locfilname = locfilname.Replace("\"", " ");
            locfilname = locfilname.Replace("*", " ");
            locfilname = locfilname.Replace("[", " ");
            locfilname = locfilname.Replace("]", " ");
            locfilname = locfilname.Replace("<", " ");
            locfilname = locfilname.Replace(">", " ");
            locfilname = locfilname.Replace("=", " ");
            locfilname = locfilname.Replace("+", " ");
            locfilname = locfilname.Replace(".", " ");
            locfilname = locfilname.Replace(",", " ");
            locfilname = locfilname.Replace(";", " ");

            return locfilname;
        }


        /// <summary>
        /// Returns true when no user holds the assessment with isinuse '!'. When another user ID
        /// comes back, a Yes answer also returns true. A result containing "ERROR", a No answer or
        /// an exception returns false.
        /// </summary>
        public static bool CheckAssessmentUse(String locconnection, String assessmentid)
        {
            try
            {
                String locerrmsg = "";
                String chkuserid = MDSReadData.GetSingleValue(locconnection, "select userid from assessment where fu_asmt_id='" + assessmentid?.Replace("'", "''") + "' and isinuse='!'", locerrmsg);

                if (chkuserid == "")
                { return true; }
                else
                {
                    if (chkuserid.Contains("ERROR"))
                    { }
                    else
                    {
                        if (ShowYesNoMessageBox("User ID=" + chkuserid + "  is currently working on the selected assessment (or has had an unexpected abort while doing such).  " +
                                              "\n" + "\n" + "Continue anyway?", "Check Assessment") == true)
                        { return true; }
                    }
                }

                return false;

            }
            catch (Exception errmsg)
            {
                ShowMessageBox("Could not check assessment access:" + errmsg.Message, "Error CheckAssessmentUse", MessageBoxButton.OK, MessageBoxImage.Error);

                return false;
            }
        }


        /// <summary>
        /// Reorders an eight-character yyyyMMdd string into MM/dd/yyyy by taking characters 4-5,
        /// 6-7 and 0-3. Input of any other length returns today's date in that format instead.
        /// </summary>
        public static String DateFormat(String indatestring)
        {
            try
            {
                if (indatestring.Length != 8)
                {
                    return DateTime.Now.ToString("MM/dd/yyyy");
                }

                return indatestring.Substring(4, 2) + "/" + indatestring.Substring(6, 2) + "/" + indatestring.Substring(0, 4);

            }
            catch (Exception errmsg)
            {
                ShowMessageBox(errmsg.Message, "DateFormat Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return indatestring;
            }
        }

        /// <summary>
        /// Searches thestring from start onward for lookfor. A hit at a relative position above 0
        /// is returned as start + position - 1. A hit at position 0, or a miss (-1), is returned
        /// unchanged.
        /// </summary>
        public static int FindString(int start, String thestring, String lookfor)
        {
            int iret;
            String thetmpstr;

            thetmpstr = thestring.Substring(start);

            iret = thetmpstr.IndexOf(lookfor);
            if (iret > 0)
            {
                iret = start + iret - 1;
            }

            return iret;
        }

        public static String GetListText(String labeltext, String itemtext)
        {
            return labeltext + " from following list (press tab key to go to list).  "
               + "this list will let you scroll to select a " + itemtext + ".";
        }

        /// <summary>
        /// True only when the whole string is one or more digits; "", "-1" and "1.5" all give
        /// false.
        /// </summary>
        public static bool IsNumeric(string invalue)
        {
            if (System.Text.RegularExpressions.Regex.IsMatch(invalue, "^\\d+$"))
            { return true; }
            else
            { return false; }
        }


        /// <summary>
        /// Counts non-overlapping matches by jumping past each hit, so "aaaa" with "aa" gives 2;
        /// empty or null on either side gives 0.
        /// </summary>
        public static int CountFor(string locstr, string srchfor)
        {
            //----counts the occurrences of a particular string.
            int numberOfOccurrences = 0;
            int nNextStartPos = 0;

            if (string.IsNullOrEmpty(locstr) || string.IsNullOrEmpty(srchfor))
                return numberOfOccurrences;

            while ((nNextStartPos = locstr.IndexOf(srchfor, nNextStartPos)) > -1)
            {
                numberOfOccurrences++;
                //move the next starting position 1 char past the one we found.
                nNextStartPos += srchfor.Length;
            }

            return numberOfOccurrences;
        }


        /// <summary>
        /// Returns the zero-based locnumb-th field, but only when a delimiter follows it. With
        /// "a,b,c," and ",", index 1 gives "b", while "a,b,c" with index 2 gives "" because no
        /// later comma is met. Empty input or an index beyond the last delimited field also gives
        /// "".
        /// </summary>
        public static string ParseChar(String LOCPARS, Int32 locnumb, string matchchar)
        {
            int i, iposch;
            string holdch, holdstr;
            string retval = "";

            try
            {
                if (LOCPARS == "")
                { return retval; }

                iposch = 0;
                holdstr = string.Empty;

                for (i = 0; i <= LOCPARS.Length - 1; i++)
                {
                    //----get the next parse character.
                    holdch = LOCPARS.Substring(i, 1);

                    if (holdch == matchchar)
                    {
                        iposch = iposch + 1;
                        if (iposch == (locnumb + 1))
                        {
                            retval = holdstr;
                            return retval;
                        }
                        holdstr = string.Empty;
                    }
                    else
                    {
                        holdstr = holdstr + holdch;
                    }
                }
                return retval;
            }
            catch
            {
                return retval;
            }
        }
    }
}
