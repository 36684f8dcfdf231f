namespace MDSQCT.DataModel
{
   /// <summary>
   /// Holds the resident table columns. The numbered list gives their order.
   /// </summary>
   class Resident
    {
        //*01*/	fu_patient_id	TEXT
        //*02*/	last_name	TEXT
        //*03*/	first_name	int
        //*04*/	ssn	TEXT
        //*05*/	dob	TEXT
        //*06*/	medicare_num	TEXT
        //*07*/	mediciad_num	TEXT
        //*08*/	created_by_userid	TEXT
        //*09*/	userid	TEXT
        //*10*/	isinuse	TEXT
        //*11*/	resident_id	TEXT
        //*12*/	state_id	TEXT
        //*13*/	resident_instance	TEXT
        //*14*/	hqpr	TEXT
        //*15*/	hqpr_status	TEXT

        public string Fu_patient_id { get; set; }
        public string Last_name { get; set; }
        public string First_name { get; set; }
        public string Ssn { get; set; }
        public string Dob { get; set; }
        public string Medicare_num { get; set; }
        public string Mediciad_num { get; set; }
        public string Created_by_userid { get; set; }
        /// <summary>
        /// Maps the userid column.
        /// </summary>
        public string User_id { get; set; }
        public string Isinuse { get; set; }
        public string Resident_id { get; set; }
        public string State_id { get; set; }
        public string Resident_instance { get; set; }
        public string Hqpr { get; set; }
        public string Hqpr_status { get; set; }


    }
}
