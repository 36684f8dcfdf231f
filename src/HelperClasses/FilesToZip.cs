/*
 * Zips every file under a directory into a new archive. Failures, such as an existing target file,
 * show a message box instead of reaching the caller.
 */
using System;
using System.IO.Compression;
using System.Windows;

namespace MDSQCT.HelperClasses
{
    public static class FilesToZip
    {
        public static void ZipDirectory(string tempsourcedir, string zipfilename)
        {
            try
            {
                ZipFile.CreateFromDirectory(tempsourcedir, zipfilename);
            }
            catch (Exception ex)
            {
                Share.ShowMessageBox("Error Ziping file." + ex.Message, "Zip Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
