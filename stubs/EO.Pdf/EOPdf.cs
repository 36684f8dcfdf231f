// Stand-in for EO.Pdf, the commercial HTML-to-PDF renderer, which no package registry here serves.
// It is not a renderer: ConvertHtml writes the HTML it is given to the file, so that a report's
// export produces its file. AddLicense validates nothing and unlocks nothing.
// On Windows the real EO.Pdf package replaces this project.
using System.Drawing;
using System.IO;

namespace EO.Pdf
{
    public static class Runtime
    {
        public static void AddLicense(string license)
        {
        }
    }

    public class HtmlToPdfOptions
    {
        public SizeF PageSize { get; set; }
        public RectangleF OutputArea { get; set; }
        public string FooterHtmlFormat { get; set; } = "";
    }

    public static class HtmlToPdf
    {
        public static HtmlToPdfOptions Options { get; } = new HtmlToPdfOptions();

        public static void ConvertHtml(string html, string filename)
        {
            File.WriteAllText(filename, html);
        }
    }
}

namespace EO.Base
{
    public static class Runtime
    {
        public static bool EnableEOWP { get; set; }
    }
}
