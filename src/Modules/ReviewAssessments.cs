/*
 * Reads fixed-width assessment records and derives display facts from them. GetAssessmentType
 * classifies a record by its length and record-type code into a family: MDS, SWB, or a 3.0 family
 * with a version suffix chosen from the record's date. GetAssessmentVersion, GetRectype and
 * GetAssessmentTypeTitle take that family name back. They use the same semicolon-delimited check
 * strings to pick field offsets and a title builder, so they expect a value produced by
 * GetAssessmentType. GetReviewStatus formats a review state and does not depend on the record.
 */
using System;
using MDSQCT.HelperClasses;
using System.Linq;
using System.Windows;
using System.Globalization;

namespace MDSQCT.Modules
{
    public static class ReviewAssessments
    {
        /// <summary>
        /// Codes are wrapped in semicolons and each list starts and ends with one, so searching for
        /// ";" + code + ";" matches whole codes only. For example, ";NS;" is found, while ";N;" is
        /// not, even though NS and NSD both contain N.
        /// </summary>
        public static string AssessmentTypeCheck_MDS30 = ";NC;NQ;NP;NS;NSD;NO;NOD;ND;NT;XX;NPE;OSA;IPA;";       //MDS 3.0 Check
        public static string AssessmentTypeCheck_SWB30 = ";SP;SS;SSD;SO;SOD;SD;ST;SPE;";                        //SWB 3.0 Check
        public static string AssessmentTypeCheck_SWB = ";B3;M3;X3;A3;Z3;";                                       //SWB 1.x Check
        public static string AssessmentTypeCheck_MDS = ";B0;M0;X0;A0;Z0;";                                       //MDS 1.x Check

