/*
 * Holds the settings every window shares: OLE DB connection strings for five Access databases,
 * dictionary table names, folder and file names, the logged-in user's identity and rights, version
 * text and a few flags. InitializeGlobals fills in the defaults and builds the connection strings
 * through SetDataConnVars, which joins the application's base directory to each database file
 * name. App creates one instance and initializes it. After login it copies the user's details into
 * it before passing it to the main window.
 */
using System;

namespace MDSQCT
{
    public class Globals
    {
        /// <summary>
        /// Connection strings, null until SetDataConnVars runs.
        /// </summary>
        public string? ICD9Conn { get; set; }
        public string? ICD10Conn { get; set; }

        public string? QCDataConn { get; set; }
        public string? MDSDictConn { get; set; }
        public string? SWBDictConn { get; set; }
        /// <summary>
        /// Table names inside the dictionary databases; each suffixed MDSDictTable30 property holds
        /// a different table name, all set by InitializeGlobals.
        /// </summary>
        public string? MDSDictTable { get; set; }
        public string? MDSDictTable30 { get; set; }
        public string? MDSDictTable30_1_02_1 { get; set; }
        public string? MDSDictTable30_1_10_1 { get; set; }
        public string? MDSDictTable30_1_13_1 { get; set; }
        public string? MDSDictTable30_1_14_0 { get; set; }
        public string? MDSDictTable30_1_15_0 { get; set; }
        public string? MDSDictTable30_1_16_0 { get; set; }
        public string? MDSDictTable30_2_01_0 { get; set; }
        public string? MDSDictTable30_2_02_0 { get; set; }
        public string? MDSDictTable30_3_00_0 { get; set; }//New v9.10.01
        public string? MDSDictTable30_3_01_1 { get; set; }//New v9.10.02
        public string? MDSDictTable30_3_01_2 { get; set; }//New v9.10.03
        public string? MDSDictTable30_3_10_2 { get; set; }//New v9.10.04
        public string? SWBDictTable { get; set; }
        public string? PubAppPath { get; set; }
        public string? PubHelpFile { get; set; }
        public string? PubPreference_File { get; set; }
        public string? PubBackupPath { get; set; }
        public string? PubExchangePath { get; set; }
        public string? PubImportPath { get; set; }
        public string? PubReportPath { get; set; }
        public int PubFontSize { get; set; }

        public string? PublicHelpFileName { get; set; }

        /// <summary>
        /// Empty after InitializeGlobals and filled from the Login window's user once login
        /// succeeds.
        /// </summary>
        public string? PubUserid { get; set; }
        public string? PubPassword { get; set; }
        public string? PubRights { get; set; }
        public string? PubVersion { get; set; }
        public string? PubVersiondate { get; set; }
        public string? PubDBQCFileName { get; set; }
        public string? PubDBMDSDictFilename { get; set; }
        public string? PubDBSWBDictFilename { get; set; }
        public string? PubDBICD9Filename { get; set; }
        public string? PubDBICD10Filename { get; set; }
        /// <summary>
        /// Nullable, so they read null until InitializeGlobals sets them to false.
        /// </summary>
        public bool? PubCancel { get; set; }
        public bool? PubReport { get; set; }
        public bool? PubLoadingForm { get; set; }

        /// <summary>
        /// Builds each string from the ACE 12.0 provider and a lower-case file name appended to
        /// AppDomain.CurrentDomain.BaseDirectory; with a base directory of C:\MDSQCT\, QCDataConn
        /// ends in Data Source=C:\MDSQCT\mdsdave.mdb.
        /// </summary>
        public void SetDataConnVars(string pubapppath)
        {
            QCDataConn = @"Provider=Microsoft.ACE.OLEDB.12.0;User ID=Admin;Data Source=" + AppDomain.CurrentDomain.BaseDirectory + @"mdsdave.mdb";

            MDSDictConn = @"Provider=Microsoft.ACE.OLEDB.12.0;User ID=Admin;Data Source=" + AppDomain.CurrentDomain.BaseDirectory + @"mdsdict.mdb";

            SWBDictConn = @"Provider=Microsoft.ACE.OLEDB.12.0;User ID=Admin;Data Source=" + AppDomain.CurrentDomain.BaseDirectory + @"swbdict.mdb";

            ICD9Conn = @"Provider=Microsoft.ACE.OLEDB.12.0;User ID=Admin;Data Source=" + AppDomain.CurrentDomain.BaseDirectory + @"icd9.mdb";
            ICD10Conn = @"Provider=Microsoft.ACE.OLEDB.12.0;User ID=Admin;Data Source=" + AppDomain.CurrentDomain.BaseDirectory + @"icd10.mdb";
        }
        /// <summary>
        /// Resets every property, including the user fields and flags, so calling it again after
        /// login would wipe the logged-in user.
        /// </summary>
        public void InitializeGlobals()
        {

            SetDataConnVars(AppDomain.CurrentDomain.BaseDirectory);

            MDSDictTable = "mds_d130";
            MDSDictTable30 = "mds_d300mstr";
            MDSDictTable30_1_02_1 = "mds_d300mstr_1_02_1";
            MDSDictTable30_1_10_1 = "mds_d300mstr_1_10_1";
            MDSDictTable30_1_13_1 = "mds_d300mstr_1_13_1";
            MDSDictTable30_1_14_0 = "mds_d300mstr_1_14_0";
            MDSDictTable30_1_15_0 = "mds_d300mstr_1_15_0";
            MDSDictTable30_1_16_0 = "mds_d300mstr_1_16_0";
            MDSDictTable30_2_01_0 = "mds_d300mstr_2_01_0";
            MDSDictTable30_2_02_0 = "mds_d300mstr_2_02_0";
            MDSDictTable30_3_00_0 = "mds_d300mstr_3_00_0";
            MDSDictTable30_3_01_1 = "mds_d300mstr_3_01_1";
            MDSDictTable30_3_01_2 = "mds_d300mstr_3_01_2";
            MDSDictTable30_3_10_2 = "mds_d300mstr_3_10_2";
            SWBDictTable = "swb_d100";
            // ApplicationStartupSetup later overwrites this with Environment.CurrentDirectory.
            PubAppPath = AppDomain.CurrentDomain.BaseDirectory;
            PubHelpFile = "MDSQCT Reference Manual.pdf";
            // SetDataConnVars does not read these names; it builds its paths from its own
            // lower-case literals.
            PubDBQCFileName = "MDSDAVE.MDB";
            PubDBICD10Filename = "ICD10.MDB";
            PubDBICD9Filename = "ICD9.MDB";
            PubDBMDSDictFilename = "MDSDICT.MDB";
            PubDBSWBDictFilename = "SWBDICT.MDB";
            PubPreference_File = "mdsqcpreferences.xml";
            // Start empty; ApplicationStartupSetup creates its folders from PubAppPath rather than
            // from these.
            PubBackupPath = "";
            PubExchangePath = "";
            PubImportPath = "";
            PubReportPath = "";
            PubFontSize = 12;
            PublicHelpFileName = "";

            PubUserid = "";
            PubPassword = "";
            PubRights = "";
            // External Version/Date
            PubVersion = "9.18.01";
            PubVersiondate = "12/10/2025";   

            PubCancel = false;
            PubReport = false;
            PubLoadingForm = false;
        }
    }
}
