/*
 * Wraps EO.Pdf HTML-to-PDF conversion. AddLicense registers a key with the EO runtime and sets
 * EnableEOWP. CreatePDF renders an HTML string to a file and returns false with a message on any
 * exception.
 */
using System;
using System.Drawing;
using EO.Pdf;
using System.Windows.Forms;

namespace MDSQCT.HelperClasses
{
    public class ClsEOPDF
    {
        public static void AddLicense()
        {
            var theLicense = "YOUR-EO-PDF-LICENSE-KEY";
            EO.Pdf.Runtime.AddLicense(
                theLicense);
            EO.Base.Runtime.EnableEOWP = true;
        }

        public static bool CreatePDF(string filename, string htmlstring, ref string errormessage)
        {
            try
            {
                HtmlToPdf.Options.PageSize = new SizeF(8.5f, 11f);
                // The output area is 7.5 by 10 starting at 0.5,0.5, which leaves 0.5 on every side
                // of the 8.5 by 11 page (0.5+7.5+0.5=8.5, 0.5+10+0.5=11); Options is static, so
                // these settings persist for later conversions.
                HtmlToPdf.Options.OutputArea = new RectangleF(0.5f, 0.5f, 7.5f, 10f);
                HtmlToPdf.Options.FooterHtmlFormat = "Page {page_number} of {total_pages} on " + DateTime.Now.ToString();
                HtmlToPdf.ConvertHtml(htmlstring, filename);
                return true;
            }
            catch (Exception ex)
            {
                errormessage = "An error occurred creating the PDF File: " + ex.Message;
                return false;
            }
        }
    }
}