        /// <summary>
        /// Every family name GetAssessmentType can return for the 3.0 layouts, the base name plus
        /// numbered variants. The other methods test membership here, so all variants of a family
        /// share one branch.
        /// </summary>
        public static string AssessmentMDS30_Check = ";MDS30;MDS30_1;MDS30_2;MDS30_3;MDS30_4;MDS30_5;MDS30_6;MDS30_7;MDS30_8;MDS30_9;MDS30_10;MDS30_11;MDS30_12;";
        public static string AssessmentSWB30_Check = ";SWB30;SWB30_1;SWB30_2;SWB30_3;SWB30_4;SWB30_5;SWB30_6;SWB30_7;SWB30_8;SWB30_9;SWB30_10;SWB30_11;SWB30_12;";
        /// <summary>
        /// The 1.x families have no variants, so each list holds a single name.
        /// </summary>
        public static string AssessmentMDS_Check = ";MDS;";
        public static string AssessmentSWB_Check = ";SWB;";
        /// <summary>
        /// Returns a family name, or an empty string when a 3.0-length record has an unknown code
        /// or another record starts with a code in neither 1.x list. The non-3.0 path reads the
        /// first two characters, so input shorter than that makes Substring throw.
        /// </summary>
        public static string GetAssessmentType(string datastring)
        {
            var locdate = "";
            // ParseExact below uses this culture, so the MM/dd/yyyy text is read the same on any
            // machine, both the value built from the record and the cutoff literals.
            CultureInfo culture = new CultureInfo("en-us",true);

            //https://www.cms.gov/files/document/nhiqrstate-data-user-guide-v303.pdf
            var assessmenttype = "";
            // Only these two lengths select the 3.0 layout; any other length, longer or shorter,
            // goes to the 1.x check.
            if (datastring.Length == 3690 || datastring.Length == 3688)
            {
                //3.0
                var typecode = ";" + datastring.Trim().Substring(10, 3).Trim() + ";";


                // The code was read from the trimmed record, so its offsets count from the first
                // non-blank character. It is matched whole against the MDS30 list first, then the
                // SWB30 list.
                if (AssessmentTypeCheck_MDS30.Contains(typecode))
                {
                    // The date is rebuilt from the untrimmed record in MM/dd/yyyy form: two month
                    // characters at 489, two day characters at 491, then four year characters at
                    // 485.
                    locdate = datastring.Substring(489, 2) + "/" + datastring.Substring(491, 2) + "/" + datastring.Substring(485, 4);
                    // A blank or unparsable date cannot be placed in a version window, so the
                    // unsuffixed family name is used.
                    if (!locdate.IsDate())
                    {
                        assessmenttype = "MDS30";
                    }
                    else
                    {
                        // Cutoffs are tested from newest to oldest and the first one the date
                        // meets wins; because the test is >=, a date equal to a cutoff belongs to
                        // the newer variant. A date before the newest cutoff but on or after the
                        // second one fails the first test and passes the second, giving MDS30_11.
                        // If IsDate accepted text that is not exactly MM/dd/yyyy in en-US form,
                        // ParseExact throws here.
                        if (DateTime.ParseExact(locdate, "MM/dd/yyyy",culture) >= DateTime.ParseExact("10/01/2025", "MM/dd/yyyy",culture))
                        {
                            assessmenttype = "MDS30_12";
                        }
                        else if (DateTime.ParseExact(locdate, "MM/dd/yyyy", culture) >= DateTime.ParseExact("10/01/2024", "MM/dd/yyyy", culture))
                        {
                            assessmenttype = "MDS30_11";
                        }
                        else if (DateTime.ParseExact(locdate, "MM/dd/yyyy", culture) >= DateTime.ParseExact("10/01/2023", "MM/dd/yyyy", culture))
                        {
                            assessmenttype = "MDS30_10";
                        }
                        else if (DateTime.ParseExact(locdate, "MM/dd/yyyy", culture) >= DateTime.ParseExact("10/01/2019", "MM/dd/yyyy", culture))
                        {
                            assessmenttype = "MDS30_9";
                        }
                        else if (DateTime.ParseExact(locdate, "MM/dd/yyyy", culture) >= DateTime.ParseExact("10/01/2018", "MM/dd/yyyy", culture))
                        {
                            assessmenttype = "MDS30_8";
                        }
                        else if (DateTime.ParseExact(locdate, "MM/dd/yyyy", culture) >= DateTime.ParseExact("10/01/2017", "MM/dd/yyyy", culture))
                        {
                            assessmenttype = "MDS30_7";
                        }
                        else if (DateTime.ParseExact(locdate, "MM/dd/yyyy", culture) >= DateTime.ParseExact("10/01/2016", "MM/dd/yyyy", culture))
                        {
                            assessmenttype = "MDS30_6";
                        }
                        else if (DateTime.ParseExact(locdate, "MM/dd/yyyy", culture) >= DateTime.ParseExact("10/01/2015", "MM/dd/yyyy", culture))
                        {
                            assessmenttype = "MDS30_5";
                        }
                        else if (DateTime.ParseExact(locdate, "MM/dd/yyyy", culture) >= DateTime.ParseExact("10/01/2014", "MM/dd/yyyy", culture))
                        {
                            assessmenttype = "MDS30_4";
                        }
                        else if (DateTime.ParseExact(locdate, "MM/dd/yyyy", culture) >= DateTime.ParseExact("10/01/2013", "MM/dd/yyyy", culture))
                        {
                            assessmenttype = "MDS30_3";
                        }
                        else if (DateTime.ParseExact(locdate, "MM/dd/yyyy", culture) >= DateTime.ParseExact("10/01/2012", "MM/dd/yyyy", culture))
                        {
                            assessmenttype = "MDS30_2";
                        }
                        else if (DateTime.ParseExact(locdate, "MM/dd/yyyy", culture) >= DateTime.ParseExact("10/01/2011", "MM/dd/yyyy", culture))
                        {
                            assessmenttype = "MDS30_1";
                        }
                        else
                        {
                            // Dates earlier than every cutoff fall back to the base name, the same
                            // result as an unreadable date.
                            assessmenttype = "MDS30";
                        }
                    }
                }
                else if (AssessmentTypeCheck_SWB30.Contains(typecode))
                {
                    // Same date positions and cutoffs as the MDS30 branch, producing the SWB30
                    // names instead.
                    locdate = datastring.Substring(489, 2) + "/" + datastring.Substring(491, 2) + "/" + datastring.Substring(485, 4);
                    if (!locdate.IsDate())
                    {
                        // An unreadable date gives the unsuffixed SWB30 name.
                        assessmenttype = "SWB30";
                    }
                    else
                    {
                        // Newest cutoff first: a date on or after it is SWB30_12, and otherwise
                        // the chain steps down one cutoff at a time.
                        if (DateTime.ParseExact(locdate, "MM/dd/yyyy",culture) >= DateTime.ParseExact("10/01/2025", "MM/dd/yyyy",culture))
                        {
                            assessmenttype = "SWB30_12";
                        }
                        else if (DateTime.ParseExact(locdate, "MM/dd/yyyy", culture) >= DateTime.ParseExact("10/01/2024", "MM/dd/yyyy", culture))
                        {
                            assessmenttype = "SWB30_11";
                        }
                        else if (DateTime.ParseExact(locdate, "MM/dd/yyyy", culture) >= DateTime.ParseExact("10/01/2023", "MM/dd/yyyy", culture))
                        {
                            assessmenttype = "SWB30_10";
                        }
                        else if (DateTime.ParseExact(locdate, "MM/dd/yyyy", culture) >= DateTime.ParseExact("10/01/2019", "MM/dd/yyyy", culture))
                        {
                            assessmenttype = "SWB30_9";
                        }
                        else if (DateTime.ParseExact(locdate, "MM/dd/yyyy", culture) >= DateTime.ParseExact("10/01/2018", "MM/dd/yyyy", culture))
                        {
                            assessmenttype = "SWB30_8";
                        }
                        else if (DateTime.ParseExact(locdate, "MM/dd/yyyy", culture) >= DateTime.ParseExact("10/01/2017", "MM/dd/yyyy", culture))
                        {
                            assessmenttype = "SWB30_7";
                        }
                        else if (DateTime.ParseExact(locdate, "MM/dd/yyyy", culture) >= DateTime.ParseExact("10/01/2016", "MM/dd/yyyy", culture))
                        {
                            assessmenttype = "SWB30_6";
                        }
                        else if (DateTime.ParseExact(locdate, "MM/dd/yyyy", culture) >= DateTime.ParseExact("10/01/2015", "MM/dd/yyyy", culture))
                        {
                            assessmenttype = "SWB30_5";
                        }
                        else if (DateTime.ParseExact(locdate, "MM/dd/yyyy", culture) >= DateTime.ParseExact("10/01/2014", "MM/dd/yyyy", culture))
                        {
                            assessmenttype = "SWB30_4";
                        }
                        else if (DateTime.ParseExact(locdate, "MM/dd/yyyy", culture) >= DateTime.ParseExact("10/01/2013", "MM/dd/yyyy", culture))
                        {
                            assessmenttype = "SWB30_3";
                        }
                        else if (DateTime.ParseExact(locdate, "MM/dd/yyyy", culture) >= DateTime.ParseExact("10/01/2012", "MM/dd/yyyy", culture))
                        {
                            assessmenttype = "SWB30_2";
                        }
                        else if (DateTime.ParseExact(locdate, "MM/dd/yyyy", culture) >= DateTime.ParseExact("10/01/2011", "MM/dd/yyyy", culture))
                        {
                            assessmenttype = "SWB30_1";
                        }
                        else
                        {
                            assessmenttype = "SWB30";
                        }
                    }
                }
                else
                {
                    // A 3.0-length record whose code is in neither list yields an empty name,
                    // which the other methods send down their 1.x branches.
                    assessmenttype = "";
                }
            }
            else
            {
                // Short layouts carry the type in the first two characters; trimming means a code
                // followed by a blank is compared without the blank.
                var typecode = ";" + datastring.Substring(0, 2).Trim() + ";";
                // SWB is tested first; a code in neither list leaves the name empty.
                if (AssessmentTypeCheck_SWB.Contains(typecode))
                {
                    assessmenttype = "SWB";
                }
                else if (AssessmentTypeCheck_MDS.Contains(typecode))
                {
                    assessmenttype = "MDS";
                }
            }
            return assessmenttype;
        }

