/*
 * Saves and restores preference paths. WritePreferencesXML writes the backup, exchange, import and
 * report paths as tagged text to a file and stores the font size in application settings.
 * LoadPreferencesXML reads that file from the application path and pulls each path out with
 * GetXMLString. Tags are found by plain string search, so each value needs one opening and one
 * closing tag. Both methods work on the Globals object passed in.
 */
using System;
using System.IO;
using MDSQCT.HelperClasses;

namespace MDSQCT.HelperClasses
{
    public class XMLHelper
    {
        /// <summary>
        /// Writes only non-blank paths, each trimmed and given a trailing backslash; a blank path
        /// omits its tag, so loading falls back to the default folder. The whole file is replaced
        /// through SaveTextFile.
        /// </summary>
        public void WritePreferencesXML(Globals MyGlobals, String filename)
        {
            String loctag = "";

            loctag = "<preferences>" + Environment.NewLine;

            if (MyGlobals.PubBackupPath.Trim() != "")
            { loctag = loctag + "<BACKUPPATH>" + Share.QualifyPath(MyGlobals.PubBackupPath.Trim()) + "</BACKUPPATH>"; }
            if (MyGlobals.PubExchangePath.Trim() != "")
            { loctag = loctag + "<EXCHANGEPATH>" + Share.QualifyPath(MyGlobals.PubExchangePath.Trim()) + "</EXCHANGEPATH>"; }
            if (MyGlobals.PubImportPath.Trim() != "")
            { loctag = loctag + "<IMPORTPATH>" + Share.QualifyPath(MyGlobals.PubImportPath.Trim()) + "</IMPORTPATH>"; }
            if (MyGlobals.PubReportPath.Trim() != "")
            { loctag = loctag + "<REPORTPATH>" + Share.QualifyPath(MyGlobals.PubReportPath.Trim()) + "</REPORTPATH>"; }

            loctag = loctag + "</preferences>";

            SaveTextFile(filename, loctag);

            if (MyGlobals.PubFontSize.ToString().Trim() == "")
            { Properties.Settings.Default.FontSize = 8; }
            else
            { Properties.Settings.Default.FontSize = MyGlobals.PubFontSize; }

            Properties.Settings.Default.Save();

        }


        /// <summary>
        /// Font size always comes from settings. If the file is missing or unreadable, the read
        /// returns "" and the four paths keep their current Globals values. Otherwise each absent
        /// or blank tag falls back to a subfolder of PubAppPath, such as backup\.
        /// </summary>
        public void LoadPreferencesXML(Globals MyGlobals, String filename)
        {
            String infile = Share.QualifyPath(MyGlobals.PubAppPath) + filename;

            String locxmlstr = ReadXMLFileToString(infile, false);

            MyGlobals.PubFontSize = Properties.Settings.Default.FontSize;
            if (locxmlstr != "")
            {

                String locloc = GetXMLString(locxmlstr, "BACKUPPATH");
                if (locloc.Trim() == "")
                { MyGlobals.PubBackupPath = Share.QualifyPath(MyGlobals.PubAppPath) + "backup\\"; }
                else { MyGlobals.PubBackupPath = Share.QualifyPath(locloc); }

                locloc = GetXMLString(locxmlstr, "EXCHANGEPATH");
                if (locloc.Trim() == "")
                { MyGlobals.PubExchangePath = Share.QualifyPath(MyGlobals.PubAppPath) + "exchange\\"; }
                else { MyGlobals.PubExchangePath = Share.QualifyPath(locloc); }

                locloc = GetXMLString(locxmlstr, "IMPORTPATH");
                if (locloc.Trim() == "")
                { MyGlobals.PubImportPath = Share.QualifyPath(MyGlobals.PubAppPath) + "import\\"; }
                else { MyGlobals.PubImportPath = Share.QualifyPath(locloc); }

                locloc = GetXMLString(locxmlstr, "REPORTPATH");
                if (locloc.Trim() == "")
                { MyGlobals.PubReportPath = Share.QualifyPath(MyGlobals.PubAppPath) + "reports\\"; }
                else { MyGlobals.PubReportPath = Share.QualifyPath(locloc); }

            }
        }

        /// <summary>
        /// Deletes any existing file, then writes the text followed by a newline.
        /// </summary>
        public static void SaveTextFile(String filename, String writetext)
        {
            if (File.Exists(filename))
            {
                File.Delete(filename);
            }

            using (System.IO.StreamWriter file = new System.IO.StreamWriter(filename))
            {
                file.WriteLine(writetext);
                file.Close();
            }
        }

        /// <summary>
        /// Returns the text between the first &lt;tag&gt; and &lt;/tag&gt;, matched
        /// case-insensitively. The start is the opening tag's index plus the tag length plus 2 for
        /// the brackets, so &lt;IMPORTPATH&gt;C:\in\&lt;/IMPORTPATH&gt; yields C:\in\. A missing
        /// closing tag gives a negative length, which throws and returns "".
        /// </summary>
        public static String GetXMLString(String xmlstr, String loctag)
        {
            String locretval = "";

            try
            {
                int startpos_, endpos_;

                startpos_ = xmlstr.IndexOf("<" + loctag + ">", StringComparison.OrdinalIgnoreCase) + loctag.Length + 2;
                endpos_ = xmlstr.IndexOf("</" + loctag + ">", StringComparison.OrdinalIgnoreCase);

                locretval = xmlstr.Substring(startpos_, endpos_ - startpos_);

                return locretval;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Appends a newline after each line read, including the final null read, so the result
        /// ends with one extra newline. A failure returns "" and shows a message only when
        /// displaywarning is true.
        /// </summary>
        public String ReadXMLFileToString(String infile, bool displaywarning)
        {
            String locreadstring;
            String locretval = "";

            try
            {
                System.IO.StreamReader locreadXmlfile = new System.IO.StreamReader(@infile);

                do
                { locreadstring = locreadXmlfile.ReadLine(); locretval = locretval + locreadstring + Environment.NewLine; }
                while (locreadstring != null);

                locreadXmlfile.Close();

                return locretval;
            }
            catch (Exception errmsg)
            {
                if (displaywarning)
                {
                    Share.ShowMessageBox("The file could not be read: " + Environment.NewLine + errmsg.Message, "Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                }
                return "";
            }
        }
    }
}
