/*
 * Runs SQL through OLE DB, opening a fresh connection from the caller's connection string on every
 * call. The connection is closed on both the success and the error path. OpenRecordset returns a
 * query's rows in a new DataSet, and TransactionExecute runs a statement that returns no rows.
 * Both report errors through a ref string instead of throwing, except for exceptions raised before
 * their try blocks.
 */
using System;
using System.Data;
using System.Data.OleDb;

namespace MDSQCT.Modules
{
    public static class MDSTransactions
    {
        public static DataSet OpenRecordset(string locsql, string connection, ref string pubrecseterror)
        {
            var oLDs = new DataSet();
            var oLconn = new OleDbConnection();
            var oLDa = new OleDbDataAdapter();
            var oLcmd = new OleDbCommand();
            // Cleared first and then appended to, so after a failed call it holds only this call's
            // exception message; after success it is empty.
            pubrecseterror = "";

            oLconn.ConnectionString = connection;
            try
            {
                oLconn.Open();

                oLcmd.CommandText = locsql;
                oLcmd.Connection = oLconn;

                oLDa.SelectCommand = oLcmd;
                // Rows go into a table named BASE inside the returned DataSet. On failure the
                // method returns null, so callers must test for null before reading Tables.
                oLDa.Fill(oLDs, "BASE");

                oLconn.Close();
                oLcmd.Dispose();
                oLDa.Dispose();
                return oLDs;
            }
            catch (Exception ex)
            {
                pubrecseterror += ex.Message;
                oLconn.Close();
                return null;
            }
        }

        /// <summary>
        /// Runs a statement that returns no rows, such as an update or insert. Returns true on
        /// success and false, with the error text in locerrormessage, if opening the connection or
        /// executing the statement throws.
        /// </summary>
        public static bool TransactionExecute(string theconnect, string theSQL, ref string locerrormessage)
        {
            var oLconn = new OleDbConnection(theconnect);
            var oLcmd = new OleDbCommand();

            try
            {
                oLcmd.Connection = oLconn;
                oLcmd.CommandText = theSQL;
                oLcmd.Connection.Open();
                oLcmd.ExecuteNonQuery();
                oLconn.Close();
                oLcmd.Dispose();
                return true;
            }
            catch (Exception ex)
            {
                // On success the ref string is left as passed in, so callers should test the
                // return value rather than the message.
                locerrormessage = ex.Message;
                oLconn.Close();
                return false;
            }
        }
    }
}