        /// <summary>
        /// Returns the version text trimmed, at an offset chosen by family. Every family other than
        /// the 3.0 ones, including an empty name, takes five characters at offset 40 of the trimmed
        /// record. A record too short for the chosen offset makes Substring throw.
        /// </summary>
        public static string GetAssessmentVersion(string assessmentstring, string assessmenttype)
        {
            //https://www.cms.gov/files/document/nhiqrs-04-0-mds-3-1-external-state-gen-spec.pdf
            //MDS30 and SWB30 Files
            //MDS30 and SWB30: Want Version from ARD (Assessment Reference Date)
            //NOTE:  Assessment Schedule Indicator (M0090), not Item RC1, is used to drive all logic, 
            // so if one gets version from M0090, then you'd be taking it from the Assessment Schedule Indicator.
            //The users version probably does not have Assessment Schedule Indicator (M0090). 
            // So assuming they are using the same ARD in the similar fashion, RC2 section is str(22,10). 

            //MDS and SWB Files
            //MDS (A0) and SWB (BX): Discharge and Re-entry 103
            //MDS and SWB: From Care Area záOù in First Assessment, No Care Areas in Tracking Record 98-108
            //Tracking Record will have all ôXö or Blanks at edit 1020. 
            //Not sure where they are getting that the RUGs version is at positions 98-102
            //We will go with the Care Areas then.    
            var version = "";
            // Membership uses the same semicolon wrapping as GetAssessmentType, so only exact
            // family names match. The name is not trimmed here, so a padded name falls to the 1.x
            // branch.
            if (
                AssessmentMDS30_Check.Contains(";" + assessmenttype + ";")
                ||
                AssessmentSWB30_Check.Contains(";" + assessmenttype + ";")
                )
            {
                //MDS30 or SWB30
                //MDS30 and SWB30: Want Version from ARD
                //RC2 section is str(22,10). 
                version = assessmentstring.Trim().Substring(22, 10).Trim();
            }
            else
            {
                //MDS or SWB
                version = assessmentstring.Trim().Substring(40, 5).Trim();
            }
            return version;
        }

