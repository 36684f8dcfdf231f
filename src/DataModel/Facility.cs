namespace MDSQCT.DataModel
{
   /// <summary>
   /// Holds a subset of the facility table columns. The numbered list gives the full column order
   /// of that table.
   /// </summary>
   class Facility
    {
        ///*01*/	Fu_facility_id	TEXT
        ///*02*/	name	TEXT
        ///*03*/	adddress_1	TEXT
        ///*04*/	project_id	TEXT
        ///*05*/	city	TEXT
        ///*06*/	state_id	TEXT
        ///*07*/	zip	TEXT
        ///*08*/	created_by_userid	TEXT
        ///*09*/	facility_id	TEXT
        ///*10*/	userid	TEXT
        ///*11*/	isinuse	TEXT
        ///*12*/	ruralurban	TEXT
        ///*13*/	isreviewed	TEXT
        ///*14*/	updater	TEXT
        ///*15*/	CO_CD	TEXT
        ///*16*/	fac_modality	TEXT
        ///*17*/	fm_nbr	TEXT
        ///*18*/	ganz	TEXT
        ///*19*/	Contracting_m_care	TEXT
        ///*20*/	multi_part_policy	TEXT
        ///*21*/	owner_type	TEXT
        ///*22*/	snf_typdol	TEXT
        ///*23*/	facility_instance	TEXT
        ///*24*/	hqpr	TEXT
        ///*25*/	hqpr_status	TEXT
        ///*26*/	aa6a	TEXT
        ///*27*/	aa6b	TEXT

        public string Fu_facility_id { get; set; }
        public string Name { get; set; }
        public string Adddress_1 { get; set; }
        public string Project_id { get; set; }
        public string City { get; set; }
        public string State_id { get; set; }
        public string Zip { get; set; }
        public string Created_by_userid { get; set; }
        public string Facility_id { get; set; }
        /// <summary>
        /// Maps the userid column, and Isinuse maps the isinuse column.
        /// </summary>
        public string User_id { get; set; }
        public string Isinuse { get; set; }
        public string Rural_urban { get; set; }
        public string Facility_instance { get; set; }
        public string Hqpr { get; set; }
        public string Hqpr_status { get; set; }

        //the last two assessments processed at this facility.
        public string Aa6a { get; set; }
        public string Aa6b { get; set; }
    }
}
