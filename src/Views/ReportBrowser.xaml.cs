/*
 * Shows a generated report in an embedded web browser and re-runs it in other output formats from
 * the menu. The caller sets the public fields first. PubAssessfile locates the report shown, and
 * PubReport chooses between the assessment and review routines. myReportAssess,
 * PubReportOptionsPath and PubHTML are passed through to MDSReports. Each export handler returns
 * focus to the browser when done.
 */
using System;
using System.Windows;
using System.Diagnostics;
using System.Windows.Input;
using MDSQCT.HelperClasses;
using MDSQCT.DataModel;
using MDSQCT.Modules;
using System.Windows.Controls;

namespace MDSQCT.Views;



/// <summary>
/// Interaction logic for ReportBrowser.xaml
/// </summary>
public partial class ReportBrowser : Window
{

    public string PubAssessfile;
    public string PubHelpfile;
    public string PubReport;
    public string PubHTML;
    public string PubReportOptionsPath;
    public Review myReportAssess;
    public ReportBrowser()
    {
        InitializeComponent();
    }

    /// <summary>
    /// PubAssessfile must form a valid absolute URI, such as a full file path; otherwise the Uri
    /// constructor throws, and the method reports the error and returns false without showing
    /// anything.
    /// </summary>
    public bool ReportLoadBrowserURI()
    {
        try
        {
            //Load report file into web browser
            Uri fileURI = new Uri(PubAssessfile);
            WbReportView.Navigate(fileURI);
            return true;
        }
        catch (Exception ex)
        {
            Share.ShowMessageBox("Error displaying the Assessment Report " + ex.Message, "Assessment Report Error", MessageBoxButton.OK, MessageBoxImage.Error);
            return false;
        }
    }



    public void ReportHelp(object sender, RoutedEventArgs e)
    {
        try
        {
            // Shell execution opens the help file with its associated program; disposing the
            // Process object releases only its handle, not the started program.
            using (Process helpProcess = new Process())
            {
                helpProcess.StartInfo.FileName = PubHelpfile;
                helpProcess.StartInfo.UseShellExecute = true;
                helpProcess.Start();
            }
        }
        catch (Exception ex)
        {
            Share.ShowMessageBox("Help Error:" + ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }

    /// <summary>
    /// Any PubReport other than "ASSESS" is treated as a review report. PDF and HTML output pass
    /// PubHTML as the last argument, while the Excel, RTF and text handlers first ask the matching
    /// Export routine for a file and pass that instead. myReportAssess goes by ref, so a routine
    /// can replace the object held in the field.
    /// </summary>
    private void Mnu_ExPDF_Click(object sender, RoutedEventArgs e)
    {
        if (PubReport == "ASSESS")
            MDSReports.RunAssessmentReport(ref myReportAssess, PubReportOptionsPath, "PDF", PubAssessfile, PubHTML);
        else
            MDSReports.RunReviewReport(ref myReportAssess, PubReportOptionsPath, "PDF", PubAssessfile, PubHTML);
            WbReportView.Focus();
    }



    /// <summary>
    /// The export routine runs before the report routine because its returned file is the report
    /// call's last argument.
    /// </summary>
    private void Mnu_ExExcel_Click(object sender, RoutedEventArgs e)
    {
        var exportFile=string.Empty;
        if (PubReport == "ASSESS")
        {
            exportFile = MDSReports.RunAssessmentReportExport(ref myReportAssess, "XLSX");
            MDSReports.RunAssessmentReport(ref myReportAssess, PubReportOptionsPath, "XLSX", PubAssessfile, exportFile);
        }
        else    //Reviews
        {
            exportFile = MDSReports.RunReviewReportExport(ref myReportAssess, "TXT");
             MDSReports.RunReviewReport(ref myReportAssess, PubReportOptionsPath, "XLSX", PubAssessfile, exportFile);
        }
        WbReportView.Focus();

      
    }

    /// <summary>
    /// Here the export call is nested as an argument, so it still runs first.
    /// </summary>
    private void Mnu_ExRtf_Click(object sender, RoutedEventArgs e)
    {
        if (PubReport == "ASSESS")
            MDSReports.RunAssessmentReport(ref myReportAssess, PubReportOptionsPath, "RTF", PubAssessfile, MDSReports.RunAssessmentReportExport(ref myReportAssess, "RTF"));
        else
            MDSReports.RunReviewReport(ref myReportAssess, PubReportOptionsPath, "RTF", PubAssessfile, MDSReports.RunReviewReportExport(ref myReportAssess, "RTF"));
        WbReportView.Focus();
    }

    private void Mnu_ExText_Click(object sender, RoutedEventArgs e)
    {
        var exportFile = string.Empty;
        if (PubReport == "ASSESS")
        {
            exportFile = MDSReports.RunAssessmentReportExport(ref myReportAssess, "TXT");
            MDSReports.RunAssessmentReport(ref myReportAssess, PubReportOptionsPath, "TXT", PubAssessfile, exportFile);
        }
        else
        {
            exportFile = MDSReports.RunReviewReportExport(ref myReportAssess, "TXT");
            MDSReports.RunReviewReport(ref myReportAssess, PubReportOptionsPath, "TXT", PubAssessfile, exportFile);
        }
        WbReportView.Focus();
    }

    /// <summary>
    /// Same arguments as the PDF handler apart from the format name.
    /// </summary>
    private void Mnu_ExHTML_Click(object sender, RoutedEventArgs e)
    {
        if (PubReport == "ASSESS")
            MDSReports.RunAssessmentReport(ref myReportAssess, PubReportOptionsPath, "HTML", PubAssessfile, PubHTML);
        else
            MDSReports.RunReviewReport(ref myReportAssess, PubReportOptionsPath, "HTML", PubAssessfile, PubHTML);

        WbReportView.Focus();
    }

    private void Mnu_Close_Click(object sender, RoutedEventArgs e)
    {
        Close();
    }

    private void Window_KeyDown(object sender, KeyEventArgs e)
    {
        ClsGlobalHotKey.KeyF.RunF(e);
    }
}
