/*
 * Builds assessment and review reports from a Review object and saves them to disk in the format
 * the caller chooses. The two HTML builders turn the header fields and the Mvars1 items into HTML
 * table markup. The two Export builders turn the same data into tab-delimited plain text. None of
 * these four builders writes a file; each only returns a string. RunAssessmentReport and
 * RunReviewReport then write the report out: for HTML they copy the file named by htmlfilename,
 * for PDF they wrap the markup into a full page with AddHtmlHeaderFooter and pass it to ClsEOPDF,
 * and for XLSX, TXT and RTF they write the given text as it is. Errors inside their try blocks are
 * shown in a message box rather than thrown, so a builder then returns an empty string and a
 * writer simply returns.
 */
using MDSQCT.DataModel;
using MDSQCT.HelperClasses;
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Forms;

namespace MDSQCT.Modules
{
    /// <summary>
    /// Has only static methods and no fields, so callers use it without an instance. The only state
    /// a builder keeps, such as the last screen seen, lives in locals for one call.
    /// </summary>
    public class MDSReports
    {
        /// <summary>
        /// Wraps a body fragment into a complete HTML5 page so the PDF converter gets a full
        /// document; it is called from the PDF branches of both writers. The strings are joined in
        /// order: doctype, a head with UTF-8 charset, author meta, title and print CSS, then the
        /// body, then the closing body and html tags.
        /// </summary>
        private static string AddHtmlHeaderFooter(string theHtml, string theTitle)
        {
            // https://stackoverflow.com/questions/14760844/c-sharp-how-do-i-add-headers-and-footers-to-html-that-can-be-printed
            string theHeader = "";
            theHeader += "<!DOCTYPE html>\n";
            theHeader += "<html lang=\"en\">\n";

            theHeader += "<head>\n";
            theHeader += "<meta charset=\"utf-8\" />\n";

            theHeader += "<meta name=\"author\" content=\"MDS QCT\" />\n";
            // theTitle goes in as passed. Both writers pass the generated file name, so that name
            // becomes the page title.
            theHeader += "<title>" + theTitle + "</title>\n";
            theHeader += "<style>\n";
            // table-header-group makes a thead repeat at the top of each printed page when a table
            // runs over several pages, so the detail tables keep their column headings on every
            // PDF page.
            theHeader += "thead { display: table-header-group; }\n";
            // table-row-group makes a tfoot print once where it stands instead of repeating at the
            // foot of each page.
            theHeader += "tfoot { display: table-row-group; }\n";
            // Keeps each table row whole on one page, so a long multi-line value moves to the next
            // page instead of being split across two.
            theHeader += "tr { page-break-inside: avoid; }\n";
            theHeader += "</style>\n";

            theHeader += "</head>\n";
            theHeader += "<body>\n";

            // The body is inserted unchanged. Any escaping must already be in the fragment, as the
            // HTML builders do through HTMLDataCheck.
            theHeader += theHtml;

            theHeader += "</body>\n";
            theHeader += "</html>\n";
            return theHeader;
        }