        /// <summary>
        /// Extracts the record-type code that the title builders compare against. Offsets count
        /// from the first non-blank character because the record is trimmed first.
        /// </summary>
        public static string GetRectype(string assessmentstring, string assessmenttype)
        {
            //MDS30 Rectype  RC1 can be NC, NQ, NP, etc
            //https://www.cms.gov/files/document/nhiqrs-04-0-mds-3-1-external-state-gen-spec.pdf
            //SWB30 Rectype  RC1 can be SP, SS, so on
            //MDS and SWB   Rectype  RC1  A0, A1, D0, D1, R0, R1, Q0, Q1
            //SWB           Rectype  RC1  B3, M3, X3, Z3
            var locrectype = "";
            // 3.0 families take three characters at offset 10, the same span GetAssessmentType
            // classified, returned as read.
            if (
                AssessmentMDS30_Check.Contains(";" + assessmenttype.Trim() + ";")
                ||
                AssessmentSWB30_Check.Contains(";" + assessmenttype.Trim() + ";")
                )
            {
                locrectype = assessmentstring.Trim().Substring(10, 3);
            }
            else if (AssessmentSWB_Check.Contains(";" + assessmenttype + ";"))
            {
                //SWB XX RC2B = Blank normally
                locrectype = assessmentstring.Trim().Substring(2, 1);
            }
            else
            {
                // Anything that is neither a 3.0 family nor SWB, including MDS and an empty name,
                // takes two characters at offset 2. The SWB branch above takes one character
                // there, the single letter GetAssessmentTitleSWB tests.
                locrectype = assessmentstring.Trim().Substring(2, 2);
            }
            return locrectype;
        }
        /// <summary>
        /// Builds the review label from a status flag: empty means not reviewed, "I" means in use,
        /// and any other value, null included, means complete. For status "I", user "abc" and date
        /// text d, the result is "Review In Use (User=abc, d)".
        /// </summary>
        public static string GetReviewStatus(string userid, string userdate, string status)
        {
            var loctitle = "";
            if (status == "")
            {
                loctitle = "Not Reviewed";
            }
            else if (status == "I")
            {
                loctitle = "Review In Use (User=" + userid + ", " + userdate + ")";
            }
            else
            {
                loctitle = "Review Complete (User=" + userid + ", " + userdate + ")";
            }
            return loctitle;
        }
        /// <summary>
        /// Picks the title builder by family. Both 3.0 families share GetAssessmentTitleMDS30,
        /// whose chain holds the N and S codes together. SWB uses its own builder, and every other
        /// name, including an empty one, goes to the MDS 1.x builder.
        /// </summary>
        public static string GetAssessmentTypeTitle(string assessmenttype, string rectype, string aa8a, string aa8b)
        {
            var loctitle = "";
            if (AssessmentMDS30_Check.Contains(";" + assessmenttype.Trim() + ";")
                    ||
                    AssessmentSWB30_Check.Contains(";" + assessmenttype.Trim() + ";")
                    )
            {
                loctitle = GetAssessmentTitleMDS30(rectype, aa8a, aa8b);
            }
            else if (AssessmentSWB_Check.Contains(";" + assessmenttype.Trim() + ";"))
            {
                loctitle = GetAssessmentTitleSWB(rectype, aa8a, aa8b);
            }
            else
            {
                loctitle = GetAssessmentTitleMDS(rectype, aa8a, aa8b);
            }
            return loctitle;
        }

