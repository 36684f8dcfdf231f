/*
 * Holds the values for one exchange-file run: the data string and XML set, the table name, a
 * warnings flag, facility, patient, MR and assessment IDs, patient list and first-import text,
 * status and export date, and add and update counters for totals and reviews that start at zero.
 */
namespace MDSQCT.DataModel
{
    public class ExchangeFileItem
    {
        public string Locdatastring { get; set; }

        public string Xmlset { get; set; }

        public string Tablename { get; set; }

        public bool Ignorewarnings { get; set; }

        public int Totalcntadd { get; set; }

        public int Totalcntupdate { get; set; }

        public string Fu_faciility_id { get; set; }

        public string Fu_patient_id { get; set; }

        public string Fu_mr_id { get; set; }

        public string Fu_assessment_id { get; set; }

        public string Assessment_descrption { get; set; }

        public string Patient_list { get; set; }

        public string First_import_hic { get; set; }

        public string First_import_lastname { get; set; }

        public int Reviewcntadd { get; set; }

        public int Reviewcntupdate { get; set; }

        public string Statustext { get; set; }

        public string Exportdate { get; set; }

        public static void ResetExportItems()
        {
        }

    }

}
