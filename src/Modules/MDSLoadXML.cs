/*
 * Reads review data kept as tagged text into the review object. LoadP1bCalculator takes the
 * P1B_CALCULATOR section from the review's XML. It has LoadP1bCalculatorDays split each sub-tag's
 * "^"-terminated values into one column of a 7-row grid, filling a detail grid and a group grid.
 * LoadSkipXML scans the review's screenset logic string by hand with IndexOf and Substring. It
 * builds rules made of logic entries and action variables for each screenset, and stores them in a
 * dictionary keyed by screenset name. Both loaders show any exception in a message box and return
 * false rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace MDSQCT.Modules
{
    public static class MDSLoadXML
    {
        // This loads the p1 calculator format.
        public static bool LoadP1bCalculator(ref DataModel.Review myReviewAssessment)
        {
            string xml_string;
            // Columns 0 to 4 take the P1BA to P1BE values, and group columns 0 to 2 take the three
            // group tags. A value's row is its position in its tag's list.
            var detail_arr = new string[7, 5]; //Limited to 7 days
            var group_detail_arr = new string[7, 3]; //Limited to 7 days
            bool result = true;

            try
            {

                // The review gets blank grids before any parsing. An empty section, or a failure
                // part way, therefore leaves it with blank grids instead of data from an earlier
                // load. The filled locals replace them only at the end.
                myReviewAssessment.P1b_detail_arr = new string[7, 5];
                myReviewAssessment.P1b_group_detail_arr = new string[7, 3];
   
                // The section text found here is searched again for each sub-tag below.
                xml_string = HelperClasses.XMLHelper.GetXMLString(myReviewAssessment.Xmldata, "P1B_CALCULATOR");
                // A missing or empty calculator section counts as success, so the method returns
                // true with the blank grids.
                if (xml_string == "")
                {
                    return result;
                }

                // Loads Days Prior to When To Provide
                LoadP1bCalculatorDays(ref detail_arr, xml_string, "P1BA", 0);
                LoadP1bCalculatorDays(ref group_detail_arr, xml_string, "P1BA_GROUP", 0);

                // Loads Days Prior to TOA
                LoadP1bCalculatorDays(ref detail_arr, xml_string, "P1BB", 1);
                LoadP1bCalculatorDays(ref group_detail_arr, xml_string, "P1BB_GROUP", 1);

                // Loads Days Prior to Consent Signed
                LoadP1bCalculatorDays(ref detail_arr, xml_string, "P1BC", 2);
                LoadP1bCalculatorDays(ref group_detail_arr, xml_string, "P1BC_GROUP", 2);

                
                // Loads deemed consent data - No Groups
                LoadP1bCalculatorDays(ref detail_arr, xml_string, "P1BD", 3);
                
                // loads ever enrolled - No Groups
                LoadP1bCalculatorDays(ref detail_arr, xml_string, "P1BE", 4);

                myReviewAssessment.P1b_detail_arr= detail_arr;
                myReviewAssessment.P1b_group_detail_arr= group_detail_arr;

                return result;
            }
            catch (Exception e)
            {
                result = false;
                // Any exception ends here, including an eighth value in one tag that indexes past
                // the 7 rows. The user sees the message and the caller gets false.
                HelperClasses.Share.ShowMessageBox("Could not load calculator data: " + e.Message, "LoadP1bCalculator Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return result;
            }
        }
        /// <summary>
        /// Fills one column of the grid from the tag's text, where each value ends with '^'. For
        /// "3^^5^" in column 1 it sets rows 0, 1 and 2 of that column to "3", "" and "5". Rows past
        /// the last value keep what they held, and characters after the final '^' are never stored.
        /// Other columns are left alone, so several tags can share one grid.
        /// </summary>
        public static void LoadP1bCalculatorDays(ref string[,] detailarr, string p1bxml, string xmltag, int arr_element)
        {
            string onechar = "";
            string b_day_xml_string = "";
            string day_string = "";
            int day_counter = 0;

            b_day_xml_string = HelperClasses.XMLHelper.GetXMLString(p1bxml, xmltag);

            for (int i = 0; i <= b_day_xml_string.Length - 1; i++)
            {
                onechar = b_day_xml_string.Substring(i, 1);
                if (onechar == "^")
                {
                    // The row is the count of values already stored. An eighth value makes
                    // day_counter 7, which throws IndexOutOfRangeException out to the caller.
                    detailarr[day_counter, arr_element] = day_string;
                    day_counter += 1;
                    day_string = "";
                }
                else
                {
                    day_string += onechar;
                }
            }

        }

        /// <summary>
        /// Parses ScreenSetLogic, expected as a run of "&lt;TV" blocks holding "&lt;Rule" blocks,
        /// each with "&lt;Logic&gt;" entries and one action tag, into a ClsRules per screenset.
        /// Parsing is positional: each search resumes from the end of the block before it.
        /// Attribute values are read from the first "='" to the next quote.
        /// </summary>
        public static bool LoadSkipXML(ref DataModel.Review myrevewassessment)
        {
            string tmp;
            string screenset_field_xml;
            string LogicStr = "";
            int j, i;

            //Will hold the screensets
            HelperClasses.ClsRules clsScreenset;

            //Will hold the individual rules for a screenset
            HelperClasses.ClsRule clsrule;

            //Will hold the left, right and operator for the rules.
            HelperClasses.ClsLogic clslogic;

            //Will hold the variables to set or disable
            HelperClasses.ClsVariables clsvariables;

            //Number of screensets found
            int screenset_count;

            //Number of rules for screensets
            int variable_counter;

            //Variables
            int variables_start = 0;
            int variables_length = 0;

            //Rule variables
            string rule_xml_string;
            int rule_xml_start;
            int rule_start = 0;
            int rule_length = 0;

            //Logic variables
            string logic_xml_string;
            int logic_xml_start;
            int logic_xml_length;

            int SCREENSET_COUNTER = 0;

            string temp_left_side = "", temp_right_side = "", temp_operator = "", temp_condition = "";
            string action_type = "";
            int string_length_of_action;

            //Will hold the screensets
            myrevewassessment.Mskipvars = new System.Collections.Generic.Dictionary<string, MDSQCT.HelperClasses.ClsRules>();
          
            try
            {
                //Loop through all of the screensets
                variables_length = 0;
                // The loop ends only through the break when no further "<TV" is found.
                for (screenset_count = 0; (screenset_count >= 0); screenset_count++)
                {
                    variables_start = myrevewassessment.ScreenSetLogic.IndexOf("<TV", variables_start);
                    if (variables_start == -1) { break; }

                    //Start new screenset
                    clsScreenset = new HelperClasses.ClsRules();

                    //Find the end of the screenset
                    variables_length = myrevewassessment.ScreenSetLogic.IndexOf("</TV>", variables_start) - variables_start;
                    // The screenset text runs from "<TV" up to but not including "</TV>", so the
                    // rule searches below stay inside this block.
                    screenset_field_xml = myrevewassessment.ScreenSetLogic.Substring(variables_start, variables_length);

                    //Get the screenset name
                var tv_name_start = screenset_field_xml.IndexOf("='") + 2;
                    var tv_name_end = screenset_field_xml.IndexOf("'", tv_name_start);
                    // For a block starting <TV x='B1'> the name is B1.
                    clsScreenset.name = screenset_field_xml.Substring(tv_name_start, tv_name_end - tv_name_start);

                    // rule_start is not reset per screenset. The rule loop below exits with it at
                    // -1, so this increment brings it to 0 for each later block. For the first
                    // block it starts the search at 1, just past the "<" of "<TV".
                    rule_start += 1;
                    clsScreenset.rules = new System.Collections.ArrayList();

                    //Get all of the rules
                    rule_length = 0;
                    for (variable_counter = 0; (variable_counter >= 0); variable_counter++)
                    {
                        rule_start = screenset_field_xml.IndexOf("<Rule", rule_start);
                        if (rule_start == -1) { break; }

                        //Start new rule
                        clsrule = new HelperClasses.ClsRule();
                        // A rule's text also stops before its "</Rule>". Adding rule_length to
                        // rule_start later moves the search to that closing tag.
                        rule_length = screenset_field_xml.IndexOf("</Rule>", rule_start) - rule_start;
                        rule_xml_string = screenset_field_xml.Substring(rule_start, rule_length);

                        //Get rule type
                        //< Rule type = 'SIMPLE' >
                        //< Rule type = 'CHECKLIST' >
                        var rule_start_type = rule_xml_string.IndexOf("='") + 2;
                        var rule_length_type = rule_xml_string.IndexOf("'", rule_start_type) - rule_start_type;
                        // The action tag name comes from the rule type. A type not listed here
                        // keeps the name set for the previous rule.
                        clsrule.rule_type = rule_xml_string.Substring(rule_start_type, rule_length_type);

                        //Set the action name.  Action names are named according to screenset rule types.
                        if (clsrule.rule_type == "SIMPLE")
                            action_type = "DISABLE";
                        else if (clsrule.rule_type == "CHECKLIST")
                            action_type = "CLEARONCHECK";
                        else if (clsrule.rule_type == "FIRE")
                            action_type = "FIRERULE";
                        else if (clsrule.rule_type == "CHECKRULE")
                            action_type = "CLEARONCHECK";
                        else if (clsrule.rule_type == "READONLY")
                            action_type = "READONLY";
                        // This length is used below to step past the opening action tag.
                        string_length_of_action = action_type.Length;
                    
                        // Each value in each rule
                        logic_xml_start = 1;
                        clsrule.rule = new System.Collections.ArrayList();

                        //Find and parse each Logic tag
                        while (true)
                        {
                            logic_xml_start = rule_xml_string.IndexOf("<Logic>", logic_xml_start);
                            if (logic_xml_start == -1) { break; }

                            logic_xml_length = rule_xml_string.IndexOf("</Logic>", logic_xml_start) - logic_xml_start;
                            // Skips the 7 characters of "<Logic>" so that only the content is
                            // split.
                            logic_xml_string = rule_xml_string.Substring(logic_xml_start + 7, logic_xml_length - 7);

                            //Get the left, right, and operator.  Any of these can be blank.
                            temp_left_side = "";
                            temp_right_side = "";
                            temp_operator = "";
                            temp_condition = "";
                            LogicStr = "";
                            j = 0;
                            // The content is a series of fields, each ending with '|': left side,
                            // operator, right side and condition, in that order. A fifth or later
                            // field is ignored. For "A;B|=|1|X|" the fields are "A;B", "=", "1"
                            // and "X".
                            for (i = 0; (i <= logic_xml_string.Length - 1); i++)
                            {
                                tmp = logic_xml_string.Substring(i, 1); //Character
                                if (tmp == "|")
                                {
                                    j += 1;
                                    if (j == 1)
                                        temp_left_side = LogicStr;
                                    else if (j == 2)
                                        temp_operator = LogicStr;
                                    else if (j == 3)
                                        temp_right_side = LogicStr;
                                    else if (j == 4)
                                        temp_condition = LogicStr;

                                    LogicStr = "";
                                }
                                else
                                {
                                    LogicStr = LogicStr + tmp;
                                }
                            }

                            // The left side may list several variables separated by ";". A closing
                            // ";" is added where it lacks one, so the last name is emitted too.
                            if (!(temp_left_side.EndsWith(";")))
                                temp_left_side = temp_left_side + ";";

                            // One ClsLogic is added for each ';'-ended name on the left side, all
                            // sharing the same operator, right side and condition. The example
                            // above gives two entries, one for A and one for B.
                            for (i = 0; (i <= temp_left_side.Length - 1); i++)
                            {
                                tmp = temp_left_side.Substring(i,1);
                                if (tmp == ";")
                                {
                                    //Create new logic
                                    clslogic = new HelperClasses.ClsLogic();
                                    clslogic.left_side = LogicStr;
                                    clslogic.zoperator = temp_operator;
                                    clslogic.right_side = temp_right_side;
                                    clslogic.condition = temp_condition;

                                    //Add logic to a rule
                                    clsrule.rule.Add(clslogic);
                                    LogicStr = "";
                                    clslogic = null;
                                }
                                else
                                {
                                    LogicStr = LogicStr + tmp;
                                }
                            }

                            //Move to the end of this logic
                            logic_xml_start += logic_xml_length;
                            // rule_start_type is reused to mark the end of the last Logic found,
                            // so the action tag search starts after the logic entries. With no
                            // Logic it stays just past the type value.
                            rule_start_type = logic_xml_start;
                        }

                        //Set the action variables.  
                        rule_xml_start = rule_xml_string.IndexOf("<" + action_type + ">", rule_start_type) + 2 + string_length_of_action;
                        temp_left_side = rule_xml_string.Substring(rule_xml_start, rule_xml_string.IndexOf("<", rule_xml_start) - rule_xml_start);
                        clsrule.action_varibles = new System.Collections.ArrayList();
                        LogicStr = "";

                        // Action variables each end with ';', so "X;Y;" gives X and Y. Text after
                        // the last ';' is dropped.
                        for (i = 0; (i <= temp_left_side.Length - 1); i++)
                        {
                            tmp = temp_left_side.Substring(i, 1);
                            if (tmp == ";")
                            {
                                //Create new logic
                                clsvariables = new HelperClasses.ClsVariables();
                                clsvariables.name = LogicStr;
                                clsrule.action_varibles.Add(clsvariables);
                                clsvariables = null;
                                LogicStr = "";
                            }
                            else
                            {
                                LogicStr = LogicStr + tmp;
                            }
                        }

                        //Add in the new rule
                        clsScreenset.rules.Add(clsrule);

                        //Clear out new rule 
                        clsrule = null;
                    
                        //Move along on variable parsing
                        rule_start += rule_length;
                    }

                    //Finish the screenset
                    myrevewassessment.Mskipvars.Add(clsScreenset.name, clsScreenset);

                    //Increase the marker for how many screensets we've made
                    SCREENSET_COUNTER += 1;

                    //Clear out rules
                    clsScreenset = null;

                    //Move along on screenset parsing
                    variables_start += variables_length;

                }

                
                // A ScreenSetLogic with no "<TV" block leaves the dictionary empty and still
                // returns true.
                return true;
            }
            catch (Exception ex)
            {
                // A duplicate screenset name makes Dictionary.Add throw. It lands here, false is
                // returned, and the dictionary keeps the screensets added before it.
                HelperClasses.Share.ShowMessageBox("Could not load screenset rule XML data: " + ex.Message, "LoadSkipXML Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }
    }//end class
}//end namespace