        /// <summary>
        /// Builds a 1.x title from a kind and an opening parenthesis, an optional reason from aa8a,
        /// an optional stay from aa8b, and a closing parenthesis. It may then prefix a modification
        /// or inactivation tag.
        /// </summary>
        public static string GetAssessmentTitleMDS(string locrectype, string aa8a, string aa8b)
        {
            var loctitle = "";
            var locgridtitle = "";
            // lcar stays empty in this method. The Q/QO test therefore reaches "Quarterly
            // (Partial, Type Unknown)(", QM reaches "Quarterly (Full or MPAF or MPAF+State)(", and
            // OM reaches "Other (Full or MPAF or MPAF+State)(".
            var lcar = "";

            // Codes are compared exactly and case-sensitively; a code not listed below falls to
            // the final else and gets "Full (".
            if (locrectype == "A" || locrectype == "AM" || locrectype == "AO")
            {
                locgridtitle = "Admission (";
            }
            else if (locrectype == "Q" || locrectype == "QO")
            {
                if (lcar == "21" || lcar == "22")
                {
                    locgridtitle = "Quarterly (Partial, MPAF)(";
                }
                else if (lcar == "4" || lcar == "5")
                {
                    locgridtitle = "Quarterly (Partial, Full)(";
                }
                else if (lcar == "6" || lcar == "7")
                {
                    locgridtitle = "Quarterly (Partial, RUG 97)(";
                }
                else if (lcar == "10" || lcar == "11")
                {
                    locgridtitle = "Quarterly (Partial, RUG 95)(";
                }
                else if (lcar == "8" || lcar == "9")
                {
                    locgridtitle = "Quarterly (Partial, CMS)(";
                }
                else
                {
                    locgridtitle = "Quarterly (Partial, Type Unknown)(";
                }
            }
            else if (locrectype == "QM")
            {
                if (lcar == "21" || lcar == "22")
                {
                    locgridtitle = "Quarterly (MPAF)(";
                }
                else if (lcar == "4" || lcar == "5")
                {
                    locgridtitle = "Quarterly (Full)(";
                }
                else
                {
                    locgridtitle = "Quarterly (Full or MPAF or MPAF+State)(";
                }
            }
            else if (locrectype == "D")
            {
                locgridtitle = "Discharge Tracking(";
            }
            else if (locrectype == "R")
            {
                locgridtitle = "Reentry Tracking(";
            }
            else if (locrectype == "O" || locrectype == "OO")
            {
                locgridtitle = "Other Assessment(";
            }
            else if (locrectype == "OM")
            {
                if (lcar == "21" || lcar == "22")
                {
                    locgridtitle = "Other (MPAF)(";
                }
                else if (lcar == "4" || lcar == "5")
                {
                    locgridtitle = "Other (Full)(";
                }
                else
                {
                    locgridtitle = "Other (Full or MPAF or MPAF+State)(";
                }
            }
            else
            {
                locgridtitle = "Full (";
            }

            // aa8a adds at most one reason. "10" and "04" both add the same text, and an unlisted
            // value adds nothing.
            if (aa8a == "10")
            {
                locgridtitle = locgridtitle + "Sig. correct., ";
            }
            else if (aa8a == "02")
            {
                locgridtitle = locgridtitle + "Annual, ";
            }
            else if (aa8a == "03")
            {
                locgridtitle = locgridtitle + "Sig. change, ";
            }
            else if (aa8a == "04")
            {
                locgridtitle = locgridtitle + "Sig. correct., ";
            }
            else if (aa8a == "06")
            {
                // This reason and the next two end in a comma with no following space; the
                // trailing-comma check below still removes that comma when nothing follows it.
                locgridtitle = locgridtitle + "Rtn not anticip.,";
            }
            else if (aa8a == "07")
            {
                locgridtitle = locgridtitle + "Rtn anticipated,";
            }
            else if (aa8a == "08")
            {
                locgridtitle = locgridtitle + "Prior to init. assess.,";
            }

            // aa8b adds at most one stay length or category, each ending in ", "; an unlisted
            // value adds nothing.
            if (aa8b == "1")
            {
                locgridtitle += "5 day, ";
            }
            else if (aa8b == "2")
            {
                locgridtitle += "30 day, ";
            }
            else if (aa8b == "3")
            {
                locgridtitle += "60 day, ";
            }
            else if (aa8b == "4")
            {
                locgridtitle += "90 day, ";
            }
            else if (aa8b == "5")
            {
                locgridtitle += "Readmission, ";
            }
            else if (aa8b == "6")
            {
                locgridtitle += "Other state, ";
            }
            else if (aa8b == "7")
            {
                locgridtitle += "14 day, ";
            }
            else if (aa8b == "8")
            {
                locgridtitle += "Other Medcr, ";
            }

            // The character at the trimmed length minus one is the last non-blank one. "Admission
            // (Annual, 5 day, " ends in a comma, so it is cut to "Admission (Annual, 5 day" and
            // closed with ")". "Admission (" with nothing added ends in "(" and becomes "Admission
            // ()".
            if ("," == (locgridtitle[(locgridtitle.Trim().Length - 1)]).ToString())
            {
                locgridtitle = locgridtitle.Substring(0, locgridtitle.Trim().Length - 1) + ")";
            }
            else
            {
                locgridtitle += ")";
            }

            // The tag is added only when the code is exactly "M0" or "X0"; any other code returns
            // the built title unchanged.
            if (locrectype == "M0")
            {
                loctitle = "(Modification) " + locgridtitle;
            }
            else if (locrectype == "X0")
            {
                loctitle = "(Inactivation) " + locgridtitle;
            }
            else
            {
                loctitle = locgridtitle;
            }

            return loctitle;
        }

