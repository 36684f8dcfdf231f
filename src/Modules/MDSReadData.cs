/*
 * Reads single values, generated ids, lookups and export text out of the application's databases,
 * with one static method per query. Each public method builds an SQL string and passes it with a
 * connection string to MDSTransactions.OpenRecordset. A null DataSet counts as a failed read,
 * usually reported in a message box; otherwise the method reads the table named BASE, most often
 * only its first row. Most string lookups return the found value, an empty string when no row
 * matches, or text beginning with ERROR on failure; boolean ones return false on failure. Values
 * placed inside quotes go through SqlEscape and numeric filter ids through SqlNumber, while
 * Share.NullSearch and Share.NullCheck build the other comparison fragments.
 */
using MDSQCT.DataModel;
using MDSQCT.HelperClasses;
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Windows;



namespace MDSQCT.Modules
{
    /// <summary>
    /// The class holds no fields, so calls share no state and can run in any order; every public
    /// method opens its own recordset through MDSTransactions.OpenRecordset. The table is looked up
    /// as BASE. The DataTableCollection indexer falls back to a case-insensitive match, which is
    /// why WriteExchangeTable can also ask for "Base" and reach the same table.
    /// </summary>
    public class MDSReadData
    {
        /// <summary>
        /// Joins the first column of every returned row into one string, with each value followed
        /// by delimiter. With rows A and B and delimiter "," the loop builds "A,B,", and
        /// striplastdelimiter cuts that to "A,B". An empty result returns "" and nothing is
        /// stripped. A null DataSet shows a message and returns ERROR, and an exception also gives
        /// plain ERROR, without the exception text that the other lookups append. locerrormessage
        /// is a by-value parameter, so the caller never sees the text OpenRecordset writes into it.
        /// </summary>
        public static string GetSingleValues(string locconnection, string locsql, string delimiter, bool striplastdelimiter, string locerrormessage)
        {
            int x;
            string loc_list = "";
            try
            {
                DataSet myds1 = new DataSet();
                myds1 = MDSTransactions.OpenRecordset(locsql, locconnection, ref locerrormessage);
                if (myds1 == null)
                {
                    Share.ShowMessageBox("Cannot read data from database:" + locerrormessage, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return "ERROR";
                }
                if (myds1.Tables["BASE"].Rows.Count > 0)
                {
                    for (x = 0; x <= myds1.Tables["BASE"].Rows.Count - 1; x++)
                    {
                        // ItemArray[0] takes the first selected column whatever its name, so
                        // locsql has to put the wanted column first. DBNull values become empty
                        // strings through ToString, which leaves back-to-back delimiters in the
                        // list.
                        loc_list = loc_list + myds1.Tables["BASE"].Rows[x].ItemArray[0].ToString() + delimiter;
                    }
                    if (striplastdelimiter)
                    {
                        // Removes exactly one character, so the whole delimiter is stripped only
                        // when it is one character long. With ", " as delimiter, "A, B, " becomes
                        // "A, B,".
                        loc_list = loc_list.Substring(0, loc_list.Length - 1);
                    }
                }
                myds1.Dispose();
            }
            catch
            {
                loc_list = "ERROR";
            }
            return loc_list;
        }
        /// <summary>
        /// Returns the first column of the first row as text, or "" when the query returns no rows.
        /// A null DataSet shows a message and returns ERROR. An exception returns ERROR followed
        /// directly by the exception message, so both failure forms begin with ERROR.
        /// </summary>
        public static string GetSingleValue(string locconnection, string locsql, string locerrormessage)
        {
            string loc_list = "";
            try
            {
                DataSet myds1 = new DataSet();
                myds1 = MDSTransactions.OpenRecordset(locsql, locconnection, ref locerrormessage);
                if (myds1 == null)
                {
                    Share.ShowMessageBox("Cannot read data from database:" + locerrormessage, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return "ERROR";
                }
                if (myds1.Tables["BASE"].Rows.Count > 0)
                {
                    // Rows after the first are ignored, so for a multi-row result the value
                    // depends on the ordering the query imposes.
                    loc_list = myds1.Tables["BASE"].Rows[0].ItemArray[0].ToString() ?? "";
                }
                myds1.Dispose();
            }
            catch (Exception ex)
            {
                loc_list = "ERROR" + ex.Message;
            }
            return loc_list;
        }
        /// <summary>
        /// Looks up a FACILITY row by name and state_id and returns its fu_facility_id. loc_id
        /// starts as ERROR so that the null-DataSet return reports failure. It is set to "" when no
        /// facility matches and to ERROR plus the exception text if anything throws.
        /// Share.NullSearch output is appended straight after each column name with no operator
        /// between them, so the fragment it returns has to carry the comparison itself.
        /// </summary>
        public static string GetFacilityID(string locconnection, string fac_name, string state_id)
        {

            string loc_id = "ERROR";
            try
            {
                string locerrormessage = "";
                string locsql;
                locsql = "SELECT * FROM FACILITY where name " + Share.NullSearch(fac_name) + " and state_id " + Share.NullSearch(state_id);
                DataSet myds1 = new DataSet();
                myds1 = MDSTransactions.OpenRecordset(locsql, locconnection, ref locerrormessage);
                if (myds1 == null)
                {
                    // The message repeats both NullSearch fragments, so the name and state that
                    // failed show up in the dialog.
                    Share.ShowMessageBox("Cannot read facility data:" + locerrormessage + ", fac_name = " + Share.NullSearch(fac_name) + ", state_id = " + Share.NullSearch(state_id), "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return loc_id;
                }
                if (myds1.Tables["BASE"].Rows.Count > 0)
                {
                    // When several facilities share the name and state, only the first row
                    // returned is used.
                    DataRow mydr1 = myds1.Tables["BASE"].Rows[0];
                    loc_id = mydr1["fu_facility_id"].ToString() ?? "";
                }
                else
                {
                    loc_id = "";
                }
                myds1.Dispose();
            }
            catch (Exception ex)
            {
                loc_id = "ERROR" + ex.Message;
            }
            return loc_id;
        }
        /// <summary>
        /// Finds a PATIENT row matching all four of last name, gender, dob and medicare_num, and
        /// returns its fu_patient_id. The result is "" when none match and an ERROR result on
        /// failure. Each argument is trimmed before it reaches NullSearch. A null argument
        /// therefore throws inside the try and comes back as ERROR plus the exception message
        /// instead of reaching the query.
        /// </summary>
        public static string GetPatientID(string locconnection, string loc_aa1c, string loc_aa2, string loc_aa3, string mcare_num)
        {
            string loc_id = "ERROR";
            try
            {
                string locerrormessage = "";
                string locsql;

                // The embedded \r\n and leading spaces only lay out the SQL text. The clauses are
                // joined with AND, so a row must satisfy all four comparisons.
                locsql = "SELECT * FROM PATIENT where \r\n" +
"                        last_name  " + Share.NullSearch(loc_aa1c.Trim()) + "\r\n" +
"                        AND gender  " + Share.NullSearch(loc_aa2.Trim()) + " AND dob " + Share.NullSearch(loc_aa3.Trim()) + "\r\n" +
"                        AND medicare_num " + Share.NullSearch(mcare_num.Trim()) + " ";
                DataSet myds1 = new DataSet();
                myds1 = MDSTransactions.OpenRecordset(locsql, locconnection, ref locerrormessage);
                if (myds1 == null)
                {
                    Share.ShowMessageBox("Cannot read patient data:" + locerrormessage, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return loc_id;
                }
                if (myds1.Tables["BASE"].Rows.Count > 0)
                {
                    DataRow mydr1 = myds1.Tables["BASE"].Rows[0];
                    loc_id = mydr1["fu_patient_id"].ToString() ?? "";
                }
                else
                {
                    loc_id = "";
                }
                myds1.Dispose();
            }
            catch (Exception ex)
            {
                loc_id = "ERROR" + ex.Message;
            }
            return loc_id;
        }
        /// <summary>
        /// Returns fu_mr_id of the STAY row that links the given facility id and patient id, in the
        /// same ERROR / "" / value form as the other id lookups. davefac_id is matched against
        /// fu_facility_id and res_id against fu_patient_id.
        /// </summary>
        public static string GetStayID(string locconnection, string davefac_id, string res_id)
        {
            string loc_id = "ERROR";
            try
            {
                string locerrormessage = "";
                string locsql;
                locsql = "SELECT * FROM STAY where  \r\n" +
"                         fu_facility_id " + Share.NullSearch(davefac_id) + " and fu_patient_id " + Share.NullSearch(res_id);
                DataSet myds1 = new DataSet();
                myds1 = MDSTransactions.OpenRecordset(locsql, locconnection, ref locerrormessage);
                if (myds1 == null)
                {
                    Share.ShowMessageBox("Cannot read stay data:" + locerrormessage, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return loc_id;
                }
                if (myds1.Tables["BASE"].Rows.Count > 0)
                {
                    DataRow mydr1 = myds1.Tables["BASE"].Rows[0];
                    loc_id = mydr1["fu_mr_id"].ToString() ?? "";
                }
                else
                {
                    loc_id = "";
                }
                myds1.Dispose();
            }
            catch (Exception ex)
            {
                loc_id = "ERROR" + ex.Message;
            }
            return loc_id;
        }
        /// <summary>
        /// Finds the fu_asmt_id of a stored assessment that matches a fixed-width record string,
        /// and returns through refdate the formatted reference date it used. The record type is the
        /// three characters at offset 10 of locdatastring. Unless that type is NT or ST, the date
        /// comes from offset 485; for NT and ST it comes from offset 467, with offset 456 as a
        /// fallback. Two queries then run: a match on patient, both reason codes, reference date
        /// and record type, then an exact match on the whole asmt_string. A hit from the second
        /// replaces the first.
        /// </summary>
        public static string GetAssessmentIDMDS30(string locconnection, string locdatastring, string locAA8a, string locaa8b, string locResID, ref string refdate)
        {
            string loc_id = "";
            try
            {
                string locerrormessage = "";
                string locsql;
                string locwhere = "";
                string locrefdate = "";
                string locrefdater = "";
                // Substring throws when locdatastring is shorter than 13 characters. Every later
                // slice likewise needs the string to reach its offset plus 8, and those exceptions
                // end in the catch as ERROR plus the message.
                string loctype = locdatastring.Substring(10, 3).Trim();
                // Pads a one-character primary reason to two characters, so "1" is searched as
                // "01".
                if (locAA8a.Length == 1)
                {
                    locAA8a = "0" + locAA8a;
                }
                // NT and ST records take their date from different positions than every other
                // record type, so this branch decides which slice holds the reference date.
                if (loctype != "NT" && loctype != "ST")
                {
                    locrefdate = locdatastring.Substring(485, 8).Trim();
                    // A date slice that trims to fewer than 8 characters, such as an all-blank
                    // field, returns "" at once and leaves refdate untouched.
                    if (locrefdate.Length != 8)
                    {
                        return loc_id;
                    }
                    // Share.DateFormat rewrites the 8-character slice before it is compared with
                    // asmt_reference_date and handed back in refdate.
                    locrefdate = Share.DateFormat(locrefdate);
                    locwhere = " fu_patient_id = '" + SqlEscape(locResID) + "' AND asmt_primary_reason " + Share.NullSearch(locAA8a.Trim()) + " AND asmt_secondary_reason " + Share.NullSearch(locaa8b.Trim()) + " AND asmt_reference_date = " + Share.NullCheck(locrefdate.Trim());
                    // mid() counts from 1, so mid(asmt_string,11,3) reads the same three
                    // characters that Substring(10, 3) took from the input. A type that trims to
                    // three characters is compared over three characters. A shorter one, such as
                    // "AB " trimmed to "AB", is compared over two, so the stored trailing blank
                    // does not get in the way.
                    if (loctype.Length == 3)
                    {
                        locwhere = locwhere + "AND mid(asmt_string,11,3) = " + Share.NullCheck(loctype.Trim()) + " ";
                    }
                    else
                    {
                        locwhere = locwhere + "AND mid(asmt_string,11,2) = " + Share.NullCheck(loctype.Trim()) + " ";
                    }
                    // refdate is set before the query runs, so the caller receives the date even
                    // when the lookup then fails or finds nothing.
                    refdate = locrefdate;
                }
                else
                {
                    // The first slice is tried first. If it does not trim to 8 characters, the
                    // second slice is used instead, and only when both fall short does the method
                    // return "".
                    locrefdater = locdatastring.Substring(467, 8).Trim();
                    if (locrefdater.Length != 8)
                    {
                        locrefdater = locdatastring.Substring(456, 8).Trim();
                        if (locrefdater.Length != 8)
                        {
                            return loc_id;
                        }
                    }
                    locrefdater = Share.DateFormat(locrefdater);
                    locwhere = " fu_patient_id = '" + SqlEscape(locResID) + "' AND asmt_primary_reason " + Share.NullSearch(locAA8a.Trim()) + " AND asmt_secondary_reason " + Share.NullSearch(locaa8b.Trim()) + " AND asmt_reference_date = " + Share.NullCheck(locrefdater.Trim());
                    if (loctype.Length == 3)
                    {
                        locwhere = locwhere + "AND mid(asmt_string,11,3) = " + Share.NullCheck(loctype.Trim()) + " ";
                    }
                    else
                    {
                        locwhere = locwhere + "AND mid(asmt_string,11,2) = " + Share.NullCheck(loctype.Trim()) + " ";
                    }
                    refdate = locrefdater;
                }
                // Sorting by the year, month and day substrings of asmt_reference_date in
                // descending order puts the latest reference date first, so Rows[0] is the newest
                // match. A column value laid out as MM?DD?YYYY gives the sort key YYYYMMDD.
                locsql = "SELECT * FROM assessment WHERE " + locwhere + " order by mid(asmt_reference_date,7,4) + mid(asmt_reference_date,1,2) + mid(asmt_reference_date,4,2) desc ";
                DataSet myds1 = new DataSet();
                myds1 = MDSTransactions.OpenRecordset(locsql, locconnection, ref locerrormessage);
                if (myds1 == null)
                {
                    Share.ShowMessageBox("Cannot read assessment data:" + locerrormessage, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return "ERROR";
                }
                else
                {
                    DataRow mydr1;
                    if (myds1.Tables["BASE"].Rows.Count > 0)
                    {
                        mydr1 = myds1.Tables["BASE"].Rows[0];
                        loc_id = mydr1["fu_asmt_id"].ToString() ?? "";
                    }
                    else
                    {
                        // When the field comparison finds nothing, the result is reset to ""
                        // before the exact-string query gets its chance.
                        loc_id = "";
                    }
                    myds1.Dispose();
                    // The second query matches the entire record string. If it finds a row, that
                    // id overrides the field-based result; if it finds none, the first result is
                    // kept.
                    locsql = "SELECT * FROM assessment WHERE  asmt_string " + Share.NullSearch(locdatastring) + " order by mid(asmt_reference_date,7,4) + mid(asmt_reference_date,1,2) + mid(asmt_reference_date,4,2) desc ";
                    myds1 = new DataSet();
                    myds1 = MDSTransactions.OpenRecordset(locsql, locconnection, ref locerrormessage);
                    if (myds1 == null)
                    {
                        Share.ShowMessageBox("Cannot read assessment data:" + locerrormessage, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                        return "ERROR";
                    }
                    if (myds1.Tables["BASE"].Rows.Count > 0)
                    {
                        mydr1 = myds1.Tables["BASE"].Rows[0];
                        loc_id = mydr1["fu_asmt_id"].ToString() ?? "";
                    }

                    myds1.Dispose();
                }
            }
            catch (Exception ex)
            {
                loc_id = "ERROR" + ex.Message;
            }
            return loc_id;
        }
        /// <summary>
        /// Performs the same two-step lookup as GetAssessmentIDMDS30, but chooses the slice holding
        /// the reference date from the two-digit primary reason code instead of the record type.
        /// Codes 00-05 and 10 read offset 360, codes 06-08 read offset 894, and code 09 reads
        /// offset 369. Any other code matches no case, so locwhere stays empty and refdate is not
        /// assigned. Return values follow the MDS30 variant: "" for a short date slice or no match,
        /// ERROR for a failed read, ERROR plus the message for an exception.
        /// </summary>
        public static string GetAssessmentIDMDS(string locconnection, string locdatastring, string locAA8a, string locaa8b, string locResID, ref string refdate)
        {
            string loc_id = "";
            try
            {
                string locerrormessage = "";
                string locsql;
                string locwhere = "";
                string locrefdate = "";
                string locrefday = "";
                string locrefdaypps = "";
                if (locAA8a.Length == 1)
                {
                    locAA8a = "0" + locAA8a;
                }
                // The switch compares the padded value, so a one-digit code such as "6" reaches
                // the 06 case only because of the padding above.
                switch (locAA8a)
                {
                    case "00":
                    case "01":
                    case "02":
                    case "03":
                    case "04":
                    case "05":
                    case "10":
                        // Each case rejects a slice that does not trim to exactly 8 characters by
                        // returning "" before any query runs.
                        locrefdate = locdatastring.Substring(360, 8).Trim();
                        if (locrefdate.Length != 8)
                        {
                            return loc_id;
                        }
                        locrefdate = Share.DateFormat(locrefdate);
                        // The three cases build the same where clause and differ only in which
                        // slice supplies the reference date.
                        locwhere = " fu_patient_id = '" + SqlEscape(locResID) + "' AND asmt_primary_reason " + Share.NullSearch(locAA8a.Trim()) + " AND asmt_secondary_reason " + Share.NullSearch(locaa8b.Trim()) + " AND asmt_reference_date = " + Share.NullCheck(locrefdate.Trim());
                        refdate = locrefdate;
                        break;
                    case "06":
                    case "07":
                    case "08":
                        locrefday = locdatastring.Substring(894, 8).Trim();
                        if (locrefday.Length != 8)
                        {
                            return loc_id;
                        }
                        locrefday = Share.DateFormat(locrefday);
                        locwhere = " fu_patient_id = '" + SqlEscape(locResID) + "' AND asmt_primary_reason " + Share.NullSearch(locAA8a.Trim()) + " AND asmt_secondary_reason " + Share.NullSearch(locaa8b.Trim()) + " AND asmt_reference_date = " + Share.NullCheck(locrefday.Trim());
                        refdate = locrefday;
                        break;
                    case "09":
                        locrefdaypps = locdatastring.Substring(369, 8).Trim();
                        if (locrefdaypps.Length != 8)
                        {
                            return loc_id;
                        }
                        locrefdaypps = Share.DateFormat(locrefdaypps);
                        locwhere = " fu_patient_id = '" + SqlEscape(locResID) + "' AND asmt_primary_reason " + Share.NullSearch(locAA8a.Trim()) + " AND asmt_secondary_reason " + Share.NullSearch(locaa8b.Trim()) + " AND asmt_reference_date = " + Share.NullCheck(locrefdaypps.Trim());
                        refdate = locrefdaypps;
                        break;


                }

                locsql = "SELECT * FROM assessment WHERE " + locwhere + " order by mid(asmt_reference_date,7,4) + mid(asmt_reference_date,1,2) + mid(asmt_reference_date,4,2) desc ";
                DataSet myds1 = new DataSet();
                myds1 = MDSTransactions.OpenRecordset(locsql, locconnection, ref locerrormessage);
                if (myds1 == null)
                {
                    Share.ShowMessageBox("Cannot read assessment data:" + locerrormessage, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return "ERROR";
                }
                // Unlike the MDS30 variant there is no else branch here; when the first query
                // finds nothing, loc_id is still "" from its declaration.
                if (myds1.Tables["BASE"].Rows.Count > 0)
                {
                    DataRow mydr1 = myds1.Tables["BASE"].Rows[0];
                    loc_id = mydr1["fu_asmt_id"].ToString() ?? "";
                }
                myds1.Dispose();
                // An exact match on the full record string, when present, replaces the id found by
                // the field comparison.
                locsql = "SELECT * FROM assessment WHERE  asmt_string " + Share.NullSearch(locdatastring) + " order by mid(asmt_reference_date,7,4) + mid(asmt_reference_date,1,2) + mid(asmt_reference_date,4,2) desc ";
                myds1 = new DataSet();
                myds1 = MDSTransactions.OpenRecordset(locsql, locconnection, ref locerrormessage);
                if (myds1 == null)
                {
                    Share.ShowMessageBox("Cannot read assessment data:" + locerrormessage, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return "ERROR";
                }
                if (myds1.Tables["BASE"].Rows.Count > 0)
                {
                    DataRow mydr1 = myds1.Tables["BASE"].Rows[0];
                    loc_id = mydr1["fu_asmt_id"].ToString() ?? "";
                }
                myds1.Dispose();
            }
            catch (Exception ex)
            {
                loc_id = "ERROR" + ex.Message;
            }
            return loc_id;
        }
        /// <summary>
        /// Works like GetAssessmentIDMDS apart from the reason codes it accepts. Codes 00 and 11
        /// read the date at offset 360, codes 06 and 07 at offset 894, and code 09 at offset 369.
        /// Codes such as 01-05, 08 and 10, which the MDS variant handles, fall outside this switch
        /// and leave locwhere empty and refdate unassigned.
        /// </summary>
        public static string GetAssessmentIDSWB(string locconnection, string locdatastring, string locAA8a, string locaa8b, string locResID, ref string refdate)
        {
            string loc_id = "";
            try
            {
                string locerrormessage = "";
                string locsql;
                string locwhere = "";
                string locrefdate = "";
                string locrefday = "";
                string locrefdaypps = "";
                if (locAA8a.Length == 1)
                {
                    locAA8a = "0" + locAA8a;
                }
                // Padding happens first, so "9" is matched by the 09 case and "6" by the 06 case.
                switch (locAA8a)
                {
                    case "00":
                    case "11":
                        locrefdate = locdatastring.Substring(360, 8).Trim();
                        if (locrefdate.Length != 8)
                        {
                            return loc_id;
                        }
                        locrefdate = Share.DateFormat(locrefdate);
                        locwhere = " fu_patient_id = '" + SqlEscape(locResID) + "' AND asmt_primary_reason " + Share.NullSearch(locAA8a.Trim()) + " AND asmt_secondary_reason " + Share.NullSearch(locaa8b.Trim()) + " AND asmt_reference_date = " + Share.NullCheck(locrefdate.Trim());
                        refdate = locrefdate;
                        break;
                    case "06":
                    case "07":
                        locrefday = locdatastring.Substring(894, 8).Trim();
                        if (locrefday.Length != 8)
                        {
                            return loc_id;
                        }
                        locrefday = Share.DateFormat(locrefday);
                        locwhere = " fu_patient_id = '" + SqlEscape(locResID) + "' AND asmt_primary_reason " + Share.NullSearch(locAA8a.Trim()) + " AND asmt_secondary_reason " + Share.NullSearch(locaa8b.Trim()) + " AND asmt_reference_date = " + Share.NullCheck(locrefday.Trim());
                        refdate = locrefday;
                        break;
                    case "09":
                        locrefdaypps = locdatastring.Substring(369, 8).Trim();
                        if (locrefdaypps.Length != 8)
                        {
                            return loc_id;
                        }
                        locrefdaypps = Share.DateFormat(locrefdaypps);
                        locwhere = " fu_patient_id = '" + SqlEscape(locResID) + "' AND asmt_primary_reason " + Share.NullSearch(locAA8a.Trim()) + " AND asmt_secondary_reason " + Share.NullSearch(locaa8b.Trim()) + " AND asmt_reference_date = " + Share.NullCheck(locrefdaypps.Trim());
                        refdate = locrefdaypps;
                        break;


                }

                locsql = "SELECT * FROM assessment WHERE " + locwhere + " order by mid(asmt_reference_date,7,4) + mid(asmt_reference_date,1,2) + mid(asmt_reference_date,4,2) desc ";
                DataSet myds1 = new DataSet();
                myds1 = MDSTransactions.OpenRecordset(locsql, locconnection, ref locerrormessage);
                if (myds1 == null)
                {
                    Share.ShowMessageBox("Cannot read assessment data:" + locerrormessage, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return "ERROR";
                }
                if (myds1.Tables["BASE"].Rows.Count > 0)
                {
                    DataRow mydr1 = myds1.Tables["BASE"].Rows[0];
                    loc_id = mydr1["fu_asmt_id"].ToString() ?? "";
                }
                myds1.Dispose();
                // The second query runs regardless: a row whose asmt_string equals the whole input
                // wins over the field-based match.
                locsql = "SELECT * FROM assessment WHERE  asmt_string " + Share.NullSearch(locdatastring) + " order by mid(asmt_reference_date,7,4) + mid(asmt_reference_date,1,2) + mid(asmt_reference_date,4,2) desc ";
                myds1 = new DataSet();
                myds1 = MDSTransactions.OpenRecordset(locsql, locconnection, ref locerrormessage);
                if (myds1 == null)
                {
                    Share.ShowMessageBox("Cannot read assessment data:" + locerrormessage, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return "ERROR";
                }
                if (myds1.Tables["BASE"].Rows.Count > 0)
                {
                    DataRow mydr1 = myds1.Tables["BASE"].Rows[0];
                    loc_id = mydr1["fu_asmt_id"].ToString() ?? "";
                }
                myds1.Dispose();
            }
            catch (Exception ex)
            {
                loc_id = "ERROR" + ex.Message;
            }
            return loc_id;
        }
        /// <summary>
        /// Generates the next id in the F-prefixed series for one of four tables, chosen by
        /// record_type: F for facility, P for patient, A for assessment and S for stay. It takes
        /// the highest existing id that starts with F but not FL, adds one to its nine-digit number
        /// and formats it again, so F000000041 yields F000000042. When the table holds no such id,
        /// F000000000 is returned. Any failure returns ERROR, with the exception message appended
        /// when an exception is thrown.
        /// </summary>
        public static string GetNextFIID(string locconnection, string record_type)
        {
            string loc_id = "ERROR";
            try
            {
                string locerrormessage = "";
                string locsql = "";
                if (record_type == "F")
                {
                    // max() on a text column compares character by character. It returns the
                    // numerically highest id only because the ids it generates all have the same
                    // width with zero-padded digits.
                    locsql = "select max(fu_facility_id) as theid from facility where fu_facility_id LIKE 'F%' and fu_facility_id NOT LIKE 'FL%'";
                }
                else if (record_type == "P")
                {
                    locsql = "select max(fu_patient_id) as theid from patient where fu_patient_id LIKE 'F%' and fu_patient_id NOT LIKE 'FL%'";
                }
                else if (record_type == "A")
                {
                    locsql = "select max(fu_asmt_id) as theid from assessment where fu_asmt_id LIKE 'F%' AND fu_asmt_id NOT LIKE 'FL%'";
                }
                else if (record_type == "S")
                {
                    locsql = "select max(fu_mr_id) as theid from stay where fu_mr_id LIKE 'F%' and fu_mr_id NOT LIKE 'FL%'";
                }
                DataSet myds1 = new DataSet();
                myds1 = MDSTransactions.OpenRecordset(locsql, locconnection, ref locerrormessage);
                if (myds1 == null)
                {
                    Share.ShowMessageBox("Cannot read data:" + locerrormessage, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return loc_id;
                }
                else
                {
                    if (myds1.Tables["BASE"].Rows.Count > 0)
                    {
                        string therec = "";
                        long thenumber = 0;
                        DataRow mydr1 = myds1.Tables["BASE"].Rows[0];
                        therec = mydr1["theid"].ToString() ?? "";
                        // max() over no matching rows still returns one row holding NULL, and NULL
                        // reads back as "". An empty series is therefore handled here rather than
                        // by the zero-row branch.
                        if (therec == "")
                        {
                            loc_id = "F000000000";
                        }
                        else
                        {
                            // Characters 1 to 9 after the leading F are parsed as the number. An
                            // id shorter than 10 characters, or with non-digits in that span,
                            // throws and ends as ERROR plus the message. The format pads to at
                            // least nine digits but never truncates, so F999999999 produces
                            // F1000000000, one character longer.
                            thenumber = Convert.ToInt64(therec.Trim().Substring(1, 9)) + 1;
                            loc_id = "F" + thenumber.ToString("000000000");
                        }
                    }
                    else
                    {
                        loc_id = "F000000000";
                    }
                    myds1.Dispose();
                }
            }
            catch (Exception ex)
            {
                loc_id = "ERROR" + ex.Message;
            }
            return loc_id;
        }
        /// <summary>
        /// Runs the caller's complete SQL statement and returns true when it yields at least one
        /// row. A failed read shows a message, and the method then returns false. Every exception
        /// is also turned into false, so false covers both a missing record and an error.
        /// </summary>
        public static bool RecordExists(string locconnection, string insql)
        {
            try
            {
                string locerrormessage = "";
                bool retval = false;
                DataSet myds1 = MDSTransactions.OpenRecordset(insql, locconnection, ref locerrormessage);
                if (myds1 == null)
                {
                    Share.ShowMessageBox("Cannot read data from database:" + locerrormessage, "Record Exists Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                else
                {
                    if (myds1.Tables["BASE"].Rows.Count > 0)
                    {
                        retval = true;
                    }
                }
                myds1.Dispose();

                return retval;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Loads the USERS row whose userid matches inUserItem.UserId and copies its password, last
        /// name, first name and rights into the same object. Returns true only when a row is found;
        /// with no row the object is left unchanged and false is returned. Read failures and
        /// exceptions show a message box and also lead to false.
        /// </summary>
        public static bool GetUserData(string locconnection, ref Users inUserItem)
        {
            //Get user info
            try
            {
                string locsql = "SELECT * FROM USERS where userid " + Share.NullSearch(inUserItem.UserId);
                string locerrormessage = "";
                bool retval = false;

                DataSet myds1 = MDSTransactions.OpenRecordset(locsql, locconnection, ref locerrormessage);
                if (myds1 == null)
                {
                    Share.ShowMessageBox("Cannot read user data:" + locerrormessage, "GetUserData Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                else
                {
                    if (myds1.Tables["BASE"].Rows.Count > 0)
                    {
                        DataRow mydr1 = myds1.Tables["BASE"].Rows[0];
                        // Only the first row is copied. DBNull columns arrive as empty strings
                        // through ToString.
                        inUserItem.Password = mydr1["password"].ToString();
                        inUserItem.LASTNAME = mydr1["lastname"].ToString();
                        inUserItem.FIRSTNAME = mydr1["firstname"].ToString();
                        inUserItem.Rights = mydr1["rights"].ToString();
                        retval = true;
                    }
                    else
                    {
                        retval = false;
                    }
                }
                myds1.Dispose();
                return retval;
            }
            catch (Exception ex)
            {
                Share.ShowMessageBox("Cannot read user data:" + ex.Message, "GetUserData Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }
        /// <summary>
        /// Checks whether a diagnosis code exists in ICD9DIAG. The input is trimmed and every dot
        /// is removed before the comparison, so "A12.3" is searched as "A123"; a dotted input can
        /// match only codes stored without dots. A read failure or exception shows a message and
        /// yields false, the same value an unknown code gives.
        /// </summary>
        public static bool GetValidICD9Code(string locconnection, string locICD9code)
        {
            bool retval = false;
            try
            {
                string locerrormessage = "";
                string locsql;

                locsql = "SELECT * FROM ICD9DIAG where code " + Share.NullSearch(locICD9code.Trim().Replace(".", ""));
                DataSet myds1 = new DataSet();
                myds1 = MDSTransactions.OpenRecordset(locsql, locconnection, ref locerrormessage);
                if (myds1 == null)
                {
                    Share.ShowMessageBox("Cannot read icd9 data:" + locerrormessage, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return retval;
                }
                if (myds1.Tables["BASE"].Rows.Count > 0)
                {
                    retval = true;
                }
                myds1.Dispose();
            }
            catch (Exception ex)
            {
                Share.ShowMessageBox("Cannot read icd9 data:" + ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return retval;
        }
        /// <summary>
        /// Performs the same check against ICD10DIAG: the code is trimmed and its dots removed.
        /// Returns true when at least one row matches, and false on a miss or after an error
        /// message.
        /// </summary>
        public static bool GetValidICD10Code(string locconnection, string locICD10code)
        {
            bool retval = false;
            try
            {
                string locerrormessage = "";
                string locsql;

                locsql = "SELECT * FROM ICD10DIAG where code " + Share.NullSearch(locICD10code.Trim().Replace(".", ""));
                DataSet myds1 = new DataSet();
                myds1 = MDSTransactions.OpenRecordset(locsql, locconnection, ref locerrormessage);
                if (myds1 == null)
                {
                    Share.ShowMessageBox("Cannot read icd10 data:" + locerrormessage, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return retval;
                }
                if (myds1.Tables["BASE"].Rows.Count > 0)
                {
                    retval = true;
                }
                myds1.Dispose();
            }
            catch (Exception ex)
            {
                Share.ShowMessageBox("Cannot read icd10 data:" + ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return retval;
        }
        /// <summary>
        /// Tests whether STAY_ASMT_XREF links the given assessment to the given stay. When a link
        /// exists, the result is the row's fu_asmt_id, which echoes the assessment id that was
        /// passed in. "" means there is no link, and ERROR-prefixed text means the read failed.
        /// Both ids are trimmed first, so a null id throws into the catch.
        /// </summary>
        public static string GetXRefID(string locconnection, string asmtid, string stayid)
        {
            string loc_id = "ERROR";
            try
            {
                string locerrormessage = "";
                string locsql;
                locsql = "SELECT * FROM STAY_ASMT_XREF where fu_asmt_id  " + Share.NullSearch(asmtid.Trim()) + " and fu_mr_id " + Share.NullSearch(stayid.Trim());
                DataSet myds1 = new DataSet();
                myds1 = MDSTransactions.OpenRecordset(locsql, locconnection, ref locerrormessage);
                if (myds1 == null)
                {
                    Share.ShowMessageBox("Cannot read STAY_ASMT_XREF data:" + locerrormessage, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return loc_id;
                }
                if (myds1.Tables["BASE"].Rows.Count > 0)
                {
                    DataRow mydr1 = myds1.Tables["BASE"].Rows[0];
                    loc_id = mydr1["fu_asmt_id"].ToString() ?? "";
                }
                else
                {
                    loc_id = "";
                }
                myds1.Dispose();
            }
            catch (Exception ex)
            {
                loc_id = "ERROR" + ex.Message;
            }
            return loc_id;
        }
        /// <summary>
        /// Fetches help for one dictionary item and fills myHelpItem, or, when gethelpid is set,
        /// returns the item's HTML help id. Assessments whose Pubtype appears in either MDS30 check
        /// list take a separate path that ignores gethelpid: it reads the item from DictTable by
        /// itm_id, sets a fixed help text and uses itm_shrt_label as the title. Results are OK when
        /// myHelpItem was filled, the help id itself in id mode, and "" when nothing matched. A
        /// failed read gives ERROR, and an exception gives ERROR plus the message.
        /// </summary>
        public static string GetHelpData(Review myRevAssess, bool gethelpid, string itmID, ref ClsHelpItem myHelpItem)
        {
            string errorMsg = string.Empty;
            string retval = "ERROR";
            string loc_sql;
            DataSet myds1 = new DataSet();
            try
            {
                string locerrormessage = "";

                // Pubtype is wrapped in semicolons before the Contains test, so only a whole entry
                // matches; MDS30_1 cannot match inside ;MDS30_11;. The check lists must therefore
                // start and end with a semicolon for their first and last entries to be found.
                if (MDSLoadData.AssessmentMDS30_Check.Contains(";" + myRevAssess.Pubtype + ";") || MDSLoadData.AssessmentSWB30_Check.Contains(";" + myRevAssess.Pubtype + ";"))
                {
                    // The table queried is whatever myRevAssess.DictTable names. Every query in
                    // this method goes to myRevAssess.DictConn rather than to a connection passed
                    // as a parameter.
                    loc_sql = "SELECT * FROM " + myRevAssess.DictTable + " WHERE itm_id='" + SqlEscape(itmID) + "' ";
                    myds1 = MDSTransactions.OpenRecordset(loc_sql, myRevAssess.DictConn, ref locerrormessage);
                    if (myds1 == null)
                    {
                        Share.ShowMessageBox("Cannot read Help data:" + locerrormessage, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                        return retval;
                    }
                    if (myds1.Tables["BASE"].Rows.Count > 0)
                    {
                        DataRow myDR = myds1.Tables["BASE"].Rows[0];
                        myHelpItem.HelpText = "See CMS for MDS3.0 specifications to get detail help on individual items.";
                        myHelpItem.HelpFieldTitle = myDR["itm_shrt_label"].ToString() ?? "";
                        retval = "OK";
                    }
                    else
                    {
                        retval = "";
                    }
                    myds1.Dispose();

                    return retval;
                }

                if (gethelpid)
                {
                    // In id mode the HTMLHELP table is searched by field name, and only HTMLHelpID
                    // is read from the result.
                    loc_sql = "SELECT * from HTMLHELP WHERE HTMLHELP.fieldname = '" + SqlEscape(itmID) + "'";
                }
                else
                {
                    // Otherwise the dictionary table is joined to MASTER on FIELDNAME. When
                    // several rows match, ORDER BY export_order decides which one comes first and
                    // is used.
                    loc_sql = "SELECT * FROM " + myRevAssess.DictTable + " INNER JOIN MASTER ON " + myRevAssess.DictTable + ".FIELDNAME = MASTER.FIELDNAME WHERE master.fieldname='" + SqlEscape(itmID) + "' ORDER BY export_order;";
                }

                myds1 = MDSTransactions.OpenRecordset(loc_sql, myRevAssess.DictConn, ref locerrormessage);
                if (myds1 == null)
                {
                    Share.ShowMessageBox("Cannot read help data:" + locerrormessage, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return retval;
                }
                // gethelpid is tested again after the read because the two queries return
                // different columns: HTMLHelpID in one, help and fieldtitle in the other.
                if (gethelpid)
                {
                    if (myds1.Tables["BASE"].Rows.Count > 0)
                    {
                        DataRow theowner = myds1.Tables["BASE"].Rows[0];
                        retval = theowner["HTMLHelpID"].ToString() ?? "";
                    }
                    else
                    {
                        retval = string.Empty;
                    }
                }
                else
                {
                    if (myds1.Tables["BASE"].Rows.Count > 0)
                    {
                        DataRow theowner = myds1.Tables["BASE"].Rows[0];
                        myHelpItem.HelpText = theowner["help"].ToString() + string.Empty;
                        myHelpItem.HelpFieldTitle = theowner["fieldtitle"].ToString() + string.Empty;
                        retval = "OK";
                    }
                    else
                    {
                        retval = string.Empty;
                    }
                }
                myds1.Dispose();
                return retval;
            }
            catch (Exception ex)
            {
                retval = "ERROR" + ex.Message;
                return retval;
            }
        }
        /// <summary>
        /// Loads one CMI30 set by its setcode into acmi and returns the set's code and name through
        /// sCMISetcode and sCMISetName. The caller must allocate acmi: its length decides how many
        /// values are read, and slot i comes from column i + 4 of the first matching row. Returns
        /// true when the set is found. An unknown set shows a message and returns false; a failed
        /// read or an exception returns false with no message.
        /// </summary>
        public static bool GetCMIData30(string locMedicareCMISet, string dictconn, ref double[] acmi, ref string sCMISetcode, ref string sCMISetName)
        {
            string locerrormessage = "ERROR";
            string loc_sql;
            string errorMsg = string.Empty;
            double cmivalue = 0;
            DataSet myds1 = new DataSet();
            try
            {
                loc_sql = "select * from CMI30 WHERE setcode = '" + SqlEscape(locMedicareCMISet) + "'";
                myds1 = MDSTransactions.OpenRecordset(loc_sql, dictconn, ref errorMsg);
                if (myds1 == null)
                {
                    return false;
                }
                if (myds1.Tables["BASE"].Rows.Count > 0)
                {
                    DataRow thecase = myds1.Tables["BASE"].Rows[0];
                    // acmi[0] is cleared before the loop, so it reads 0 when column 4 doesn't
                    // parse. The other slots keep whatever the caller left in them when their
                    // column doesn't parse. An empty acmi throws here, and the catch returns
                    // false.
                    acmi[0] = 0;
                    for (int i = 0; i <= acmi.Length - 1; i++)
                    {
                        // Column positions are fixed: with a 10-slot array the loop reads columns
                        // 4 to 13, and a row with fewer columns throws into the catch.
                        // double.TryParse here uses the current culture's number format.
                        if (double.TryParse(thecase.ItemArray[i + 4].ToString(), out cmivalue))
                        {
                            acmi[i] = cmivalue;
                        }

                        // The set code and name are reassigned on every pass with the same values
                        // from the row.
                        sCMISetcode = thecase["setcode"].ToString() ?? "";
                        sCMISetName = thecase["setname"].ToString() ?? "";
                    }
                    locerrormessage = "OK";
                }
                else
                {
                    Share.ShowMessageBox("Invalid Medicare CMI Set specified", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }
                myds1.Dispose();
                return true;
            }
            catch (Exception ex)
            {
                locerrormessage = "ERROR" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Works like GetCMIData30 but reads the CMI table. Slot i of the caller-sized acmi comes
        /// from column i + 4, and acmi[0] is zeroed first. An unknown setcode shows a message and
        /// returns false, while a failed read or exception returns false silently.
        /// </summary>
        public static bool GetCMIData(string locMedicareCMISet, string dictconn, ref double[] acmi, ref string sCMISetcode, ref string sCMISetName)
        {
            string locerrormessage = "ERROR";
            string loc_sql;
            string errorMsg = string.Empty;
            double cmivalue = 0;
            DataSet myds1 = new DataSet();
            try
            {
                loc_sql = "select * from CMI WHERE setcode = '" + SqlEscape(locMedicareCMISet) + "'";
                myds1 = MDSTransactions.OpenRecordset(loc_sql, dictconn, ref errorMsg);
                if (myds1 == null)
                {
                    return false;
                }
                if (myds1.Tables["BASE"].Rows.Count > 0)
                {
                    DataRow thecase = myds1.Tables["BASE"].Rows[0];
                    acmi[0] = 0;
                    // For acmi of length 3, slots 0, 1 and 2 take columns 4, 5 and 6. An
                    // unparsable cell in column 5 leaves acmi[1] at its earlier value.
                    for (int i = 0; i <= acmi.Length - 1; i++)
                    {
                        if (double.TryParse(thecase.ItemArray[i + 4].ToString(), out cmivalue))
                        {
                            acmi[i] = cmivalue;
                        }

                        sCMISetcode = thecase["setcode"].ToString() ?? "";
                        sCMISetName = thecase["setname"].ToString() ?? "";
                    }
                    locerrormessage = "OK";
                }
                else
                {
                    Share.ShowMessageBox("Invalid Medicare CMI Set specified", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }
                myds1.Dispose();
                return true;
            }
            catch (Exception ex)
            {
                locerrormessage = "ERROR" + ex.Message;
                return false;
            }
        }
        /// <summary>
        /// Returns fu_asmt_id of the first EXPORT row that satisfies the caller's where clause, ""
        /// when none does, or ERROR text on failure. locwhere is appended after WHERE exactly as
        /// given, so the caller must supply a complete condition with any quoting already applied.
        /// </summary>
        public static string GetExportID(string locconnection, string locwhere)
        {
            string loc_id = "ERROR";
            try
            {
                string locerrormessage = "";
                string locsql;
                locsql = "SELECT * FROM EXPORT where " + locwhere;
                DataSet myds1 = new DataSet();
                myds1 = MDSTransactions.OpenRecordset(locsql, locconnection, ref locerrormessage);
                if (myds1 == null)
                {
                    Share.ShowMessageBox("Cannot read EXPORT data:" + locerrormessage, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return loc_id;
                }
                if (myds1.Tables["BASE"].Rows.Count > 0)
                {
                    DataRow mydr1 = myds1.Tables["BASE"].Rows[0];
                    loc_id = mydr1["fu_asmt_id"].ToString() ?? "";
                }
                else
                {
                    loc_id = "";
                }
                myds1.Dispose();
            }
            catch (Exception ex)
            {
                loc_id = "ERROR" + ex.Message;
            }
            return loc_id;
        }
        /// <summary>
        /// Builds the exchange text for a list of assessment ids and counts the ASSESSMENT blocks
        /// written in assessment_count. Output is nested by facility: each facility that owns a
        /// listed assessment is followed by its patients that have listed assessments. Each patient
        /// is followed by all its STAY rows at that facility and then its listed ASSESSMENT rows.
        /// Each assessment is followed by its STAY_ASMT_XREF and EXPORT rows. Returns the text, or
        /// ERROR if a read fails, an exception occurs or no facility row is found.
        /// </summary>
        public static string WriteExchangeTable(string locconnection, ArrayList asssessmentIDs, ref int assessment_count, string userid)
        {
            // The counter is reset first. On an ERROR return it still holds the number of
            // assessments written before the failure, which the returned text does not contain.
            assessment_count = 0;
            string locreturn = "ERROR";
            DataSet myds1 = new DataSet();
            DataSet myds2 = new DataSet();
            DataSet myds3 = new DataSet();
            DataSet myds4 = new DataSet();
            DataRow mydr1;
            string locsql;
            string locerrormessage = "";
            string locasmtids = "";
            string locexportdata = "";
            try
            {
                string loc_fid, loc_rid, loc_aid;
                for (int x = 0; x <= asssessmentIDs.Count - 1; x++)
                {
                    // Builds a quoted, comma-separated list for the IN clauses: ids A1 and B2
                    // become 'A1','B2', with a trailing comma that is cut below. The same list is
                    // reused in the facility, patient and assessment queries.
                    locasmtids = locasmtids + "'" + SqlEscape(asssessmentIDs[x]) + "',";
                }
                // With an empty id list, locasmtids is "" and Substring(0, -1) throws. The catch
                // then reports that no exchange file was created, and ERROR is returned.
                locasmtids = locasmtids.Substring(0, locasmtids.Length - 1);

                //Get facility row
                locsql = "SELECT * FROM FACILITY where fu_facility_id  IN (select fu_facility_id from assessment where fu_asmt_id in(" + locasmtids + ")) order by fu_facility_id";
                // Facilities arrive ordered by fu_facility_id, and that order fixes the order of
                // the whole output.
                myds1 = MDSTransactions.OpenRecordset(locsql, locconnection, ref locerrormessage);
                if (myds1 == null)
                {
                    Share.ShowMessageBox("Cannot read facility data: " + locerrormessage, "Write Exchange Table", MessageBoxButton.OK, MessageBoxImage.Error);
                    return locreturn;
                }
                else
                {
                    if (myds1.Tables["BASE"].Rows.Count > 0)
                    {
                        // The header is added only when at least one facility was found. Otherwise
                        // locexportdata stays "", and the no-data branch below runs.
                        ExchangeData.WriteExportHeader(ref locexportdata, userid);
                        for (int x = 0; x <= myds1.Tables["BASE"].Rows.Count - 1; x++)
                        {
                            mydr1 = myds1.Tables["BASE"].Rows[x];
                            loc_fid = mydr1["fu_facility_id"].ToString();
                            // Each block has this layout: a tab-indented <TABLE Name=...> line,
                            // one line per column with the value between tags named after the
                            // column, and a closing </TABLE> line, each ended with
                            // Environment.NewLine. Values are written with ToString, so DBNull
                            // columns produce empty tags.
                            locexportdata = locexportdata + "\t<TABLE Name=FACILITY>" + Environment.NewLine;
                            for (int y = 0; y <= myds1.Tables["BASE"].Columns.Count - 1; y++)
                            {
                                // Tables["Base"] resolves to the BASE table through the
                                // collection's case-insensitive fallback. The column name is then
                                // looked up again on the row, which yields the column at index y.
                                locexportdata = locexportdata + "\t\t<" + myds1.Tables["Base"].Columns[y].ColumnName + ">" + mydr1[myds1.Tables["Base"].Columns[y].ColumnName].ToString() + "</" + myds1.Tables["Base"].Columns[y].ColumnName + ">" + Environment.NewLine;
                            }
                            locexportdata = locexportdata + "\t</TABLE>" + Environment.NewLine;


                            //Get PATIENT rows
                            locsql = "SELECT * FROM PATIENT where fu_patient_id IN (select fu_patient_id from assessment where fu_facility_id='" + SqlEscape(loc_fid) + "' and fu_asmt_id in(" + locasmtids + ")) order by fu_patient_id";

                            // Patients are limited to those with a listed assessment at this
                            // facility. A patient without one is skipped even if they have stays
                            // there.
                            myds2 = MDSTransactions.OpenRecordset(locsql, locconnection, ref locerrormessage);
                            if (myds2 == null)
                            {
                                Share.ShowMessageBox("Cannot read patient data: " + locerrormessage, "Write Exchange Table", MessageBoxButton.OK, MessageBoxImage.Error);
                                return locreturn;
                            }
                            if (myds2.Tables["BASE"].Rows.Count > 0)
                            {
                                for (int z = 0; z <= myds2.Tables["BASE"].Rows.Count - 1; z++)
                                {
                                    mydr1 = myds2.Tables["BASE"].Rows[z];
                                    loc_rid = mydr1["fu_patient_id"].ToString();
                                    locexportdata = locexportdata + "\t<TABLE Name=PATIENT>" + Environment.NewLine;
                                    for (int y = 0; y <= myds2.Tables["BASE"].Columns.Count - 1; y++)
                                    {
                                        locexportdata = locexportdata + "\t\t<" + myds2.Tables["Base"].Columns[y].ColumnName + ">" + mydr1[myds2.Tables["Base"].Columns[y].ColumnName].ToString() + "</" + myds2.Tables["Base"].Columns[y].ColumnName + ">" + Environment.NewLine;
                                    }
                                    locexportdata = locexportdata + "\t</TABLE>" + Environment.NewLine;

                                    //Get STAY rows

                                    locsql = "SELECT * FROM STAY where fu_patient_id ='" + SqlEscape(loc_rid) + "' and fu_facility_id='" + SqlEscape(loc_fid) + "' order by fu_mr_id";

                                    // Stays are not filtered by the id list: every stay of this
                                    // patient at this facility is written, before the patient's
                                    // assessments.
                                    myds3 = MDSTransactions.OpenRecordset(locsql, locconnection, ref locerrormessage);
                                    if (myds3 == null)
                                    {
                                        Share.ShowMessageBox("Cannot read stay data: " + locerrormessage, "Write Exchange Table", MessageBoxButton.OK, MessageBoxImage.Error);
                                        return locreturn;
                                    }
                                    if (myds3.Tables["BASE"].Rows.Count > 0)
                                    {
                                        for (int aa = 0; aa <= myds3.Tables["BASE"].Rows.Count - 1; aa++)
                                        {
                                            mydr1 = myds3.Tables["BASE"].Rows[aa];
                                            locexportdata = locexportdata + "\t<TABLE Name=STAY>" + Environment.NewLine;
                                            for (int y = 0; y <= myds3.Tables["BASE"].Columns.Count - 1; y++)
                                            {
                                                locexportdata = locexportdata + "\t\t<" + myds3.Tables["Base"].Columns[y].ColumnName + ">" + mydr1[myds3.Tables["Base"].Columns[y].ColumnName].ToString() + "</" + myds3.Tables["Base"].Columns[y].ColumnName + ">" + Environment.NewLine;
                                            }
                                            locexportdata = locexportdata + "\t</TABLE>" + Environment.NewLine;
                                        }
                                    }
                                    // Setting a DataSet variable to null only drops the reference;
                                    // myds3 is then reused for the assessment query.
                                    myds3 = null;
                                    //Get ASSESSMENT rows

                                    locsql = "SELECT * FROM ASSESSMENT where fu_patient_id ='" + SqlEscape(loc_rid) + "' and fu_facility_id='" + SqlEscape(loc_fid) + "' and fu_asmt_id in(" + locasmtids + ") order by fu_facility_id,asmt_reference_date, asmt_primary_reason,asmt_secondary_reason";

                                    // Assessments are filtered by patient, facility and the id
                                    // list, then ordered by reference date and the two reason
                                    // codes. Each one written increments assessment_count.
                                    myds3 = MDSTransactions.OpenRecordset(locsql, locconnection, ref locerrormessage);
                                    if (myds3 == null)
                                    {
                                        Share.ShowMessageBox("Cannot read assessment data: " + locerrormessage, "Write Exchange Table", MessageBoxButton.OK, MessageBoxImage.Error);
                                        return locreturn;
                                    }
                                    if (myds3.Tables["BASE"].Rows.Count > 0)
                                    {
                                        for (int aa = 0; aa <= myds3.Tables["BASE"].Rows.Count - 1; aa++)
                                        {
                                            mydr1 = myds3.Tables["BASE"].Rows[aa];
                                            loc_aid = mydr1["fu_asmt_id"].ToString();
                                            assessment_count = assessment_count + 1;
                                            locexportdata = locexportdata + "\t<TABLE Name=ASSESSMENT>" + Environment.NewLine;
                                            for (int y = 0; y <= myds3.Tables["BASE"].Columns.Count - 1; y++)
                                            {
                                                locexportdata = locexportdata + "\t\t<" + myds3.Tables["Base"].Columns[y].ColumnName + ">" + mydr1[myds3.Tables["Base"].Columns[y].ColumnName].ToString() + "</" + myds3.Tables["Base"].Columns[y].ColumnName + ">" + Environment.NewLine;
                                            }
                                            locexportdata = locexportdata + "\t</TABLE>" + Environment.NewLine;

                                            //Get STAY_ASMT_XREF row

                                            locsql = "SELECT * FROM STAY_ASMT_XREF where fu_asmt_id = '" + SqlEscape(loc_aid) + "'";

                                            // Every cross-reference row for the assessment is
                                            // written, whichever stay it points at.
                                            myds4 = MDSTransactions.OpenRecordset(locsql, locconnection, ref locerrormessage);
                                            if (myds4 == null)
                                            {
                                                Share.ShowMessageBox("Cannot read STAY_ASMT_XREF data: " + locerrormessage, "Write Exchange Table", MessageBoxButton.OK, MessageBoxImage.Error);
                                                return locreturn;
                                            }
                                            if (myds4.Tables["BASE"].Rows.Count > 0)
                                            {
                                                for (int ab = 0; ab <= myds4.Tables["BASE"].Rows.Count - 1; ab++)
                                                {
                                                    mydr1 = myds4.Tables["BASE"].Rows[ab];

                                                    locexportdata = locexportdata + "\t<TABLE Name=STAY_ASMT_XREF>" + Environment.NewLine;
                                                    for (int y = 0; y <= myds4.Tables["BASE"].Columns.Count - 1; y++)
                                                    {
                                                        locexportdata = locexportdata + "\t\t<" + myds4.Tables["Base"].Columns[y].ColumnName + ">" + mydr1[myds4.Tables["Base"].Columns[y].ColumnName].ToString() + "</" + myds4.Tables["Base"].Columns[y].ColumnName + ">" + Environment.NewLine;
                                                    }
                                                    locexportdata = locexportdata + "\t</TABLE>" + Environment.NewLine;
                                                }
                                            }
                                            myds4 = null;
                                            //Get EXPORT row

                                            locsql = "SELECT * FROM EXPORT where fu_asmt_id='" + SqlEscape(loc_aid) + "'";

                                            // The EXPORT rows for the assessment follow its
                                            // cross-reference rows, so each assessment's data
                                            // stays contiguous in the output.
                                            myds4 = MDSTransactions.OpenRecordset(locsql, locconnection, ref locerrormessage);
                                            if (myds4 == null)
                                            {
                                                Share.ShowMessageBox("Cannot read EXPORT data: " + locerrormessage, "Write Exchange Table", MessageBoxButton.OK, MessageBoxImage.Error);
                                                return locreturn;
                                            }
                                            if (myds4.Tables["BASE"].Rows.Count > 0)
                                            {
                                                for (int ac = 0; ac <= myds4.Tables["BASE"].Rows.Count - 1; ac++)
                                                {
                                                    mydr1 = myds4.Tables["BASE"].Rows[ac];
                                                    locexportdata = locexportdata + "\t<TABLE Name=EXPORT>" + Environment.NewLine;
                                                    for (int y = 0; y <= myds4.Tables["BASE"].Columns.Count - 1; y++)
                                                    {
                                                        locexportdata = locexportdata + "\t\t<" + myds4.Tables["Base"].Columns[y].ColumnName + ">" + mydr1[myds4.Tables["Base"].Columns[y].ColumnName].ToString() + "</" + myds4.Tables["Base"].Columns[y].ColumnName + ">" + Environment.NewLine;
                                                    }
                                                    locexportdata = locexportdata + "\t</TABLE>" + Environment.NewLine;
                                                }
                                            }
                                            myds4 = null;
                                        }
                                    }
                                    myds3 = null;
                                }
                            }
                            myds2 = null;
                        }
                        // The trailer closes the text once, after all facilities have been
                        // written.
                        ExchangeData.WriteExportTrailer(ref locexportdata);
                    }
                }
                // An empty text means no facility matched, so a message is shown and the result
                // stays ERROR.
                if (locexportdata == "")
                {
                    Share.ShowMessageBox("Exchange file not created. No data to exchange.", "Exchange Data", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                else
                {
                    locreturn = locexportdata;
                }
                return locreturn;
            }
            catch (Exception ex)
            {
                // Any exception, including the empty-list case, discards the partial text and
                // returns ERROR.
                Share.ShowMessageBox("Exchange file not created." + ex.Message, "Exchange file", MessageBoxButton.OK, MessageBoxImage.Error);
                return locreturn;
            }
        }
        /// <summary>
        /// Loads the ASSESSMENT row for selectedAssessment.Assessment_id from its QCConnection and
        /// copies its fields onto the same object. Returns true when the row exists. Otherwise the
        /// object is untouched and false is returned, with a message box only on a failed read or
        /// an exception.
        /// </summary>
        public static bool GetAssessmentData(ref ReviewHelper selectedAssessment)
        {
            DataSet myds1 = new DataSet();
            DataRow mydr1;
            string locsql;
            string locerrormessage = "";
            bool retval = false;
            try
            {
                locsql = "SELECT * FROM ASSESSMENT where fu_asmt_id = '" + SqlEscape(selectedAssessment.Assessment_id) + "'";
                myds1 = MDSTransactions.OpenRecordset(locsql, selectedAssessment.QCConnection, ref locerrormessage);
                if (myds1 == null)
                {
                    Share.ShowMessageBox("Cannot read assessment data: " + locerrormessage, "GetAssessmentData Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return retval;
                }
                if (myds1.Tables["BASE"].Rows.Count > 0)
                {
                    mydr1 = myds1.Tables["BASE"].Rows[0];
                    // Qid joins the patient and assessment ids with a hyphen: patient F000000012
                    // and assessment F000000034 give F000000012-F000000034.
                    selectedAssessment.Qid = mydr1["fu_patient_id"].ToString() + "-" + mydr1["fu_asmt_id"].ToString();
                    selectedAssessment.Screens = mydr1["screens"].ToString();
                    selectedAssessment.Screenset = mydr1["screensetname"].ToString();
                    selectedAssessment.Aa8a = mydr1["asmt_primary_reason"].ToString();
                    selectedAssessment.Aa8b = mydr1["asmt_secondary_reason"].ToString();
                    selectedAssessment.Mdstandu = mydr1["mdstandu"].ToString();
                    selectedAssessment.Mdsfacop = mydr1["mdsfacop"].ToString();
                    selectedAssessment.Assessment_string = mydr1["asmt_string"].ToString();
                    // Rural_urban_flag is filled from the medicare_set_code column.
                    selectedAssessment.Rural_urban_flag = mydr1["medicare_set_code"].ToString();
                    retval = true;
                }
                mydr1 = null;
                myds1 = null;
                return retval;
            }
            catch (Exception ex)
            {
                Share.ShowMessageBox("Could not get assessment data: " + ex.Message, "GetAssessmentData Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return retval;
            }
        }
        /// <summary>
        /// Builds the header element lines for one assessment from the joined assessment, patient
        /// and facility rows on DictDataConn. Twelve elements are written, each on its own line
        /// with two leading tabs and a "\n" ending; the three Focus elements are always empty. The
        /// result is "" when no row matches, when the read fails and when an exception occurs, so
        /// an empty string covers all three cases.
        /// </summary>
        public static string GetReviewHeaderXML(ref Review selectedAssessment)
        {
            DataSet myds1 = new DataSet();
            DataRow mydr1;
            string locsql;
            string locerrormessage = "";
            string retval = "";
            string tabchar = "\t\t";
            string pretext = "";
            try
            {

                // The inner join needs both a matching PATIENT row and a matching FACILITY row. An
                // assessment missing either produces no row and so an empty header. Unprefixed
                // columns such as asmt_id must exist in only one of the three tables for the query
                // to run.
                locsql = "select fu_asmt_id,A.asmt_primary_reason, A.userid, A.fu_facility_id, A.fu_patient_id, workloadid, P.last_name, F.name, F.state_id,asmt_reference_date, a.hqpr, resident_id,resident_instance,facility_id,facility_instance,asmt_id,asmt_instance,medicare_set_code From assessment A, patient P, facility F where A.fu_patient_id=P.fu_patient_id and A.fu_facility_id=F.fu_facility_id AND fu_asmt_id='" + SqlEscape(selectedAssessment.Pubassessment_id) + "' ORDER BY A.userid, f.state_id, F.name, P.last_name, asmt_reference_date";
                myds1 = MDSTransactions.OpenRecordset(locsql, selectedAssessment.DictDataConn, ref locerrormessage);
                if (myds1 == null)
                {
                    Share.ShowMessageBox("Cannot read assessment data: " + locerrormessage, "GetAssessmentData Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return retval;
                }
                if (myds1.Tables["BASE"].Rows.Count > 0)
                {
                    mydr1 = myds1.Tables["BASE"].Rows[0];
                    pretext = pretext + tabchar + "<State_Id>" + mydr1["state_id"].ToString() + "</State_Id>\n";
                    pretext = pretext + tabchar + "<Asmt_Id>" + mydr1["asmt_id"].ToString() + "</Asmt_Id>\n";
                    pretext = pretext + tabchar + "<Asmt_Instance>" + mydr1["asmt_instance"].ToString() + "</Asmt_Instance>\n";
                    pretext = pretext + tabchar + "<Facility_Id>" + mydr1["facility_id"].ToString() + "</Facility_Id>\n";
                    // DataRow column lookup ignores case, so Facility_Instance and
                    // Resident_Instance find the lower-case columns named in the select list.
                    pretext = pretext + tabchar + "<Facility_Instance>" + mydr1["Facility_Instance"].ToString() + "</Facility_Instance>\n";
                    pretext = pretext + tabchar + "<Resident_Id>" + mydr1["resident_id"].ToString() + "</Resident_Id>\n";
                    pretext = pretext + tabchar + "<Resident_Instance>" + mydr1["Resident_Instance"].ToString() + "</Resident_Instance>\n";
                    pretext = pretext + tabchar + "<Medicare_Set_Code>" + mydr1["medicare_set_code"].ToString() + "</Medicare_Set_Code>\n";
                    // Workload_User_Id is filled from the assessment's userid column, selected as
                    // A.userid.
                    pretext = pretext + tabchar + "<Workload_User_Id>" + mydr1["userid"].ToString() + "</Workload_User_Id>\n";
                    pretext = pretext + tabchar + "<Focus_Set></Focus_Set>\n";
                    pretext = pretext + tabchar + "<Focus_Review_Set_Name></Focus_Review_Set_Name>\n";
                    pretext = pretext + tabchar + "<Focus_Review_Set_Version></Focus_Review_Set_Version>\n";
                }
                mydr1 = null;
                myds1 = null;
                retval = pretext;
                return retval;
            }
            catch (Exception ex)
            {
                Share.ShowMessageBox("Could not get assessment data: " + ex.Message, "GetAssessmentData Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return retval;
            }
        }
        /// <summary>
        /// Loads the saved review for an assessment from its EXPORT row, or sets defaults for a new
        /// one. Pubadd_record tells the caller which case applied. It is false when a row exists
        /// and its xml, adjudication and filter fields were copied, and true when defaults were
        /// set. Returns true in both cases and false only after a failed read or an exception.
        /// </summary>
        public static bool GetReviewData(Globals myGlobals, ref Review selectedAssessment)
        {
            DataSet myds1 = new DataSet();
            DataRow mydr1;
            string locsql;
            string locerrormessage = "";
            bool retval = false;
            try
            {
                locsql = "SELECT * FROM EXPORT where fu_asmt_id='" + SqlEscape(selectedAssessment.Pubassessment_id) + "'";
                myds1 = MDSTransactions.OpenRecordset(locsql, selectedAssessment.DictDataConn, ref locerrormessage);
                if (myds1 == null)
                {
                    Share.ShowMessageBox("Cannot read review data: " + locerrormessage, "GetReviewData Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return retval;
                }
                if (myds1.Tables["BASE"].Rows.Count > 0)
                {
                    selectedAssessment.Pubadd_record = false;
                    mydr1 = myds1.Tables["BASE"].Rows[0];
                    selectedAssessment.Xmldata = mydr1["xml"].ToString() ?? "";
                    selectedAssessment.Adjudication_time = mydr1["ADJUDICATION_TIME"].ToString() ?? "";
                    selectedAssessment.Adjudication_userid = mydr1["ADJUDICATION_USERID"].ToString() ?? "";
                    selectedAssessment.FilterId = mydr1["filterid"].ToString() ?? "";
                    // The two flags are cast directly, so these columns must hold non-null
                    // booleans. A DBNull value throws InvalidCastException, and the method returns
                    // false after showing a message.
                    selectedAssessment.Complete_on_filter = (bool)mydr1["COMPLETE_ON_FILTER"];
                    selectedAssessment.Filter_on_all_variables = (bool)mydr1["FILTER_ON_ALL_VARIABLES"];

                }
                else
                {
                    selectedAssessment.Pubadd_record = true;
                    selectedAssessment.Xmldata = "";
                    // New reviews start with a zero adjudication time and the current user from
                    // myGlobals.PubUserid. FilterId keeps whatever value the caller already set.
                    selectedAssessment.Adjudication_time = "00:00:00";
                    selectedAssessment.Adjudication_userid = myGlobals.PubUserid;
                    selectedAssessment.FilterId = selectedAssessment.FilterId;
                    selectedAssessment.Complete_on_filter = false;
                    selectedAssessment.Filter_on_all_variables = false;
                }
                mydr1 = null;
                myds1 = null;
                retval = true;
                return retval;
            }
            catch (Exception ex)
            {
                Share.ShowMessageBox("Could not get assessment data: " + ex.Message, "GetAssessmentData Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return retval;
            }
        }
        /// <summary>
        /// Picks a screen set name from myreviewassesment.Pubtype, reads its rule_logic through
        /// DictConn and stores it in ScreenSetLogic. The eight MDS30_ and SWB30_ types numbered 9
        /// to 12 use MDS30_00. Other types found in either MDS30 check list, or equal to MDS30 or
        /// SWB30, use MDS300, and every remaining type uses MDSSS000. Returns true when the screen
        /// set exists. Returns false when it is missing, when the read fails (no message) or when
        /// an exception occurs (with a message).
        /// </summary>
        public static bool GetScreenSetLogic(ref Globals myglobals, ref Review myreviewassesment)
        {
            DataSet myds1 = new DataSet();
            DataRow mydr1;
            string locsql;
            string locerrormessage = "";
            string locScreenSetLogic = "";
            bool retval = false;
            // Here the check lists are read from an MDSData instance created locally, while
            // GetHelpData reads lists of the same names from MDSLoadData.
            MDSData mymdsdata = new MDSData();
            try
            {
                // The explicit list is tested first, so these types get MDS30_00 even if they also
                // appear in the check lists.
                if (myreviewassesment.Pubtype == "MDS30_9" || myreviewassesment.Pubtype == "SWB30_9" || myreviewassesment.Pubtype == "MDS30_10" || myreviewassesment.Pubtype == "SWB30_10" || myreviewassesment.Pubtype == "MDS30_11" || myreviewassesment.Pubtype == "SWB30_11" || myreviewassesment.Pubtype == "MDS30_12" || myreviewassesment.Pubtype == "SWB30_12")
                {
                    locsql = "select * from screensets where screensetname='MDS30_00'";
                }
                else if (mymdsdata.AssessmentMDS30_Check.Contains(";" + myreviewassesment.Pubtype + ";") || mymdsdata.AssessmentSWB30_Check.Contains(";" + myreviewassesment.Pubtype + ";") || "SWB30" == myreviewassesment.Pubtype || "MDS30" == myreviewassesment.Pubtype)
                {
                    locsql = "select * from screensets where screensetname='MDS300'";
                }
                else
                {
                    locsql = "select * from screensets where screensetname='MDSSS000'";
                }
                myds1 = MDSTransactions.OpenRecordset(locsql, myreviewassesment.DictConn, ref locerrormessage);
                if (myds1 == null)
                {
                    return false;
                }
                if (myds1.Tables["BASE"].Rows.Count > 0)
                {
                    // Each row overwrites locScreenSetLogic, so when several rows share the name,
                    // the last one returned wins.
                    for (int x = 0; x <= myds1.Tables["BASE"].Rows.Count - 1; x++)
                    {
                        mydr1 = myds1.Tables["BASE"].Rows[x];
                        locScreenSetLogic = mydr1["rule_logic"].ToString() ?? "";
                    }
                    myreviewassesment.ScreenSetLogic = locScreenSetLogic;
                    retval = true;
                }
                else
                {
                    retval = false;
                }
                mydr1 = null;
                myds1 = null;
                return retval;
            }
            catch (Exception ex)
            {
                Share.ShowMessageBox("Could not get screenset logic: " + ex.Message, "GetScreenSetLogic Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return retval;
            }
        }
        /// <summary>
        /// Looks up a filter's description, field names and forms, first among user-changeable
        /// filters on locDataconn and then, if nothing is found there, in the FILTERS table on
        /// locDictConn. A hit in the first lookup sets iscustom to true. The method never sets
        /// iscustom to false, so after a dictionary hit it keeps the caller's value. Returns true
        /// when either lookup finds a row.
        /// </summary>
        public static bool GetFilterDataReview(string filterid, string filtername, ref string description, ref string field_names, ref string filter_forms, string locDataconn, string locDictConn, ref bool iscustom)
        {
            DataSet myds1 = new DataSet();
            DataRow mydr1;
            string locsql;
            string locerrormessage = "";
            bool retval = false;
            try
            {
                // The first lookup uses filterid when it is non-empty and the name otherwise.
                // SqlNumber turns a non-numeric id into NULL, and newid=NULL matches no rows in
                // SQL, so a bad id finds nothing. In an SQL dialect where & joins strings,
                // SYSTEM_EXCLUDE & '' equals '' for both a null and an empty SYSTEM_EXCLUDE.
                if (filterid != null && filterid != string.Empty)
                    locsql = "SELECT * FROM FILTERS where SYSTEM_EXCLUDE & ''='' and do_not_let_user_change=0 and newid=" + SqlNumber(filterid);
                else
                    locsql = "SELECT * FROM FILTERS where SYSTEM_EXCLUDE & ''='' and do_not_let_user_change=0 and name " + Share.NullSearch(filtername);
                myds1 = MDSTransactions.OpenRecordset(locsql, locDataconn, ref locerrormessage);
                if (myds1 == null)
                {
                    Share.ShowMessageBox("Cannot read filter data: " + locerrormessage, "GetFilterDataReview Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return retval;
                }
                if (myds1.Tables["BASE"].Rows.Count > 0)
                {
                    mydr1 = myds1.Tables["BASE"].Rows[0];
                    description = mydr1["description"].ToString() ?? "";
                    field_names = mydr1["filter_fieldnames"].ToString() ?? "";
                    filter_forms = mydr1["filter_forms"].ToString() ?? "";
                    iscustom = true;
                    retval = true;
                }
                myds1.Dispose();
                if (!retval)
                {
                    // The fallback reverses the priority: a non-empty filtername is searched
                    // first, and filterid is used only when the name is empty.
                    if (filtername != string.Empty)
                        locsql = "SELECT * FROM FILTERS where name " + Share.NullSearch(filtername);
                    else
                        locsql = "SELECT * FROM FILTERS where newid=" + SqlNumber(filterid);
                    // This second read goes to locDictConn and drops the SYSTEM_EXCLUDE and
                    // do_not_let_user_change conditions.
                    myds1 = MDSTransactions.OpenRecordset(locsql, locDictConn, ref locerrormessage);
                    if (myds1 == null)
                    {
                        Share.ShowMessageBox("Cannot read filter data: " + locerrormessage, "GetFilterDataReview Error", MessageBoxButton.OK, MessageBoxImage.Error);
                        return retval;
                    }
                    if (myds1.Tables["BASE"].Rows.Count > 0)
                    {
                        mydr1 = myds1.Tables["BASE"].Rows[0];
                        description = mydr1["description"].ToString() ?? "";
                        field_names = mydr1["filter_fieldnames"].ToString() ?? "";
                        filter_forms = mydr1["filter_forms"].ToString() ?? "";
                        retval = true;
                    }

                    myds1.Dispose();
                }
                return retval;
            }
            catch (Exception ex)
            {
                Share.ShowMessageBox("An error occurred in GetFilterDataReview: " + ex.Message, "GetUserData Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }
        /// <summary>
        /// Reads description, filter_fieldnames and filter_forms for one FILTERS row on locconn. A
        /// non-empty filtername is used first; only a null or empty name falls back to filterid,
        /// passed through SqlNumber. Returns true when a row is found; otherwise the ref strings
        /// keep their values.
        /// </summary>
        public static bool GetFilterData(string filterid, string filtername, ref string description, ref string filter_fieldnames, ref string filter_forms, string locconn)
        {
            DataSet myds1 = new DataSet();
            DataRow mydr1;
            string locsql;
            string locerrormessage = "";
            bool retval = false;
            try
            {
                if (!(string.IsNullOrEmpty(filtername)))
                    locsql = "SELECT * FROM FILTERS where name " + Share.NullSearch(filtername);
                else
                    locsql = "SELECT * FROM FILTERS where newid=" + SqlNumber(filterid);
                myds1 = MDSTransactions.OpenRecordset(locsql, locconn, ref locerrormessage);
                if (myds1 == null)
                {
                    Share.ShowMessageBox("Cannot read filter data: " + locerrormessage, "GetFilterData Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return retval;
                }
                if (myds1.Tables["BASE"].Rows.Count > 0)
                {
                    mydr1 = myds1.Tables["BASE"].Rows[0];
                    description = mydr1["description"].ToString() ?? "";
                    filter_fieldnames = mydr1["filter_fieldnames"].ToString() ?? "";
                    filter_forms = mydr1["filter_forms"].ToString() ?? "";
                    retval = true;
                }
                myds1.Dispose();
                return retval;
            }
            catch (Exception ex)
            {
                Share.ShowMessageBox("An error occurred in GetFilterDataReview: " + ex.Message, "GetUserData Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return retval;
            }
        }
        /// <summary>
        /// Returns the length of the longest label line built from the dictionary items. Each row
        /// contributes its 1-based position, its location, a space and its form_desc; row 3 with
        /// location A1 and form_desc Test gives "3A1 Test", 8 characters. thetype decides the
        /// columns: MDS uses export_order, MDS30 maps itm_id, itm_mstr_key and itm_shrt_label onto
        /// the same aliases, and any other type uses export_order_new. Returns 0 when the read
        /// fails or no rows match, and -1 after an exception.
        /// </summary>
        public static int GetItemLengths(string thetype, string filter_fieldnames, string locconn, string dictionaryname, string theopt)
        {
            DataSet myds1 = new DataSet();
            DataRow mydr1;
            string locsql;
            string locerrormessage = "";
            string whereclause = "";
            string ffnames = string.Empty;
            string longest = "";
            int maxsize = 0;
            try
            {
                if (thetype == "MDS")
                {
                    if (!(string.IsNullOrEmpty(filter_fieldnames)))
                    {
                        // filter_fieldnames must be at least nine characters long. The first eight
                        // are skipped, semicolons become commas and the final character is
                        // dropped, so ABCDEFGH12;15;20; becomes 12,15,20. A shorter value throws,
                        // and the method returns -1.
                        ffnames = string.Empty + filter_fieldnames.Substring(8);
                        ffnames = ffnames.Replace(';', ',');
                        ffnames = ffnames.Substring(0, ffnames.Length - 1);
                        // theopt goes between the column and in, so passing not produces NOT IN
                        // and an empty string produces a plain IN.
                        whereclause = " WHERE export_order " + theopt + " in (" + ffnames + ") ";
                    }
                    locsql = "select location,export_order,form_desc from " + dictionaryname + whereclause + " order by export_order ";
                }
                else if (thetype == "MDS30")
                {
                    if (!(string.IsNullOrEmpty(filter_fieldnames)))
                    {
                        ffnames = string.Empty + filter_fieldnames.Substring(8);
                        ffnames = ffnames.Replace(';', ',');
                        ffnames = ffnames.Substring(0, ffnames.Length - 1);
                        whereclause = " WHERE itm_mstr_key " + theopt + " in (" + ffnames + ") ";
                    }
                    // MDS30 items are ordered by itm_srt_id, so the position counted below follows
                    // that order rather than itm_mstr_key.
                    locsql = "select itm_id as location,itm_mstr_key as export_order,itm_shrt_label as form_desc from " + dictionaryname + whereclause + " order by itm_srt_id ";
                }
                else
                {
                    if (!(string.IsNullOrEmpty(filter_fieldnames)))
                    {
                        ffnames = string.Empty + filter_fieldnames.Substring(8);
                        ffnames = ffnames.Replace(';', ',');
                        ffnames = ffnames.Substring(0, ffnames.Length - 1);
                        whereclause = " WHERE export_order_new " + theopt + " in (" + ffnames + ") ";
                    }
                    // Aliasing export_order_new as export_order lets every type yield the same
                    // three column names, which the loop below reads.
                    locsql = "select location,export_order_new as export_order,form_desc from " + dictionaryname + whereclause + " order by export_order_new ";
                }
                myds1 = MDSTransactions.OpenRecordset(locsql, locconn, ref locerrormessage);
                if (myds1 == null)
                {
                    Share.ShowMessageBox("Cannot read dictionary item data:  " + locerrormessage, "GetItemLength Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return 0;
                }
                if (myds1.Tables["BASE"].Rows.Count > 0)
                {
                    for (int i = 0; i <= myds1.Tables["BASE"].Rows.Count - 1; i++)
                    {
                        mydr1 = myds1.Tables["BASE"].Rows[i];
                        // The position counter is part of the measured text, so it adds one
                        // character more from row 10 on and another from row 100 on.
                        longest = (i + 1).ToString() + mydr1["location"].ToString() + " " + mydr1["form_desc"].ToString();
                        if (maxsize < longest.Length)
                        {
                            maxsize = longest.Length;
                        }
                    }
                }
                myds1.Dispose();
                return maxsize;
            }
            catch (Exception ex)
            {
                Share.ShowMessageBox("An error occurred in GetFilterDataReview: " + ex.Message, "GetUserData Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return -1;
            }
        }
        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal: it's becomes
        /// it''s. A null value becomes "". Any object is converted with ToString, which lets
        /// ArrayList items be passed in directly.
        /// </summary>
        private static string SqlEscape(object value)
        {
            return (value?.ToString() ?? "").Replace("'", "''");
        }
        /// <summary>
        /// Returns the invariant-culture digits of a whole number, or the word NULL when the text
        /// is not one. NumberStyles.Integer accepts surrounding spaces and a leading sign, so " 42
        /// " gives 42 and "-7" gives -7. "12a", an empty string, null and values outside the long
        /// range all give NULL.
        /// </summary>
        private static string SqlNumber(string value)
        {
            if (long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out long number))
            {
                return number.ToString(CultureInfo.InvariantCulture);
            }
            return "NULL";
        }
    }
}
