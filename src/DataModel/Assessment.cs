namespace MDSQCT.DataModel
{
    /// <summary>
    /// Holds some columns of the assessment table. The numbered list records the full column order
    /// of that table.
    /// </summary>
    internal class Assessment
    {
        //-------All fields
        ///*01*/	add_user	TEXT
        ///*02*/	userid	TEXT
        // *03*/	fu_asmt_id	TEXT
        ///*04*/	fu_facility_id	TEXT
        ///*05*/	fu_patient_id	TEXT
        ///*06*/	asmt_reason	TEXT
        ///*07*/	asmt_reference_date	TEXT
        ///*08*/	asmt_string	TEXT
        ///*09*/	asmt_review_status	TEXT
        ///*10*/	workloadid	TEXT
        ///*11*/	calref	TEXT
        ///*12*/	medicare_set_full	TEXT
        ///*13*/	medicare_set_part1	TEXT
        ///*14*/	medicare_set_part2	TEXT
        ///*15*/	medicare_set_code	TEXT
        ///*16*/	medicare_set_date	TEXT
        ///*17*/	ferrlm	INTEGER
        ///*18*/	wrlm	INTEGER
        ///*19*/	urlm	INTEGER
        ///*20*/	hrlm	INTEGER
        ///*21*/	iadllm	INTEGER
        ///*22*/	dbhelp	INTEGER
        ///*23*/	phght	INTEGER
        ///*24*/	pwght	INTEGER
        ///*25*/	bmi	INTEGER
        ///*26*/	bcsa	INTEGER
        ///*27*/	levelOfCare	TEXT
        ///*28*/	iscrosswalked	TEXT
        ///*29*/	crosswalk	TEXT
        ///*30*/	newmsi	TEXT
        ///*31*/	newrug	TEXT
        ///*32*/	newqid	TEXT
        ///*33*/	rate_medicare	REAL
        ///*34*/	rate_medicare_noad	REAL
        ///*35*/	rate_medicaid	REAL
        ///*36*/	rate_medicaid_noad	REAL
        ///*37*/	concurrentAssessment	TEXT
        ///*38*/	isinuse	TEXT
        ///*39*/	isreviewed	TEXT
        ///*40*/	neworigqt	TEXT
        ///*41*/	oldmsi	TEXT
        ///*42*/	oldrug	TEXT
        ///*43*/	focusedReviewType	TEXT
        ///*44*/	screensetName	TEXT
        ///*45*/	screens	TEXT
        ///*46*/	UPDATER	TEXT
        ///*47*/	Nta	REAL
        ///*48*/	rate_medicare_rev	REAL
        ///*49*/	rate_medicare_noad_rev	REAL
        ///*50*/	rate_medicaid_rev	REAL
        ///*51*/	rate_medicaid_noad_rev	REAL
        ///*52*/	rate_medicare_ssrs	REAL
        ///*53*/	rate_medicare_noad_ssrs	REAL
        ///*54*/	rate_medicaid_ssrs	REAL
        ///*55*/	rate_medicaid_noad_ssrs	REAL
        ///*56*/	rate_medicare_r_ssrs	REAL
        ///*57*/	rate_medicare_noad_r_ssrs	REAL
        ///*58*/	rate_medicaid_r_ssrs	REAL
        ///*59*/	rate_medicaid_noad_r_ssrs	REAL
        ///*60*/	assessinfo	TEXT
        ///*61*/	mdstandu	TEXT
        ///*62*/	mdsfacop	TEXT
        ///*63*/	crosswalk_assess_match	INTEGER
        ///*64*/	crosswalk_assess_score	INTEGER
        ///*65*/	crosswalk_assess_explain	TEXT
        ///*66*/	ptd_match_done	INTEGER
        ///*67*/	pizza	TEXT
        ///*68*/	pizza_score	INTEGER
        ///*69*/	pizza_pickone	TEXT
        ///*70*/	hipps_score	INTEGER
        ///*71*/	hipps_c2r	TEXT
        ///*72*/	hipps_c2rChanged	TEXT
        ///*73*/	hipps_c3r	TEXT
        ///*74*/	hipps_c3rChanged	TEXT
        ///*75*/	hipps_c	TEXT
        ///*76*/	HIPPS_NTA	REAL

        public string Fu_asmt_id { get; set; }
        public string Userid { get; set; }
        public string Fu_facility_id { get; set; }
        public string Fu_patient_id { get; set; }
        /// <summary>
        /// The table lists a single asmt_reason column, while this class splits it into primary and
        /// secondary reasons.
        /// </summary>
        public string Asmt_primary_reason { get; set; }
        public string Asmt_secondary_reason { get; set; }
        public string Asmt_reference_date { get; set; }
        public string Asmt_string { get; set; }
        public string Workloadid { get; set; }
        public string Medicare_set_code { get; set; }
        public string Concurrent_assessment { get; set; }
        /// <summary>
        /// The code elsewhere reads '!' in this column as an assessment that a user currently has
        /// open.
        /// </summary>
        public string Isinuse { get; set; }
        public string Focused_review_type { get; set; }
        public string Screensetname { get; set; }
        public string Screens { get; set; }

        public string Mdstandu { get; set; }
        public string Mdsfacop { get; set; }
        public string State_id { get; set; }
        public string Asmt_id { get; set; }
        public string Asmt_instance { get; set; }
        public string Hqpr { get; set; }
        public string Hqpr_status { get; set; }
    }
}