        /// <summary>
        /// Maps a 3.0 record-type code to its title by exact comparison, with N and S codes in one
        /// chain. An unlisted code, or one carrying extra characters, returns an empty string.
        /// </summary>
        public static string GetAssessmentTitleMDS30(string locrectype, string aa8a, string aa8b)
        {
            var loctitle = "";
            var gridtitle = "";

            if (locrectype == "NC")
            {
                gridtitle = "Comprehensive";
            }
            else if (locrectype == "NQ")
            {
                gridtitle = "Quarterly";
            }
            else if (locrectype == "NP")
            {
                gridtitle = "PPS";
            }
            else if (locrectype == "NS")
            {
                gridtitle = "OMRA Tx Start";
            }
            else if (locrectype == "NSD")
            {
                gridtitle = "OMRA Tx Start/Disch.";
            }
            else if (locrectype == "NO")
            {
                gridtitle = "OMRA Other";
            }
            else if (locrectype == "NOD")
            {
                gridtitle = "OMRA Other/Disch.";
            }
            else if (locrectype == "ND")
            {
                gridtitle = "Discharge";
            }
            else if (locrectype == "NT")
            {
                gridtitle = "Tracking (Entry/Death)";
            }

            else if (locrectype == "SP")
            {
                // The S codes reuse the titles of their N counterparts: SP matches NP, SS matches
                // NS, and so on through ST.
                gridtitle = "PPS";
            }
            else if (locrectype == "SS")
            {
                gridtitle = "OMRA Tx Start";
            }
            else if (locrectype == "SSD")
            {
                gridtitle = "OMRA Tx Start/Disch.";
            }
            else if (locrectype == "SO")
            {
                gridtitle = "OMRA Other";
            }
            else if (locrectype == "SOD")
            {
                gridtitle = "OMRA Other/Disch.";
            }
            else if (locrectype == "SD")
            {
                gridtitle = "Discharge";
            }
            else if (locrectype == "ST")
            {
                gridtitle = "Tracking (Entry/Death)";
            }

            else if (locrectype == "NPE")
            {
                // The end-of-stay, optional state and interim codes come last, and each has its
                // own title.
                gridtitle = "Nursing Home PPS Part A Discharge (End of Stay)";
            }
            else if (locrectype == "SPE")
            {
                gridtitle = "Swing Bed PPS Part A Discharge (End of Stay)";
            }
            else if (locrectype == "OSA")
            {
                gridtitle = "Optional State Assessment";
            }
            else if (locrectype == "IPA")
            {
                gridtitle = "Interim Payment Assessment";
            }

            loctitle = gridtitle;

            return loctitle;
        }

