/*
 * Holds one resident row for a list: row number, last and first name, birth date and Medicare
 * number.
 */
namespace MDSQCT.DataModel
{
    public class ResidentListItem
    {
        public int ListRowNumber { get; set; }
        public string Last_name { get; set; }
        public string First_name { get; set; }
        public string Dob { get; set; }
        public string Medicare_num { get; set; }

    }
}