        /// <summary>
        /// Builds the HTML fragment for the assessment report, with no html or body tags. The
        /// fragment holds a heading, a two-row summary table of six labeled fields, and a
        /// two-column Title/Value table of every item shown on screen. RunAssessmentReport can
        /// later wrap the fragment into a page for PDF output.
        /// </summary>
        public static string RunAssessmentReportHTML(ref MDSQCT.DataModel.Review myReportAssess)
        {
            string myRptHTML = string.Empty;

            // Holds the screen of the last displayed item, so a section header row is written only
            // when the screen changes. Because it starts empty, the first displayed item gets a
            // header unless its own screen is empty.
            string myscreen = string.Empty;

            // Scales the font size to a CSS percentage, with 8 as 100%. Integer math truncates, so
            // 12 gives 150, 10 gives 125 and 9 gives 112 rather than 112.5. The same percentage is
            // used for the heading and for every cell.
            int myfontsize = myReportAssess.PubFontSize * 100 / 8;

            try
            {
                // HTML Formatted
                myRptHTML += "<h1 style='font-size:" + myfontsize.ToString() + "%;'>Assessment Data Report</h1>\n";

                // The summary table has two rows of three label/value pairs, so six cells per row.
                // Each value goes through HTMLDataCheck, so an empty field still draws a cell.
                myRptHTML += "<table border=1>\n";
                myRptHTML += "<tbody>\n";

                myRptHTML += "<tr>\n";
                myRptHTML += "<td style='text-align: left; vertical-align: top; font-size: " + myfontsize.ToString() + "%;'><b>Assessment:</b></td><td style='text-align: left; vertical-align: top; font-size: " + myfontsize.ToString() + "%;'>" + HTMLDataCheck(myReportAssess.Pubtype) + "</td>\n";
                myRptHTML += "<td style='text-align: left; vertical-align: top; font-size: " + myfontsize.ToString() + "%;'><b>Type:</b></td><td style='text-align: left; vertical-align: top; font-size: " + myfontsize.ToString() + "%;'>" + HTMLDataCheck(myReportAssess.Pubassessment) + "</td>\n";
                myRptHTML += "<td style='text-align: left; vertical-align: top; font-size: " + myfontsize.ToString() + "%;'><b>HIC:</b></td><td style='text-align: left; vertical-align: top; font-size: " + myfontsize.ToString() + "%;'>" + HTMLDataCheck(myReportAssess.Pubhic) + "</td>\n";
                myRptHTML += "</tr>\n";

                myRptHTML += "<tr>\n";
                myRptHTML += "<td style='text-align: left; vertical-align: top; font-size: " + myfontsize.ToString() + "%;'><b>Version:</b></td><td style='text-align: left; vertical-align: top; font-size: " + myfontsize.ToString() + "%;'>" + HTMLDataCheck(myReportAssess.Pubversion) + "</td>\n";
                myRptHTML += "<td style='text-align: left; vertical-align: top; font-size: " + myfontsize.ToString() + "%;'><b>Status:</b></td><td style='text-align: left; vertical-align: top; font-size: " + myfontsize.ToString() + "%;'>" + HTMLDataCheck(myReportAssess.Pubstatus) + "</td>\n";
                myRptHTML += "<td style='text-align: left; vertical-align: top; font-size: " + myfontsize.ToString() + "%;'><b>Last Name:</b></td><td style='text-align: left; vertical-align: top; font-size: " + myfontsize.ToString() + "%;'>" + HTMLDataCheck(myReportAssess.Pubname) + "</td>\n";
                myRptHTML += "</tr>\n";

                myRptHTML += "</tbody>\n";

                myRptHTML += "</table><br>\n";

                // The detail table puts its column headings in a thead, so the print CSS added for
                // PDF repeats them on each page.
                myRptHTML += "<table border=1>\n";

                myRptHTML += "<thead>\n";
                myRptHTML += "<tr>\n";
                myRptHTML += "<th style='font-size:" + myfontsize.ToString() + "%' scope='col'>Title</th>\n";
                myRptHTML += "<th style='font-size:" + myfontsize.ToString() + "%' scope='col'>Value</th>\n";
                myRptHTML += "</tr>\n";
                myRptHTML += "</thead>\n";
                myRptHTML += "<tbody>\n";

                string mykey = "";
                // Mvars1 is walked in its own enumeration order, and each entry is read back by
                // its key. Items with displayed_on_screen false are skipped entirely and leave
                // myscreen unchanged. Grouping therefore depends on the items of one screen being
                // adjacent: if screen A comes back after screen B, a second A header is written.
                foreach (var item in myReportAssess.Mvars1)
                {
                    mykey = item.Key;
                    if (myReportAssess.Mvars1[mykey].displayed_on_screen == true)       // Screen defined
                    {
                        // A new screen starts a full-width row (colspan=2) that shows the screen
                        // name in bold. For the SWB type the name gets the prefix "Section ", so
                        // screen C shows as "Section C".
                        if (myscreen != myReportAssess.Mvars1[mykey].screen)
                        {
                            myRptHTML += "<tr>\n";
                            if (myReportAssess.Pubtype == "SWB")
                            {
                                myRptHTML += "<td colspan=2 style='text-align: left; vertical-align: top; font-size: " + myfontsize.ToString() + "%;'><b>Section " + myReportAssess.Mvars1[mykey].screen + "</b></td>\n";
                            }
                            else
                            {
                                myRptHTML += "<td colspan=2 style='text-align: left; vertical-align: top; font-size: " + myfontsize.ToString() + "%;'><b>" + myReportAssess.Mvars1[mykey].screen + "</b></td>\n";
                            }
                            myRptHTML += "</tr>\n";
                        }
                        // A non-empty report_title_header adds an italic full-width row above the
                        // item's own row. Items without one go straight to their data row.
                        if (!(string.IsNullOrEmpty(myReportAssess.Mvars1[mykey].report_title_header)))
                        {
                            myRptHTML += "<tr>\n";
                            myRptHTML += "<td colspan=2 style='text-align: left; vertical-align: top; font-size: " + myfontsize.ToString() + "%;'><em>" + myReportAssess.Mvars1[mykey].report_title_header + "</em></td>\n";
                            myRptHTML += "</tr>\n";
                        }
                        // Items with edittype 2 get their title indented by three non-breaking
                        // spaces, and all others are flush left. Both kinds show origval in the
                        // value column.
                        if (myReportAssess.Mvars1[mykey].edittype == 2)
                        {
                            myRptHTML += "<tr>\n";
                            myRptHTML += "<td style='text-align: left; vertical-align: top; font-size: " + myfontsize.ToString() + "%;'>&nbsp;&nbsp;&nbsp;" + HTMLDataCheck(myReportAssess.Mvars1[mykey].title) + "</td>\n";
                            myRptHTML += "<td style='text-align: left; vertical-align: top; font-size: " + myfontsize.ToString() + "%;'>" + HTMLDataCheck(myReportAssess.Mvars1[mykey].origval) + "</td>\n";
                            myRptHTML += "</tr>\n";
                        }
                        else
                        {
                            myRptHTML += "<tr>\n";
                            myRptHTML += "<td style='text-align: left; vertical-align: top; font-size: " + myfontsize.ToString() + "%;'>" + HTMLDataCheck(myReportAssess.Mvars1[mykey].title) + "</td>\n";
                            myRptHTML += "<td style='text-align: left; vertical-align: top; font-size: " + myfontsize.ToString() + "%;'>" + HTMLDataCheck(myReportAssess.Mvars1[mykey].origval) + "</td>\n";
                            myRptHTML += "</tr>\n";
                        }
                        // Updated only for displayed items, and only after their rows are written,
                        // so the next displayed item is compared against this one.
                        myscreen = myReportAssess.Mvars1[mykey].screen;
                    }
                }
                myRptHTML += "</tbody>\n";
                myRptHTML += "</table><br>\n";
                return myRptHTML;
            }
            catch (Exception myError)
            {
                // Any exception is shown in a message box and the method returns an empty string,
                // so a caller never gets a half-built fragment.
                Share.ShowMessageBox("Error in Run Assessment Report: " + myError.Message, "Assessment Report HTML Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return string.Empty;
            }
        }

        /// <summary>
        /// Builds the same assessment report as plain text: six header lines, then for each
        /// displayed item its title and value, each followed by the delimiter. Screen and
        /// title-header grouping follow the same rules as the HTML version, with no edittype indent
        /// and no HTML escaping.
        /// </summary>
        public static string RunAssessmentReportExport(ref MDSQCT.DataModel.Review myReportAssess, string outputtype)
        {
            string myRptHTML = string.Empty;

            string myscreen = string.Empty;

            // Every outputtype, including one that matches neither branch, ends up with a tab as
            // delimiter and \n as line break. Both branches below assign the same values as these
            // defaults.
            string thedelimiter = "\t";
            string thenewline = "\n";

            if (outputtype == "XLSX")
            {
                thedelimiter = "\t";
                thenewline = "\n";
            }
            else if (outputtype == "TXT")
            {
                thedelimiter = "\t";
                thenewline = "\n";
            }

            try
            {
                // The title line and each of the two three-line header blocks are followed by two
                // extra line breaks, which leaves blank lines between them.
                myRptHTML = "Assessment Data Report\n\n";

                myRptHTML = myRptHTML + "Assessment:  " + myReportAssess.Pubtype + thenewline;
                myRptHTML = myRptHTML + "Type:  " + myReportAssess.Pubassessment + thenewline;
                myRptHTML = myRptHTML + "HIC:  " + myReportAssess.Pubhic + thenewline;
                myRptHTML += "\n\n";

                myRptHTML = myRptHTML + "Version: " + myReportAssess.Pubversion + thenewline;
                myRptHTML = myRptHTML + "Status:" + myReportAssess.Pubstatus + thenewline;
                myRptHTML = myRptHTML + "Last Name:  " + myReportAssess.Pubname + thenewline;
                myRptHTML += "\n\n";

                string mykey = "";
                foreach (var item in myReportAssess.Mvars1)
                {
                    mykey = item.Key;
                    if (myReportAssess.Mvars1[mykey].displayed_on_screen == true)       // Screen defined
                    {
                        // A new screen writes a blank line and then the screen name on its own
                        // line, with "Section " in front for SWB.
                        if (myscreen != myReportAssess.Mvars1[mykey].screen)
                        {
                            // Output Section Headers
                            myRptHTML += "\n";
                            if (myReportAssess.Pubtype == "SWB")
                            {
                                myRptHTML = myRptHTML + "Section " + myReportAssess.Mvars1[mykey].screen;
                            }
                            else
                            {
                                myRptHTML = myRptHTML + myReportAssess.Mvars1[mykey].screen;
                            }
                            myRptHTML += thenewline;
                        }
                        // A title header sits on its own line with an empty line before it and
                        // another after it, which sets it apart from the data lines around it.
                        if (!(string.IsNullOrEmpty(myReportAssess.Mvars1[mykey].report_title_header)))
                        {
                            myRptHTML += thenewline;
                            myRptHTML = myRptHTML + myReportAssess.Mvars1[mykey].report_title_header + thenewline;
                            myRptHTML += thenewline;
                        }
                        // Output Data
                        myRptHTML = myRptHTML + myReportAssess.Mvars1[mykey].title + thedelimiter;
                        // Each data line ends with a trailing delimiter: title "Age" with value
                        // "82" gives "Age\t82\t" followed by the line break.
                        myRptHTML = myRptHTML + myReportAssess.Mvars1[mykey].origval + thedelimiter;
                        myRptHTML += thenewline;
                        myscreen = myReportAssess.Mvars1[mykey].screen;
                    }
                }
                return myRptHTML;
            }
            catch (Exception myError)
            {
                // A failure shows a message that names outputtype in both the text and the
                // caption, then returns an empty string.
                Share.ShowMessageBox("Error in Run Assessment " + outputtype + " Report: " + myError.Message, "Assessment Report " + outputtype + " Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return string.Empty;
            }
        }
        /// <summary>
        /// Prepares one value for an HTML cell. Null, empty or whitespace-only input becomes
        /// &amp;nbsp;, so the cell is never empty. Any other input has &lt; and &gt; turned into
        /// entities and each \n turned into &lt;br&gt;, so "a&lt;b\nc" becomes
        /// "a&amp;lt;b&lt;br&gt;c".
        /// </summary>
        public static string HTMLDataCheck(string thevalue)
        {
            if (string.IsNullOrWhiteSpace(thevalue))
            {
                thevalue = "&nbsp;";
            }
            else
            {
                thevalue = thevalue.Replace("<", "&lt;");
                thevalue = thevalue.Replace(">", "&gt;");
                thevalue = thevalue.Replace("\n", "<br>");
            }
            return thevalue;
        }
        /// <summary>
        /// Saves an already built assessment report to a file named from the review's header
        /// fields. The folder is reportpath, or the current directory if reportpath is empty or is
        /// not an existing directory. inreportext is used without change, so for PDF it must be
        /// HTML markup such as RunAssessmentReportHTML returns. A filetype other than HTML, PDF,
        /// XLSX, TXT or RTF writes nothing and shows no message.
        /// </summary>
        public static void RunAssessmentReport(ref MDSQCT.DataModel.Review myReptAssess, string reportpath, string filetype, string htmlfilename, string inreportext)
        {
            // Run report in specified format type

            string myFile = string.Empty;
            string myReportpath = string.Empty;
            string myPDFrtn = string.Empty;

            // The fallback sends the report to Environment.CurrentDirectory when reportpath is
            // empty or missing, instead of failing.
            myReportpath = (!string.IsNullOrEmpty(reportpath) && Directory.Exists(reportpath) ? Share.QualifyPath(reportpath) : Share.QualifyPath(Environment.CurrentDirectory));

            try
            {
                // Check length of filename
                // The cleaned name is for the file name only; the report keeps the real one.
                string myFileName = Share.ValidFileName(myReptAssess.Pubname);
                // The file name is "Assessment for " plus the cleaned name, the DOB, type-specific
                // codes and the reference date. SWB uses the labels 11a and 11b, MDS uses AA8a and
                // AA8b, and any other type shows Subset Code with Pubrectype. Slashes in the dates
                // become hyphens because / separates folders in a Windows path, so a DOB of
                // 01/02/1950 becomes 01-02-1950.
                if (myReptAssess.Pubtype == "SWB")
                {
                    myFile = "Assessment for " + myFileName + ", DOB " + myReptAssess.Pubdob.Replace("/", "-") + ", 11a " + myReptAssess.Pubaa8a + ", 11b " + myReptAssess.Pubaa8b + ", Reference Date " + myReptAssess.Pubard.Replace("/", "-");
                }
                else if (myReptAssess.Pubtype == "MDS")
                {
                    myFile = "Assessment for " + myFileName + ", DOB " + myReptAssess.Pubdob.Replace("/", "-") + ", AA8a " + myReptAssess.Pubaa8a + ", AA8b " + myReptAssess.Pubaa8b + ", Reference Date " + myReptAssess.Pubard.Replace("/", "-");
                }
                else
                {
                    myFile = "Assessment for " + myFileName + ", DOB " + myReptAssess.Pubdob.Replace("/", "-") + ", Subset Code " + myReptAssess.Pubrectype + ", Reference Date " + myReptAssess.Pubard.Replace("/", "-");
                }

                if (filetype == "HTML")
                {
                    // Copies the existing file htmlfilename to the target and overwrites any file
                    // of that name. inreportext is not used in this branch.
                    File.Copy(htmlfilename, Share.QualifyPath(myReportpath) + myFile + ".HTML", true);
                    Share.ShowMessageBox("Report File " + myReportpath + myFile + ".HTML complete.", "Assessment Report", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                if (filetype == "PDF")
                {
                    try
                    {
                        // https://stackoverflow.com/questions/14760844/c-sharp-how-do-i-add-headers-and-footers-to-html-that-can-be-printed
                        string newhtml = AddHtmlHeaderFooter(inreportext, myFile);

                        // The license call comes before CreatePDF on every run. CreatePDF returns
                        // false on failure and fills myPDFrtn, whose text is then shown as the
                        // error.
                        ClsEOPDF.AddLicense();
                        if (!ClsEOPDF.CreatePDF(Share.QualifyPath(myReportpath) + myFile + ".pdf", newhtml, ref myPDFrtn))
                        {
                            Share.ShowMessageBox(myPDFrtn, "Assessment Report", MessageBoxButton.OK, MessageBoxImage.Error);
                            return;
                        }

                        Share.ShowMessageBox("Report File " + myReportpath + myFile + ".PDF complete.", "Assessment Report", MessageBoxButton.OK, MessageBoxImage.Information);
                        return;

                    }
                    catch (Exception myError)
                    {
                        // Any exception in the PDF branch is shown here and the method returns, so
                        // the outer catch is not reached. The wait cursor was never set on this
                        // path, so nothing needs resetting.
                        Share.ShowMessageBox("Assessment Report setup error: " + myError.Message, "Assessment Report", MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }
                }
                // Excel, RTF, TXT
                Cursor.Current = Cursors.WaitCursor;
                // The wait cursor set just above stays on until the write ends. The HTML and PDF
                // branches returned earlier and never set it.
                if (filetype == "XLSX")
                {
                    // XLSX output gets the .XLS extension. The text is written to disk exactly as
                    // passed in.
                    myFile += ".XLS";
                    File.WriteAllText(Share.QualifyPath(myReportpath) + myFile, inreportext);
                    Share.ShowMessageBox("Report File " + myReportpath + myFile + " complete.", "Assessment Report", MessageBoxButton.OK, MessageBoxImage.Information);
                }

                else if (filetype == "TXT")
                {
                    myFile += ".TXT";
                    File.WriteAllText(Share.QualifyPath(myReportpath) + myFile, inreportext);
                    Share.ShowMessageBox("Report File " + myReportpath + myFile + " complete.", "Assessment Report", MessageBoxButton.OK, MessageBoxImage.Information);
                }

                else if (filetype == "RTF")
                {
                    // RTF output writes inreportext as given, with no conversion, under the .RTF
                    // extension.
                    myFile += ".RTF";                    
                    File.WriteAllText(Share.QualifyPath(myReportpath) + myFile, inreportext);
                    Share.ShowMessageBox("Report File " + myReportpath + myFile + " complete.", "Assessment Report", MessageBoxButton.OK, MessageBoxImage.Information);
                }

                // Restores the normal cursor after any of the text branches, and also when
                // filetype matched none of them. The catch below does the same after a failure.
                Cursor.Current = Cursors.Default;
            }
            catch (Exception myError)
            {
                // Failures from the name building or the text writes end here with an error
                // message. No file name or partial result is returned to the caller.
                Share.ShowMessageBox("Error in Run Assessment Report:" + myError.Message, "Assessment Report Error", MessageBoxButton.OK, MessageBoxImage.Error);
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Builds the HTML fragment for the review report, which sets original values beside review
        /// values. Its summary table adds PDPM, RUG, ADL and match score rows to the six fields of
        /// the assessment report. Its detail table has six columns: title, original value, review
        /// value, match, reason and notes. Grouping by screen and by title header works as in
        /// RunAssessmentReportHTML.
        /// </summary>
        public static string RunReviewReportHTML(ref MDSQCT.DataModel.Review myReportAssess)
        {
            string myRptHTML = string.Empty;
            string myscreen = string.Empty;

            // Uses the same scaling as the assessment report, so PubFontSize 8 gives 100% and 12
            // gives 150%.
            int myfontsize = myReportAssess.PubFontSize * 100 / 8;

            try
            {
                // HTML Formatted
                myRptHTML += "<h1 style='font-size:" + myfontsize.ToString() + "%'>Review Data Report</h1>\n";

                myRptHTML += "<table border=1>\n";
                myRptHTML += "<tbody>\n";

                myRptHTML += "<tr>\n";
                myRptHTML += "<td style='text-align: left; vertical-align: top; font-size: " + myfontsize.ToString() + "%;'><b>Assessment:</b></td><td style='text-align: left; vertical-align: top; font-size: " + myfontsize.ToString() + "%;'>" + HTMLDataCheck(myReportAssess.Pubtype) + "</td>\n";
                myRptHTML += "<td style='text-align: left; vertical-align: top; font-size: " + myfontsize.ToString() + "%;'><b>Type:</b></td><td style='text-align: left; vertical-align: top; font-size: " + myfontsize.ToString() + "%;'>" + HTMLDataCheck(myReportAssess.Pubassessment) + "</td>\n";
                myRptHTML += "<td style='text-align: left; vertical-align: top; font-size: " + myfontsize.ToString() + "%;'><b>HIC:</b></td><td style='text-align: left; vertical-align: top; font-size: " + myfontsize.ToString() + "%;'>" + HTMLDataCheck(myReportAssess.Pubhic) + "</td>\n";
                myRptHTML += "</tr>\n";

                myRptHTML += "<tr>\n";
                myRptHTML += "<td style='text-align: left; vertical-align: top; font-size: " + myfontsize.ToString() + "%;'><b>Version:</b></td><td style='text-align: left; vertical-align: top; font-size: " + myfontsize.ToString() + "%;'>" + HTMLDataCheck(myReportAssess.Pubversion) + "</td>\n";
                myRptHTML += "<td style='text-align: left; vertical-align: top; font-size: " + myfontsize.ToString() + "%;'><b>Status:</b></td><td style='text-align: left; vertical-align: top; font-size: " + myfontsize.ToString() + "%;'>" + HTMLDataCheck(myReportAssess.Pubstatus) + "</td>\n";
                myRptHTML += "<td style='text-align: left; vertical-align: top; font-size: " + myfontsize.ToString() + "%;'><b>Last Name:</b></td><td style='text-align: left; vertical-align: top; font-size: " + myfontsize.ToString() + "%;'>" + HTMLDataCheck(myReportAssess.Pubname) + "</td>\n";
                myRptHTML += "</tr>\n";

                myRptHTML += "<tr>\n";
                // A blank PDPM value prints as N/A. The row ends with an empty cell spanning two
                // columns, so it has six cells like the other summary rows.
                myRptHTML += "<td style='text-align: left; vertical-align: top; font-size: " + myfontsize.ToString() + "%;'><b>Original PDPM:</b></td><td style='text-align: left; vertical-align: top; font-size: " + myfontsize.ToString() + "%;'>" + HTMLDataCheck((string.IsNullOrWhiteSpace(myReportAssess.Fiqc_original_pdpm) ? "N/A" : myReportAssess.Fiqc_original_pdpm)) + "</td>\n";
                myRptHTML += "<td style='text-align: left; vertical-align: top; font-size: " + myfontsize.ToString() + "%;'><b>Review PDPM:</b></td><td style='text-align: left; vertical-align: top; font-size: " + myfontsize.ToString() + "%;'>" + HTMLDataCheck((string.IsNullOrWhiteSpace(myReportAssess.Fiqc_review_pdpm) ? "N/A" : myReportAssess.Fiqc_review_pdpm)) + "</td>\n";
                myRptHTML += "<td style='text-align: left; vertical-align: top; font-size: " + myfontsize.ToString() + "%;' colspan=2>&nbsp;</td>\n";
                myRptHTML += "</tr>\n";

                myRptHTML += "<tr>\n";
                // The RUG and ADL values go straight to HTMLDataCheck, so a blank value shows as
                // an empty cell rather than N/A.
                myRptHTML += "<td style='text-align: left; vertical-align: top; font-size: " + myfontsize.ToString() + "%;'><b>Original RUG:</b></td><td style='text-align: left; vertical-align: top; font-size: " + myfontsize.ToString() + "%;'>" + HTMLDataCheck(myReportAssess.Fiqc_original_rug) + "</td>\n";
                myRptHTML += "<td style='text-align: left; vertical-align: top; font-size: " + myfontsize.ToString() + "%;'><b>Review RUG:</b></td><td style='text-align: left; vertical-align: top; font-size: " + myfontsize.ToString() + "%;'>" + HTMLDataCheck(myReportAssess.Fiqc_review_rug) + "</td>\n";
                myRptHTML += "<td style='text-align: left; vertical-align: top; font-size: " + myfontsize.ToString() + "%;'><b>Facility/State RUG:</b></td><td style='text-align: left; vertical-align: top; font-size: " + myfontsize.ToString() + "%;'>" + HTMLDataCheck(myReportAssess.State_rug) + "</td>\n";
                myRptHTML += "</tr>\n";

                myRptHTML += "<tr>\n";
                myRptHTML += "<td style='text-align: left; vertical-align: top; font-size: " + myfontsize.ToString() + "%;'><b>Original ADL:</b></td><td style='text-align: left; vertical-align: top; font-size: " + myfontsize.ToString() + "%;'>" + HTMLDataCheck(myReportAssess.Fiqc_original_adl) + "</td>\n";
                myRptHTML += "<td style='text-align: left; vertical-align: top; font-size: " + myfontsize.ToString() + "%;'><b>Review ADL:</b></td><td style='text-align: left; vertical-align: top; font-size: " + myfontsize.ToString() + "%;'>" + HTMLDataCheck(myReportAssess.Fiqc_review_adl) + "</td>\n";
                // With no match score the cell shows N/A. Otherwise it shows the score, a slash,
                // then the denominator: a score of 37 out of 40 gives "37/40".
                myRptHTML += "<td style='text-align: left; vertical-align: top; font-size: " + myfontsize.ToString() + "%;'><b>Match Score:</b></td><td style='text-align: left; vertical-align: top; font-size: " + myfontsize.ToString() + "%;'>" + HTMLDataCheck(string.IsNullOrWhiteSpace(myReportAssess.MatchScore) ? "N/A" : (myReportAssess.MatchScore + '/' + myReportAssess.Denominator.ToString())) + "</td>\n";
                myRptHTML += "</tr>\n";

                myRptHTML += "</tbody>\n";

                myRptHTML += "</table><br>\n";

                // In this detail table, the section and title-header rows below span all six
                // columns.
                myRptHTML += "<table border=1>\n";

                myRptHTML += "<thead>\n";
                myRptHTML += "<tr>\n";
                myRptHTML += "<th style='font-size:" + myfontsize.ToString() + "%' scope='col'>Title</th>\n";
                myRptHTML += "<th style='font-size:" + myfontsize.ToString() + "%' scope='col'>Original Value</th>\n";
                myRptHTML += "<th style='font-size:" + myfontsize.ToString() + "%' scope='col'>Review Value</th>\n";
                myRptHTML += "<th style='font-size:" + myfontsize.ToString() + "%' scope='col'>Match</th>\n";
                myRptHTML += "<th style='font-size:" + myfontsize.ToString() + "%' scope='col'>Reason</th>\n";
                myRptHTML += "<th style='font-size:" + myfontsize.ToString() + "%' scope='col'>Notes</th>\n";
                myRptHTML += "</tr>\n";
                myRptHTML += "</thead>\n";
                myRptHTML += "<tbody>\n";

                string mykey = "";
                foreach (var item in myReportAssess.Mvars1)
                {
                    mykey = item.Key;
                    if (myReportAssess.Mvars1[mykey].displayed_on_screen == true)       // Screen defined
                    {
                        // A screen change is handled as in the assessment report, but the header
                        // cell spans six columns.
                        if (myscreen != myReportAssess.Mvars1[mykey].screen)
                        {
                            myRptHTML += "<tr>\n";
                            if (myReportAssess.Pubtype == "SWB")
                            {
                                myRptHTML += "<td colspan=6 style='text-align: left; vertical-align: top; font-size: " + myfontsize.ToString() + "%;'><b>Section " + myReportAssess.Mvars1[mykey].screen + "</b></td>\n";
                            }
                            else
                            {
                                myRptHTML += "<td colspan=6 style='text-align: left; vertical-align: top; font-size: " + myfontsize.ToString() + "%;'><b>" + myReportAssess.Mvars1[mykey].screen + "</b></td>\n";
                            }
                            myRptHTML += "</tr>\n";
                        }

                        // Xn-Quality Check Title Header
                        if (!(string.IsNullOrEmpty(myReportAssess.Mvars1[mykey].report_title_header)))
                        {
                            myRptHTML += "<tr>\n";
                            myRptHTML += "<td colspan=6 style='text-align: left; vertical-align: top; font-size: " + myfontsize.ToString() + "%;'><em>" + myReportAssess.Mvars1[mykey].report_title_header + "</em></td>\n";
                            myRptHTML += "</tr>\n";
                        }
                        // Data
                        myRptHTML += "<tr>\n";
                        // This table reads the report_ fields, not title and origval. The title
                        // cell and the review value cell are indented with three non-breaking
                        // spaces.
                        myRptHTML += "<td style='text-align: left; vertical-align: top; font-size: " + myfontsize.ToString() + "%;'>&nbsp;&nbsp;&nbsp;" + HTMLDataCheck(myReportAssess.Mvars1[mykey].report_title) + "</td>\n";
                        myRptHTML += "<td style='text-align: left; vertical-align: top; font-size: " + myfontsize.ToString() + "%;'>" + HTMLDataCheck(myReportAssess.Mvars1[mykey].report_orig_value) + "</td>\n";
                        myRptHTML += "<td style='text-align: left; vertical-align: top; font-size: " + myfontsize.ToString() + "%;'>&nbsp;&nbsp;&nbsp;" + HTMLDataCheck(myReportAssess.Mvars1[mykey].report_review_value) + "</td>\n";
                        myRptHTML += "<td style='text-align: left; vertical-align: top; font-size: " + myfontsize.ToString() + "%;'>" + HTMLDataCheck(myReportAssess.Mvars1[mykey].report_match) + "</td>\n";
                        // report_reason already holds the reason's description
                        // (LoadReportReviewCollection looks it up), or is empty.
                        myRptHTML += "<td style='text-align: left; vertical-align: top; font-size: " + myfontsize.ToString() + "%;'>" + HTMLDataCheck(myReportAssess.Mvars1[mykey].report_reason) + "</td>\n";
                        // notes is the only value here taken from a field without the report_
                        // prefix.
                        myRptHTML += "<td style='text-align: left; vertical-align: top; font-size: " + myfontsize.ToString() + "%;'>" + HTMLDataCheck(myReportAssess.Mvars1[mykey].notes) + "</td>\n";
                        myRptHTML += "</tr>\n";

                        // As in the assessment report, this is updated only for displayed items
                        // and after their rows are written.
                        myscreen = myReportAssess.Mvars1[mykey].screen;
                    }
                }
                myRptHTML += "</tbody>\n";
                myRptHTML += "</table><br>\n";
                return myRptHTML;
            }
            catch (Exception myError)
            {
                // Any exception is shown in a message box and the method returns an empty string
                // instead of a partial fragment.
                Share.ShowMessageBox("Error in Run Assessment Report: " + myError.Message, "Assessment Report HTML Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return string.Empty;
            }
        }

        /// <summary>
        /// Saves an already built review report in the same way as RunAssessmentReport, with
        /// "Review for " as the file name prefix and Review Report in the captions. inreportext
        /// must be HTML markup for PDF and is written without change for the text types.
        /// </summary>
        public static void RunReviewReport(ref MDSQCT.DataModel.Review myReptAssess, string reportpath, string filetype, string htmlfilename, string inreportext)
        {
            // Run report in specified format type

            string myFile = string.Empty;
            string myReportpath = string.Empty;
            string myPDFrtn = string.Empty;

            // Uses the same folder fallback as RunAssessmentReport: if reportpath is empty or is
            // not an existing directory, the current directory is used.
            myReportpath = (!string.IsNullOrEmpty(reportpath) && Directory.Exists(reportpath) ? Share.QualifyPath(reportpath) : Share.QualifyPath(Environment.CurrentDirectory));

            try
            {
                // Check length of filename
                // The cleaned name is for the file name only; the report keeps the real one.
                string myFileName = Share.ValidFileName(myReptAssess.Pubname);
                // The file name parts and their labels follow the same three cases as the
                // assessment report, and the slashes in the dates again become hyphens.
                if (myReptAssess.Pubtype == "SWB")
                {
                    myFile = "Review for " + myFileName + ", DOB " + myReptAssess.Pubdob.Replace("/", "-") + ", 11a " + myReptAssess.Pubaa8a + ", 11b " + myReptAssess.Pubaa8b + ", Reference Date " + myReptAssess.Pubard.Replace("/", "-");
                }
                else if (myReptAssess.Pubtype == "MDS")
                {
                    myFile = "Review for " + myFileName + ", DOB " + myReptAssess.Pubdob.Replace("/", "-") + ", AA8a " + myReptAssess.Pubaa8a + ", AA8b " + myReptAssess.Pubaa8b + ", Reference Date " + myReptAssess.Pubard.Replace("/", "-");
                }
                else
                {
                    myFile = "Review for " + myFileName + ", DOB " + myReptAssess.Pubdob.Replace("/", "-") + ", Subset Code " + myReptAssess.Pubrectype + ", Reference Date " + myReptAssess.Pubard.Replace("/", "-");
                }

                if (filetype == "HTML")
                {
                    // Copies the existing file htmlfilename to the target and overwrites any file
                    // of that name. inreportext is ignored here.
                    File.Copy(htmlfilename, Share.QualifyPath(myReportpath) + myFile + ".HTML", true);
                    Share.ShowMessageBox("Report File " + myReportpath + myFile + ".HTML complete.", "Review Report", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                // AddHtmlHeaderFooter runs before the inner try in this method, so an exception
                // from it goes to the outer catch and its Run Review Report message, not to the
                // PDF message.
                if (filetype == "PDF")
                {
                    // https://stackoverflow.com/questions/14760844/c-sharp-how-do-i-add-headers-and-footers-to-html-that-can-be-printed
                    string newhtml = AddHtmlHeaderFooter(inreportext, myFile);
                    try
                    {
                        // As in the assessment writer, the license call comes first, and a false
                        // result from CreatePDF shows myPDFrtn as the error.
                        ClsEOPDF.AddLicense();
                        if (!ClsEOPDF.CreatePDF(Share.QualifyPath(myReportpath) + myFile + ".pdf", newhtml, ref myPDFrtn))
                        {
                            Share.ShowMessageBox(myPDFrtn, "Review Report", MessageBoxButton.OK, MessageBoxImage.Error);
                            return;
                        }

                        Share.ShowMessageBox("Report File " + myReportpath + myFile + ".PDF complete.", "Review Report", MessageBoxButton.OK, MessageBoxImage.Information);
                        return;

                    }
                    catch (Exception myError)
                    {
                        // PDF exceptions are shown with an Information icon, and the method
                        // returns before the wait cursor is ever set.
                        Share.ShowMessageBox("Assessment Review Report error: " + myError.Message, "Review Report", MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }
                }
                // Excel, RTF, TXT
                Cursor.Current = Cursors.WaitCursor;
                // The text branches write inreportext unchanged. The extensions are .XLS for XLSX,
                // .TXT and .RTF.
                if (filetype == "XLSX")
                {
                    myFile += ".XLS";
                    File.WriteAllText(Share.QualifyPath(myReportpath) + myFile, inreportext);
                    Share.ShowMessageBox("Report File " + myReportpath + myFile + " complete.", "Review Report", MessageBoxButton.OK, MessageBoxImage.Information);
                }

                else if (filetype == "TXT")
                {
                    myFile += ".TXT";
                    File.WriteAllText(Share.QualifyPath(myReportpath) + myFile, inreportext);
                    Share.ShowMessageBox("Report File " + myReportpath + myFile + " complete.", "Review Report", MessageBoxButton.OK, MessageBoxImage.Information);
                }

                else if (filetype == "RTF")
                {
                    myFile += ".RTF";
                    File.WriteAllText(Share.QualifyPath(myReportpath) + myFile, inreportext);
                    Share.ShowMessageBox("Report File " + myReportpath + myFile + " complete.", "Review Report", MessageBoxButton.OK, MessageBoxImage.Information);
                }

                // Restores the normal cursor after a text write, and also when filetype matched
                // none of the known types.
                Cursor.Current = Cursors.Default;
            }
            catch (Exception myError)
            {
                Share.ShowMessageBox("Error in Run Review Report:" + myError.Message, "Review Report Error", MessageBoxButton.OK, MessageBoxImage.Error);
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Builds a plain-text version of the review report. It has the same header lines as the
        /// assessment export, then for each displayed item six fields in the order of the HTML
        /// columns, each followed by the delimiter.
        /// </summary>
        public static string RunReviewReportExport(ref MDSQCT.DataModel.Review myReportAssess, string outputtype)
        {
            string myRptHTML = string.Empty;

            string myscreen = string.Empty;

            string thedelimiter = "\t";
            string thenewline = "\n";

            // As in the assessment export, every outputtype ends up with a tab and \n, whichever
            // branch runs.
            if (outputtype == "XLSX")
            {
                thedelimiter = "\t";
                thenewline = "\n";
            }
            else if (outputtype == "TXT")
            {
                thedelimiter = "\t";
                thenewline = "\n";
            }

            try
            {
                myRptHTML = "Review Data Report\n\n";

                myRptHTML = myRptHTML + "Assessment:  " + myReportAssess.Pubtype + thenewline;
                myRptHTML = myRptHTML + "Type:  " + myReportAssess.Pubassessment + thenewline;
                myRptHTML = myRptHTML + "HIC:  " + myReportAssess.Pubhic + thenewline;
                myRptHTML += "\n\n";

                myRptHTML = myRptHTML + "Version: " + myReportAssess.Pubversion + thenewline;
                myRptHTML = myRptHTML + "Status:" + myReportAssess.Pubstatus + thenewline;
                myRptHTML = myRptHTML + "Last Name:  " + myReportAssess.Pubname + thenewline;
                myRptHTML += "\n\n";

                string mykey = "";
                foreach (var item in myReportAssess.Mvars1)
                {
                    mykey = item.Key;
                    if (myReportAssess.Mvars1[mykey].displayed_on_screen == true)       // Screen defined
                    {
                        // A new screen writes a blank line and then the screen name on its own
                        // line, with "Section " in front for SWB.
                        if (myscreen != myReportAssess.Mvars1[mykey].screen)
                        {
                            myRptHTML += "\n";
                            if (myReportAssess.Pubtype == "SWB")
                            {
                                myRptHTML = myRptHTML + "Section " + myReportAssess.Mvars1[mykey].screen;
                            }
                            else
                            {
                                myRptHTML = myRptHTML + myReportAssess.Mvars1[mykey].screen;
                            }
                            myRptHTML += thenewline;
                        }
                        // Xn-Quality Check Title Header
                        if (!(string.IsNullOrEmpty(myReportAssess.Mvars1[mykey].report_title_header)))
                        {
                            // A title header is set on its own line with a line break before and
                            // after it.
                            myRptHTML += thenewline;
                            myRptHTML = myRptHTML + myReportAssess.Mvars1[mykey].report_title_header + thenewline;
                            myRptHTML += thenewline;
                        }
                        // Data
                        myRptHTML = myRptHTML + myReportAssess.Mvars1[mykey].report_title + thedelimiter;
                        // Row example: title "X", original "1", review "2", match "N", and empty
                        // reason and notes give "X\t1\t2\tN\t\t\t" followed by the line break.
                        // Empty fields still keep their tab, so the columns stay aligned.
                        myRptHTML = myRptHTML + myReportAssess.Mvars1[mykey].report_orig_value + thedelimiter;
                        myRptHTML = myRptHTML + myReportAssess.Mvars1[mykey].report_review_value + thedelimiter;
                        myRptHTML = myRptHTML + myReportAssess.Mvars1[mykey].report_match + thedelimiter;
                        // The reason's description, as in the HTML report.
                        myRptHTML = myRptHTML + myReportAssess.Mvars1[mykey].report_reason + thedelimiter;
                        myRptHTML = myRptHTML + myReportAssess.Mvars1[mykey].notes + thedelimiter;
                        myRptHTML += thenewline;
                        // Updated only for displayed items, so hidden items never trigger or
                        // suppress a screen header.
                        myscreen = myReportAssess.Mvars1[mykey].screen;
                    }
                }
                return myRptHTML;
            }
            catch (Exception myError)
            {
                // A failure shows a message naming outputtype and returns an empty string, so the
                // caller gets no partial text.
                Share.ShowMessageBox("Error in Run Review  " + outputtype + " Report: " + myError.Message, "Assessment Report " + outputtype + " Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return string.Empty;
            }
        }

    }
}
