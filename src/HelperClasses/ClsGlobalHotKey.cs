/*
 * Handles function-key presses passed in as WPF KeyEventArgs. For F1, KeyF.RunF builds the
 * manual's path from the application's base directory and launches it through the shell. Any
 * failure to start it is shown in a message box instead of being thrown.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;

namespace MDSQCT.HelperClasses
{
    class ClsGlobalHotKey
    {
        public static class KeyF
        {
            /// <summary>
            /// F1 opens the reference manual PDF from the program's folder. Any other key
            /// is ignored.
            /// </summary>
            public static void RunF(KeyEventArgs e)
            {
                switch (e.Key)
                {
                    case Key.F1:
                        // Open PDF Reference Manual
                        try
                        {
                            var manualPath = Share.QualifyPath(AppDomain.CurrentDomain.BaseDirectory) + "MDSQCT Reference Manual.pdf";
                            var helpProcess = new Process();
                            helpProcess.StartInfo.FileName = manualPath;
                            // Shell execution opens the PDF with whatever program the system
                            // associates with the file type; with it off, Start would try to run
                            // the PDF itself as an executable.
                            helpProcess.StartInfo.UseShellExecute = true;
                            helpProcess.Start();
                        }
                        catch (Exception ex)
                        {
                            Share.ShowMessageBox("Help Error:" + ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                        break;
                }
            }
        }
    }
}