        /// <summary>
        /// Builds a SWB 1.x title from the one-letter code GetRectype returns for SWB. The title is
        /// a kind and opening parenthesis, an optional reason and an optional stay, then a closing
        /// parenthesis except for reentry.
        /// </summary>
        public static string GetAssessmentTitleSWB(string locrectype, string aa8a, string aa8b)
        {
            var loctitle = "";
            var gridtitle = "";

            // For S the kind depends on aa8a: "00" gives the PPS title and any other value the
            // non-PPS one. Codes other than S, D and R give "Unknown (".
            if (locrectype == "S")
            {
                if (aa8a == "00")
                {
                    gridtitle += "PPS Assessment (";
                }
                else
                {
                    gridtitle += "Non-PPS Assessment (";
                }
            }
            else if (locrectype == "D")
            {
                gridtitle = "Discharge (";
            }
            else if (locrectype == "R")
            {
                gridtitle = "Reentry (";
            }
            else
            {
                gridtitle = "Unknown (";
            }

            // Only two reasons are recognized here, against seven in the MDS builder; aa8a "00",
            // used above, adds no reason text.
            if (aa8a == "06")
            {
                gridtitle += "Rtn not anticip., ";
            }
            else if (aa8a == "07")
            {
                gridtitle += "Rtn anticipated, ";
            }

            // The stay codes differ from the MDS builder: there is no "6" or "8", and "9" adds
            // "Other, ".
            if (aa8b == "1")
            {
                gridtitle += "5 day, ";
            }
            else if (aa8b == "2")
            {
                gridtitle += "30 day, ";
            }
            else if (aa8b == "3")
            {
                gridtitle += "60 day, ";
            }
            else if (aa8b == "4")
            {
                gridtitle += "90 day, ";
            }
            else if (aa8b == "5")
            {
                gridtitle += "Readmission, ";
            }
            else if (aa8b == "7")
            {
                gridtitle += "14 day, ";
            }
            else if (aa8b == "9")
            {
                gridtitle += "Other, ";
            }

            // Removes a trailing comma left by the last addition, so "Discharge (30 day, " becomes
            // "Discharge (30 day". "Discharge (" with nothing added keeps its parenthesis and,
            // after the next step, reads "Discharge ()".
            if ("," == (gridtitle[(gridtitle.Trim().Length - 1)]).ToString())
            {
                gridtitle = gridtitle.Substring(0, gridtitle.Trim().Length - 1);
            }
            // Reentry titles are returned without the closing parenthesis: "Reentry (Rtn
            // anticipated, " ends as "Reentry (Rtn anticipated".
            if (locrectype != "R")
            {
                gridtitle += ")";
            }

            // The prefix applies only when the code is exactly "M3" or "X3".
            if (locrectype == "M3")
            {
                loctitle = "(Modification) " + gridtitle;
            }
            else if (locrectype == "X3")
            {
                loctitle = "(Inactivation) " + gridtitle;
            }
            else
            {
                loctitle = gridtitle;
            }

            return loctitle;
        }
    }
}
