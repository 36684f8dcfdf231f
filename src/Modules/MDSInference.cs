/*
 * Runs the skip and checklist rules of an assessment review. Mskipvars maps a variable name to its
 * rules. Each rule's logic entries are compared against values in Mvars1, and its actions set
 * disabled or read-only flags, set invalid values, or clear and fill checklist values.
 * columntochange picks which value (origval or ajudval) and which flag (disabled_qa or disabled) a
 * call reads and writes. EvaluateRules runs every rule set once. FireVariableRules handles one
 * variable and calls itself on the action variables it changes, so one change cascades through
 * dependent rules. BuildData gives the fallback value read when an adjudicated value is blank.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Linq;
using System.Windows;
using MDSQCT.DataModel;
using MDSQCT.HelperClasses;

namespace MDSQCT.Modules
{
    /// <summary>
    /// Holds no state; every value read or changed lives in the Review passed by reference.
    /// </summary>
    public class MDSInference
    {
        /// <summary>
        /// Fires the rules of every variable in Mskipvars, each as its own trigger. It passes
        /// maintainDisableIFDisabled true, fireruleonce true and clear option "2". Under these
        /// settings a flag that is already disabled stays disabled, SIMPLE rules do not cascade,
        /// and FIRE rules go to their forwarding branch instead of the checklist branch.
        /// </summary>
        public static void EvaluateRules (ref Review myRevAssess, bool clearvalues, int columntochange)
        {
            string varname = "";
            // The rules change only Mvars1 entries and never Mskipvars, so this enumeration is not
            // changed while it runs.
            foreach (KeyValuePair<string, ClsRules> pair in myRevAssess.Mskipvars)
            {
                varname = pair.Key;
                FireVariableRules(ref myRevAssess, varname, clearvalues, columntochange, true, true, varname, "2");
            }
        }

        /// <summary>
        /// Applies each rule of variablename in list order. columntochange 1 works on origval and
        /// changes no flags; 2 sets only disabled_qa; 3 and 4 work on ajudval and disabled. When
        /// true, maintainDisableIFDisabled keeps a flag that is already true. The value of
        /// triggervariablename drives CHECKRULE rules. With clearcheckoption "2", a blank trigger
        /// value is not replaced by BuildData, and blank checklist items take part in clearing.
        /// </summary>
        public static void FireVariableRules(ref Review myRevAssess, string variablename, bool clearvalues, int columntochange, bool maintainDisableIFDisabled, bool fireruleonce, string triggervariablename, string clearcheckoption)
        {
            int x;
            int y;
            string val = "";
            string oper;
            string rightside;
            string cond;
            string newval = "";
            bool evaluate = false;
            bool skip;
            bool C9999_skip;
            bool all_blank;
            bool clear_checkbox;
            string oval = "";
            string curvar;
            string checklistvarname = "";
            string rvalue = "";
            ClsRule krule = new ClsRule();
            ClsLogic klogic = new ClsLogic();
            clear_checkbox = false;
            // Action variables without rules of their own have nothing to fire.
            if (!myRevAssess.Mskipvars.TryGetValue(variablename, out ClsRules rule))
            {
                return;
            }
            evaluate = false;
            try
            {
                // Later rules see the flags and values changed by earlier rules and by the
                // recursive calls those rules made.
                for (x = 0; x <= rule.rules.Count - 1; x++)
                {
                    krule = (ClsRule)rule.rules[x];
                    ArrayList templogics = krule.rule;
                    switch (krule.rule_type)
                    {
                        case "SIMPLE":
                        case "READONLY":
                            for (y = 0; y <= templogics.Count - 1; y++)
                            {
                                klogic = (ClsLogic)templogics[y];
                                val = klogic.left_side;
                                // "ALWAYS" makes the logic entry true without reading any
                                // variable.
                                if (val == "ALWAYS")
                                {
                                    evaluate = true;
                                }
                                else
                                {
                                    // The adjudicated value is used first. If it is blank,
                                    // BuildData falls back to origval, but only when the variable
                                    // has no reason.
                                    newval = myRevAssess.Mvars1[val].ajudval;
                                    val = newval;
                                    if (val.Trim() == string.Empty)
                                    {
                                        val = BuildData(myRevAssess.Mvars1[klogic.left_side].reason, myRevAssess.Mvars1[klogic.left_side].origval, "", myRevAssess.Mvars1[klogic.left_side].ajudval, myRevAssess.Mvars1[klogic.left_side].matchcnt);
                                    }
                                    // A blank value is compared as "@", so a right side of "@"
                                    // with "=" is true exactly when the variable has no value.
                                    if ((val == string.Empty) || (val == "@"))
                                    {
                                        val = "@";
                                    }
                                    oper = klogic.zoperator;
                                    rightside = klogic.right_side;
                                    cond = klogic.condition;
                                    // A right side without ";" is one value, compared whole, with
                                    // case and surrounding spaces ignored.
                                    if (!rightside.Contains(";"))
                                    {
                                        if (oper == "=")
                                        {
                                            if (val.Trim().ToUpperInvariant() == rightside.Trim().ToUpperInvariant())
                                            {
                                                evaluate = true;
                                            }
                                            else
                                            {
                                                evaluate = false;
                                            }
                                        }
                                        else if (oper == "<>")
                                        {
                                            if (val.Trim().ToUpperInvariant() != rightside.Trim().ToUpperInvariant())
                                            {
                                                evaluate = true;
                                            }
                                            else
                                            {
                                                evaluate = false;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (oper == "=")
                                        {
                                            // A right side with ";" is a list, and membership is
                                            // tested by searching for value plus ";". For example,
                                            // "1;2;" contains "2;", so val "2" with "=" is true.
                                            if (rightside.Trim().ToUpperInvariant().Contains(val.Trim().ToUpperInvariant() + ";"))
                                            {
                                                evaluate = true;
                                            }
                                            else
                                            {
                                                evaluate = false;
                                            }
                                        }
                                        else if (oper == "<>")
                                        {
                                            if (!rightside.Trim().ToUpperInvariant().Contains(val.Trim().ToUpperInvariant() + ";"))
                                            {
                                                evaluate = true;
                                            }
                                            else
                                            {
                                                evaluate = false;
                                            }
                                        }
                                    }
                                    // AND stops at the first false entry and OR at the first true
                                    // one; any other condition goes on to the next entry. When no
                                    // break happens, the last entry evaluated decides. For
                                    // example, with A=1 AND and then B=0, a false A stops the loop
                                    // with the rule false.
                                    if (cond == "AND")
                                    {
                                        if (evaluate == false)
                                        {
                                            break;
                                        }
                                    }
                                    else if (cond == "OR")
                                    {
                                        if (evaluate != false)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                            // READONLY rules never clear values or recurse. They only set
                            // invalid_values or read_only on their action variables.
                            if (krule.rule_type == "READONLY")
                            {
                                ArrayList variables = krule.action_varibles;
                                for (y = 0; y <= variables.Count - 1; y++)
                                {
                                    ClsVariables kvariable = (ClsVariables)variables[y];
                                    // An action name of the form "value|name", such as "9|A1",
                                    // stores "9" as the invalid_values of A1 instead of changing
                                    // read_only.
                                    if (kvariable.name.Contains( "|"))
                                    {
                                        checklistvarname = kvariable.name.Substring(kvariable.name.IndexOf( "|") + 1);
                                        rvalue = kvariable.name.Substring(0, kvariable.name.IndexOf( "|"));
                                        myRevAssess.Mvars1[checklistvarname].invalid_values = rvalue;
                                    }
                                    else
                                    {
                                        // read_only follows the rule result both ways, so a false
                                        // rule also turns it off.
                                        myRevAssess.Mvars1[kvariable.name].read_only = evaluate;
                                    }
                                }
                            }
                            else
                            {
                                ArrayList variables = krule.action_varibles;
                                for (y = 0; y <= variables.Count - 1; y++)
                                {
                                    ClsVariables kvariable = (ClsVariables)variables[y];
                                    // Each empty branch leaves a flag that is already true
                                    // untouched when maintainDisableIFDisabled is set. Otherwise
                                    // the flag takes the rule result. Column 1 changes no flag.
                                    if (columntochange == 2)
                                    {
                                        if ((myRevAssess.Mvars1[kvariable.name].disabled_qa == true) && (maintainDisableIFDisabled == true))
                                        {
                                        }
                                        else
                                        {
                                            myRevAssess.Mvars1[kvariable.name].disabled_qa = evaluate;
                                        }
                                    }
                                    else if (columntochange == 3)
                                    {
                                        if ((myRevAssess.Mvars1[kvariable.name].disabled == true) && (maintainDisableIFDisabled == true))
                                        {
                                        }
                                        else
                                        {
                                            myRevAssess.Mvars1[kvariable.name].disabled = evaluate;
                                        }
                                    }
                                    else if (columntochange == 4)
                                    {
                                        if ((myRevAssess.Mvars1[kvariable.name].disabled == true) && (maintainDisableIFDisabled == true))
                                        {
                                        }
                                        else
                                        {
                                            myRevAssess.Mvars1[kvariable.name].disabled = evaluate;
                                        }
                                    }
                                    // Values are cleared only when the caller asks for it and the
                                    // rule came out true.
                                    if ((clearvalues == true) && (evaluate == true))
                                    {
                                        if (columntochange == 1)
                                        {
                                            // In a column 1 call oval is never assigned, because
                                            // only the column 3 and 4 branches set it. So origval
                                            // is set to the empty string here.
                                            myRevAssess.Mvars1[kvariable.name].origval = oval;
                                        }
                                        else if (columntochange == 3)
                                        {
                                            // The adjudicated value becomes empty when the
                                            // variable had neither an original value nor a reason,
                                            // and "@" otherwise. For example, origval "2" gives
                                            // "@".
                                            if ((myRevAssess.Mvars1[kvariable.name].origval == string.Empty) && (myRevAssess.Mvars1[kvariable.name].reason == string.Empty))
                                            {
                                                oval = string.Empty;
                                            }
                                            else
                                            {
                                                oval = "@";
                                            }
                                            myRevAssess.Mvars1[kvariable.name].ajudval = oval;
                                        }
                                        else if (columntochange == 4)
                                        {
                                            if ((myRevAssess.Mvars1[kvariable.name].origval == string.Empty) && (myRevAssess.Mvars1[kvariable.name].reason == string.Empty))
                                            {
                                                oval = string.Empty;
                                            }
                                            else
                                            {
                                                oval = "@";
                                            }
                                            myRevAssess.Mvars1[kvariable.name].ajudval = oval;
                                        }
                                        // The cascade into the cleared variable's own rules
                                        // happens only when the caller did not ask to keep
                                        // disabled flags. The recursive call then passes true, so
                                        // it keeps them.
                                        if (maintainDisableIFDisabled == false)
                                        {
                                            FireVariableRules(ref myRevAssess, kvariable.name, clearvalues, columntochange, true, fireruleonce, kvariable.name, clearcheckoption);
                                        }
                                    }
                                }
                            }
                            break;
                        case "CHECKRULE":
                        case "FIRE":
                        default:
                            // CHECKRULE rules always take this branch. FIRE and any other rule
                            // type take it only when fireruleonce is false, which EvaluateRules
                            // never passes.
                            if ((krule.rule_type == "CHECKRULE") || (fireruleonce == false))
                            {
                                // The trigger's value is read from the column being changed:
                                // origval for 1, ajudval for 3 and 4.
                                if (columntochange == 1)
                                {
                                    val = myRevAssess.Mvars1[triggervariablename].origval;
                                }
                                else if (columntochange == 3)
                                {
                                    val = myRevAssess.Mvars1[triggervariablename].ajudval;
                                    // With option "2" a blank ajudval stays blank, so the
                                    // blank-trigger branch below can handle it instead of the
                                    // BuildData fallback.
                                    if (clearcheckoption != "2")
                                    {
                                        if (val.Trim() == string.Empty)
                                        {
                                            val = BuildData(myRevAssess.Mvars1[triggervariablename].reason, myRevAssess.Mvars1[triggervariablename].origval, "", myRevAssess.Mvars1[triggervariablename].ajudval, myRevAssess.Mvars1[triggervariablename].matchcnt);
                                        }
                                    }
                                }
                                else if (columntochange == 4)
                                {
                                    val = myRevAssess.Mvars1[triggervariablename].ajudval;
                                    if (clearcheckoption != "2")
                                    {
                                        if (val.Trim() == string.Empty)
                                        {
                                            val = BuildData(myRevAssess.Mvars1[triggervariablename].reason, myRevAssess.Mvars1[triggervariablename].origval, "", myRevAssess.Mvars1[triggervariablename].ajudval, myRevAssess.Mvars1[triggervariablename].matchcnt);
                                        }
                                    }
                                }
                                // A trigger value of "1" clears the other items in the rule's
                                // action list.
                                if (val == "1")

                                {
                                    skip = false;
                                    ArrayList variables = krule.action_varibles;
                                    for (y = 0; y <= variables.Count - 1; y++)
                                    {
                                        ClsVariables kvariable = (ClsVariables)variables[y];
                                        // skip becomes true when the action list holds the trigger
                                        // itself with the "C|" prefix. When skip is true, every
                                        // other item in the list is cleared regardless of its
                                        // value.
                                        if (("C|" + triggervariablename) == kvariable.name)
                                        {
                                            skip = true;
                                        }
                                    }
                                    for (y = 0; y <= variables.Count - 1; y++)
                                    {
                                        ClsVariables kvariable = (ClsVariables)variables[y];
                                        curvar = kvariable.name;
                                        C9999_skip = false;
                                        // A "C|" prefix is removed before lookup, and the item is
                                        // marked to be cleared whenever the trigger is "1".
                                        if (curvar.Substring(0, 2) == "C|")
                                        {
                                            curvar = curvar.Substring(2);
                                            C9999_skip = true;
                                        }
                                        if (columntochange == 1)
                                        {
                                            val = myRevAssess.Mvars1[curvar].origval;
                                        }
                                        else if (columntochange == 3)
                                        {
                                            val = myRevAssess.Mvars1[curvar].ajudval;
                                        }
                                        else if (columntochange == 4)
                                        {
                                            val = myRevAssess.Mvars1[curvar].ajudval;
                                        }
                                        // The trigger is never cleared by its own rule.
                                        if (curvar == triggervariablename)
                                        {

                                        }

                                        else if (((clearcheckoption == "2") && (skip == false) && (C9999_skip == false) && ((val == string.Empty) || (val == "@"))) || ((skip == false) && (C9999_skip == true)) || skip == true)
                                        {
                                            // Reached when skip is true, when the item had a "C|"
                                            // prefix, or, under option "2", when a plain item is
                                            // blank or "@". For example, with no "C|" entries and
                                            // option "2", an item holding "1" is left alone and a
                                            // blank item becomes "0".
                                            myRevAssess.Mvars1[curvar].checklist_status = "U";
                                            if (columntochange == 1)
                                            {
                                                myRevAssess.Mvars1[curvar].origval = "0";
                                            }
                                            else if (columntochange == 3)
                                            {
                                                // In column 3, a plain item with empty ajudval and
                                                // origval "1" takes its original value and status
                                                // "C" instead of "0", unless skip is true. Column 4
                                                // below applies the same step without the "C|"
                                                // exclusion.
                                                if ((skip == false) && (myRevAssess.Mvars1[curvar].ajudval == string.Empty) && (myRevAssess.Mvars1[curvar].origval == "1") && (C9999_skip == false))
                                                {
                                                    myRevAssess.Mvars1[curvar].ajudval = myRevAssess.Mvars1[curvar].origval;
                                                    myRevAssess.Mvars1[curvar].checklist_status = "C";
                                                }
                                                else
                                                {
                                                    myRevAssess.Mvars1[curvar].ajudval = "0";
                                                }
                                            }
                                            else if (columntochange == 4)
                                            {
                                                if ((skip == false) && (myRevAssess.Mvars1[curvar].ajudval == string.Empty) && (myRevAssess.Mvars1[curvar].origval == "1"))
                                                {
                                                    myRevAssess.Mvars1[curvar].ajudval = myRevAssess.Mvars1[curvar].origval;
                                                    myRevAssess.Mvars1[curvar].checklist_status = "C";
                                                }
                                                else
                                                {
                                                    myRevAssess.Mvars1[curvar].ajudval = "0";
                                                }
                                            }
                                            // The changed item's own rules are fired with
                                            // fireruleonce true, so its dependents are updated
                                            // too.
                                            FireVariableRules(ref myRevAssess, curvar, clearvalues, columntochange, true, true, curvar, clearcheckoption);
                                        }
                                    }
                                }
                                else if ((clearcheckoption == "2") && ((val == string.Empty) || (val == "@") || (val == "0")))
                                {
                                    // Under option "2", a blank, "@" or "0" trigger either fills
                                    // the blank items of the list or resets the whole list,
                                    // depending on whether any item is checked.
                                    ArrayList variables = krule.action_varibles;
                                    all_blank = false;
                                    clear_checkbox = false;
                                    for (y = 0; y <= variables.Count - 1; y++)
                                    {
                                        ClsVariables kvariable = (ClsVariables)variables[y];
                                        curvar = kvariable.name;
                                        // Here the "C|" prefix is only removed; it sets no flag.
                                        if (curvar.Substring(0, 2) == "C|")
                                        {
                                            curvar = curvar.Substring(2);
                                        }
                                        if (columntochange == 1)
                                        {
                                            if (myRevAssess.Mvars1[curvar].origval == "1")
                                            {
                                                clear_checkbox = true;
                                            }
                                        }
                                        else if (columntochange == 3)
                                        {
                                            // An empty ajudval over origval "1" first takes that
                                            // value with status "C", so an item that was
                                            // originally checked counts as checked.
                                            if ((myRevAssess.Mvars1[curvar].ajudval == string.Empty) && (myRevAssess.Mvars1[curvar].origval == "1"))
                                            {
                                                myRevAssess.Mvars1[curvar].ajudval = myRevAssess.Mvars1[curvar].origval;
                                                myRevAssess.Mvars1[curvar].checklist_status = "C";
                                            }
                                            if (myRevAssess.Mvars1[curvar].ajudval == "1")
                                            {
                                                clear_checkbox = true;
                                            }
                                        }
                                        else if (columntochange == 4)
                                        {
                                            if ((myRevAssess.Mvars1[curvar].ajudval == string.Empty) && (myRevAssess.Mvars1[curvar].origval == "1"))
                                            {
                                                myRevAssess.Mvars1[curvar].ajudval = myRevAssess.Mvars1[curvar].origval;
                                                myRevAssess.Mvars1[curvar].checklist_status = "C";
                                            }
                                            if (myRevAssess.Mvars1[curvar].ajudval == string.Empty)
                                            {
                                                all_blank = true;
                                            }
                                            if (myRevAssess.Mvars1[curvar].ajudval == "1")
                                            {
                                                clear_checkbox = true;
                                            }
                                        }
                                    }
                                    // When at least one item is checked, only blank or "@" items
                                    // are set to "0" with status "U". For example, A "1", B "" and
                                    // C "@" leave A as is and set B and C to "0".
                                    if (clear_checkbox == true)
                                    {
                                        for (y = 0; y <= variables.Count - 1; y++)
                                        {
                                            ClsVariables kvariable = (ClsVariables)variables[y];
                                            curvar = kvariable.name;
                                            if (curvar.Substring(0, 2) == "C|")
                                            {
                                                curvar = curvar.Substring(2);
                                            }
                                            if (columntochange == 1)
                                            {
                                                val = myRevAssess.Mvars1[curvar].origval;
                                            }
                                            else if (columntochange == 3)
                                            {
                                                val = myRevAssess.Mvars1[curvar].ajudval;
                                            }
                                            else if (columntochange == 4)
                                            {
                                                val = myRevAssess.Mvars1[curvar].ajudval;
                                            }
                                            if ((val == string.Empty) || (val == "@"))
                                            {
                                                if (columntochange == 1)
                                                {
                                                    myRevAssess.Mvars1[curvar].origval = "0";
                                                }
                                                else if (columntochange == 3)
                                                {
                                                    myRevAssess.Mvars1[curvar].ajudval = "0";
                                                }
                                                else if (columntochange == 4)
                                                {
                                                    myRevAssess.Mvars1[curvar].ajudval = "0";
                                                }
                                                myRevAssess.Mvars1[curvar].checklist_status = "U";
                                                FireVariableRules(ref myRevAssess, curvar, clearvalues, columntochange, true, true, curvar, clearcheckoption);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // When no item is checked, every item is reset with status
                                        // "B": origval "0" in column 1, ajudval "@" in column 3
                                        // and "0" in column 4.
                                        for (y = 0; y <= variables.Count - 1; y++)
                                        {
                                            ClsVariables kvariable = (ClsVariables)variables[y];
                                            curvar = kvariable.name;
                                            if (curvar.Substring(0, 2) == "C|")
                                            {
                                                curvar = curvar.Substring(2);
                                            }
                                            if (columntochange == 1)
                                            {
                                                myRevAssess.Mvars1[curvar].origval = "0";
                                            }
                                            else if (columntochange == 3)
                                            {
                                                myRevAssess.Mvars1[curvar].ajudval = "@";
                                            }
                                            else if (columntochange == 4)
                                            {
                                                myRevAssess.Mvars1[curvar].ajudval = "0";
                                            }
                                            myRevAssess.Mvars1[curvar].checklist_status = "B";
                                            FireVariableRules(ref myRevAssess, curvar, clearvalues, columntochange, true, true, curvar, clearcheckoption);
                                        }
                                    }
                                }
                            }
                            else if ((krule.rule_type == "FIRE") || (fireruleonce == false))
                            {
                                ArrayList variables = krule.action_varibles;
                                for (y = 0; y <= variables.Count - 1; y++)
                                {
                                    ClsVariables kvariable = (ClsVariables)variables[y];
                                    curvar = kvariable.name;
                                    FireVariableRules(ref myRevAssess, curvar, clearvalues, columntochange, maintainDisableIFDisabled, fireruleonce, curvar, clearcheckoption);
                                }
                            }
                            break;
                    }
                }
            }
            catch (Exception myException)
            {
                // Any exception, such as a name missing from Mvars1, stops the remaining rules of
                // this variable and shows one message box. Each recursive call has its own
                // handler, so a failure deep in the cascade stops only that level.
                Share.ShowMessageBox("Could not fire rules: " + myException.Message, "FireVariableRules Error", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Gives the value to compare when an adjudicated value is blank: the trimmed origval when
        /// reason is empty, otherwise an empty string.
        /// </summary>
        public static string BuildData(string reason, string origval, string reabval, string adjudval, int matchcnt)
        {
            string tmpval = string.Empty;
            try
            {
                // A null reason becomes "" after concatenation, so it counts as empty.
                if ((reason + string.Empty == string.Empty))
                {
                    tmpval = origval.Trim();
                }
                else
                {
                    tmpval = string.Empty;
                }
                return tmpval;
            }
            catch
            {
                // An exception, such as Trim on a null origval, returns the empty string.
                return tmpval;
            }
        }
    }
}
