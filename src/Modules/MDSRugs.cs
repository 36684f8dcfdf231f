/*
 * Computes nursing-home RUG payment groups by passing fixed-width assessment records to native
 * calculator libraries and turning their results into display strings. DoRUGS is the entry point
 * and picks a path by type. "SWB" and "MDS" records go through DoRUGSSWB or DoRUGSMDS, which
 * choose a model and CMI set from the assessment reference date that GetARD extracts, then run the
 * native calculation twice, once for the Medicare object and once for the state object. Every
 * other type goes through DoRUGsMDS30. That method loads a 72-value CMI set through GetCMISet30,
 * calls the RUG-IV library once, and builds a text report. No state is kept between calls;
 * everything flows through parameters, ref arguments and the result objects.
 */
using System;
using System.Windows;
using System.Text;
using System.Data;
using System.Data.OleDb;
using System.Globalization;
using MDSQCT.HelperClasses;

namespace MDSQCT.Modules
{
    /// <summary>
    /// Holds no fields. It pairs three native entry points (RugIV.dll, Rug520.dll and R520_s.dll)
    /// with static wrappers that validate record length, choose calculation parameters, marshal
    /// buffers and copy results back. For every native call, the numeric results come back through
    /// ref arguments and the text results through StringBuilder buffers.
    /// </summary>
    public class MDSRugs
    {
        /// <summary>
        /// Calc MDS 3.0 RUGs
        /// </summary>
        [System.Runtime.InteropServices.DllImport("RugIV.dll", EntryPoint = "_RugCalcIV@176", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern long RugCalcIV(
            string sMdsRecord,
            string sRehabType,
            string sModel,
            ref Double nCmiArray,
            ref long l_Mcare_short_stay,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
            StringBuilder sAI_code, //out
            ref long i_adl_tot,
            ref long l_depression,
            ref long l_rnursing_cnt,
            ref long i_ext_serv_level,
            ref long l_sp_high_cond,
            ref long l_sp_low_cond,
            ref long l_cog_impair,
            ref long l_beh_sympt,
            ref long l_ext_serv,
            ref Double n_tot_rehab_min,
            ref long i_tot_rehab_days,
            ref long i_rehab_type_5days,
            ref long i_rehab_type_3days,
            ref Double n_avg_rehab_min,
            ref long l_rehab_ultra,
            ref long l_rehab_very,
            ref long l_rehab_high,
            ref long l_rehab_medium,
            ref long l_rehab_low,
            ref long l_special_high,
            ref long l_special_low,
            ref long l_clin_complex,
            ref long l_beh_cog,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
            StringBuilder sRugHier,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
                StringBuilder sRugMax,
            ref long nRugHier,
            ref long nRugMax,
            ref Double nCmiValueHier,
            ref Double nCmiValueMax,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
            StringBuilder sRugHier_NT,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
                StringBuilder sRugMax_NT,
            ref long nRugHier_NT,
            ref long nRugMax_NT,
            ref Double nCmiValueHier_NT,
            ref Double nCmiValueMax_NT,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
            StringBuilder sRugsVersion,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
                StringBuilder sDllVersion,
            ref long lError);

        /// <summary>
        /// Calc MDS RUGs
        /// </summary>
        [System.Runtime.InteropServices.DllImport("Rug520.dll", EntryPoint = "_RugCalc@64", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern short RugCalc(
            string sMdsRecord,
            string sRehabType,
            string sModel,
            int iQuarterlyFlag,
            ref double nCmiArray,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
                StringBuilder sRugHier,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
                StringBuilder sRugMax,
            ref int iRugHier,
            ref int iRugMax,
            ref double nCmiValueHier,
            ref double nCmiValueMax,
            ref int iAdlSum,
            ref int iCpsCode,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
                StringBuilder sRugsVersion,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
                StringBuilder sDllVersion,
            ref int iError);

        /// <summary>
        /// Calc SWB RUGs
        /// </summary>
        [System.Runtime.InteropServices.DllImport("R520_s.dll", EntryPoint = "_RugCalc@60", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern short RugCalcSWB(
            string sMdsRecord,
            string sRehabType,
            string sModel,
            ref double nCmiArray,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
                    StringBuilder sRugHier,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
                    StringBuilder sRugMax,
            ref int iRugHier,
            ref int iRugMax,
            ref double nCmiValueHier,
            ref double nCmiValueMax,
            ref int iAdlSum,
            ref int iCpsCode,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
                    StringBuilder sRugsVersion,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
                    StringBuilder sDllVersion,
            ref int iError);

        /// <summary>
        /// Do rugs as selected. thetype selects the rug version.
        /// </summary>
        public static void DoRUGS(string thetype, string urban_or_rural, string datastring, ref string rug_value, ref string model_used, bool doflip, string dictconn, ref string adl_score, ref string details_list)
        {
            // All four result objects are created up front so every variable is assigned. The SWB
            // and MDS branches then create fresh objects before filling them, so no values carry
            // over from an earlier use.
            ClsRUGs medirug = new();
            ClsRUGs staterug = new();
            ClsRUGs_SWB medirug_swb = new();
            ClsRUGs_SWB staterug_swb = new();
            string rugcheckvalue = string.Empty;

            // Any exception thrown while the chosen path runs ends here and turns rug_value into
            // "ERROR". One example is the three-character slice below when AssessmentRUG is
            // shorter than three characters.
            try
            {
                // details_list is cleared first so that text from an earlier call never survives.
                // Only the MDS 3.0 path writes a new report into it.
                details_list = string.Empty;
                // The type decides the path. "SWB" and "MDS" fill the two result objects through
                // the older libraries and take rug_value from them, and any other value goes
                // through the MDS 3.0 calculation, which fills rug_value, adl_score and details_list.
                if (thetype == "SWB")
                {
                    // On the SWB and MDS paths, rug_value is "N/A" when the data string is empty,
                    // "ERROR" when an exception occurs, and otherwise the calculated group read
                    // through rugcheckvalue.
                    if (datastring == string.Empty)
                    {
                        rug_value = "N/A";
                    }
                    else
                    {
                        // DoRUGSSWB fills both objects, but its bool result is not checked here.
                        // Success is read from whether the object's AssessmentRUG ended up
                        // non-empty.
                        medirug_swb = new ClsRUGs_SWB();
                        staterug_swb = new ClsRUGs_SWB();
                        DoRUGSSWB(datastring, ref medirug_swb, ref staterug_swb, urban_or_rural, ref model_used, doflip, dictconn);
                        // DoRUGSSWB assigns AssessmentRUG only on success, as the RUG code
                        // followed by the library version text. For example, a code "XYZ" with
                        // version "12" gives "XYZ12", which is cut to "XYZ". When the field is
                        // null or empty, rug_value keeps the value the caller passed in. On this
                        // SWB path the Medicare-side object supplies the value.
                        if(!string.IsNullOrEmpty(medirug_swb.AssessmentRUG))
                        {
                            // The range [..3] throws ArgumentOutOfRangeException when the string
                            // has fewer than three characters. The catch below then reports
                            // "ERROR". A five-space default becomes three spaces.
                            rugcheckvalue = medirug_swb.AssessmentRUG[..3];
                            rug_value = rugcheckvalue;
                        }
                        medirug_swb = null;
                        staterug = null;
                    }
                }
                else if (thetype == "MDS")
                {
                    if (string.IsNullOrEmpty(datastring))
                    {
                        rug_value = "N/A";
                    }
                    else
                    {
                        medirug = new ClsRUGs();
                        staterug = new ClsRUGs();
                        DoRUGSMDS(datastring, ref medirug, ref staterug, urban_or_rural, ref model_used, doflip, dictconn);
                        // Unlike the SWB branch, the MDS branch reads the state-side object's
                        // AssessmentRUG. That value comes from the second native run in DoRUGSMDS.
                        if(!string.IsNullOrEmpty(staterug.AssessmentRUG))
                        {
                            rugcheckvalue = staterug.AssessmentRUG[..3];
                            rug_value = rugcheckvalue;
                        }
                        medirug = null;
                        staterug = null;
                    }
                }
                else
                {
                    // Only an exact empty string short-circuits to "N/A" here. Any other value,
                    // including the type strings "MDS30" or "SWB30" paired with real data, goes to
                    // DoRUGsMDS30.
                    if (datastring == string.Empty)
                    {
                        rug_value = "N/A";
                    }
                    else
                    {
                        // The bool result is ignored. On a length mismatch or an lError of 3,
                        // rug_value keeps its incoming value. Only an exception from the native
                        // call sets it to "ERROR", and that comes from DoRUGsMDS30 itself.
                        DoRUGsMDS30(ref datastring, urban_or_rural, dictconn, ref rug_value, ref adl_score, ref details_list, thetype);
                    }
                }
            }
            catch
            {
                rug_value = "ERROR";
            }
        }

        /// <summary>
        /// Get ARD
        /// </summary>
        public static string GetARD(string thetype, string locdatastring)
        {
            string treason = string.Empty;
            string tard = string.Empty;


            // SWB records recognize fewer reason codes than the MDS table below. A code outside
            // the listed values leaves tard empty, and the method returns the empty string.
            if (thetype == "SWB")
            {
                // The two-character code at zero-based offset 259 decides where the date is read.
                // For example, "09" reads eight characters starting at offset 369. Substring
                // throws ArgumentOutOfRangeException if the record is too short; both callers run
                // this inside a try.
                treason = locdatastring.Substring(259, 2).Trim();
                if (treason == "00" || treason == "11")
                {
                    tard = locdatastring.Substring(360, 8).Trim();
                }
                else if (treason == "06" || treason == "07")
                {
                    tard = locdatastring.Substring(894, 8).Trim();
                }
                else if (treason == "09")
                {
                    tard = locdatastring.Substring(369, 8).Trim();
                }
                // Only a full eight-character trimmed value is passed to DateFormat, which per the
                // comment yields mm/dd/yyyy. A shorter value is returned trimmed but not
                // reformatted, and the callers' date parsing then treats it as unusable or falls
                // back.
                if (tard.Length == 8)
                {
                    //mm/dd/yyyy
                    tard = MDSQCT.HelperClasses.Share.DateFormat(tard);
                }
            }
            else
            {
                treason = locdatastring.Substring(259, 2).Trim();
                // The MDS table maps the same three offsets (360, 894 and 369) but accepts a
                // larger set of reason codes for each.
                if (treason == "00" || treason == "01" || treason == "02" || treason == "03" || treason == "04" || treason == "05" || treason == "10")
                {
                    tard = locdatastring.Substring(360, 8).Trim();
                }
                else if (treason == "06" || treason == "07" || treason == "08")
                {
                    tard = locdatastring.Substring(894, 8).Trim();
                }
                else if (treason == "09")
                {
                    tard = locdatastring.Substring(369, 8).Trim();
                }
                if (tard.Length == 8)
                {
                    //mm/dd/yyyy
                    tard = MDSQCT.HelperClasses.Share.DateFormat(tard);
                }
            }

            return tard;
        }
        /// <summary>
        /// MDS 3.0 RUG'S
        /// </summary>
        public static bool DoRUGsMDS30(ref string sStringIn, string rural_urban, string dictconn, ref string rug_value, ref string adl_score, ref string details_list, string thetype)
        {
            string retval = string.Empty;
            string iolddatastring = string.Empty;
            string l_Mcare_short_stay;
            string sMdsRecord;
            // The CMI set is 72 doubles. GetCMISet30 returns an all-zero array when the database
            // lookup fails, so a missing set produces an array of zeros instead of an exception.
            double[] rug30cmi = new double[72];
            rug30cmi = GetCMISet30(rural_urban, dictconn, thetype);
            string srehabtype = string.Empty;
            string smdsrecord = string.Empty;
            // The model passed to RugCalcIV is fixed at "66". The report below lists 48, 57 and 66
            // as the possible models.
            string smodel = "66";
            long l_mcare_short_stay = 0;
            // Each text output is a StringBuilder so the native call can write into it. The
            // strings are read back with ToString after the call.
            StringBuilder sAI_code = new StringBuilder("   ");
            long i_adl_tot = 0;
            long l_depression = 0;
            long l_rnursing_cnt = 0;
            long i_ext_serv_level = 0;
            long l_sp_high_cond = 0;
            long l_sp_low_cond = 0;
            long l_cog_impair = 0;
            long l_beh_sympt = 0;
            long l_ext_serv = 0;
            double n_tot_rehab_min = 0;
            long i_tot_rehab_days = 0;
            long i_rehab_type_5days = 0;
            long i_rehab_type_3days = 0;
            double n_avg_rehab_min = 0;
            long l_rehab_ultra = 0;
            long l_rehab_very = 0;
            long l_rehab_high = 0;
            long l_rehab_medium = 0;
            long l_rehab_low = 0;
            long l_special_high = 0;
            long l_special_low = 0;
            long l_clin_complex = 0;
            long l_beh_cog = 0;
            StringBuilder sRugHier = new StringBuilder("   ");
            long i_RugHier = 0;
            double n_CmiValueHier = 0;
            StringBuilder sRugMax = new StringBuilder("   ");
            long i_RugMax = 0;
            double n_CmiValueMax = 0;
            StringBuilder sRugHier_NT = new StringBuilder("   ");
            long i_RugHier_NT = 0;
            double n_CmiValueHier_NT = 0;
            StringBuilder sRugMax_NT = new StringBuilder("   ");
            long i_RugMax_NT = 0;
            double n_CmiValueMax_NT = 0;
            StringBuilder sRugsVersion = new StringBuilder("      ");
            StringBuilder sDllVersion = new StringBuilder("      ");
            // lError starts at zero. The native call overwrites it, and the value 3 is checked
            // after the call.
            long lError = 0;

            try
            {
                iolddatastring = sStringIn;
                if (!string.IsNullOrEmpty(iolddatastring))
                {
                    // Only lengths 3688 and 3690 are accepted. A 3690-character record is cut to
                    // Substring(0, 3688), its first 3688 characters. Any other length shows a
                    // message and returns false, leaving rug_value, adl_score and details_list as
                    // they were.
                    switch (iolddatastring.Length)
                    {
                        case 3688:
                        case 3690: //contains carri outy
                            if (iolddatastring.Length == 3690)
                            {
                                iolddatastring = iolddatastring.Substring(0, (3687 + 1));
                            }
                            break;
                        default:
                            MDSQCT.HelperClasses.Share.ShowMessageBox("The data string is not the correct length; therefore, RUGs cannot be calculated.", "MDS30 Rug Error", MessageBoxButton.OK, MessageBoxImage.Error);
                            return false;
                    }
                    // The native call and the later fixed-offset reads all use this trimmed copy.
                    // The caller's sStringIn is never changed, even though it is passed by ref.
                    smdsrecord = iolddatastring;
                    rug30cmi = GetCMISet30(rural_urban, dictconn, thetype);
                    // "MDS30" and "SWB30" send the rehab type "mcare"; every other type sends
                    // "mcar2". The same thetype test in GetCMISet30 picks the matching CMI set, so
                    // the two choices stay paired.
                    switch (thetype)
                    {
                        case "MDS30":
                        case "SWB30":
                            srehabtype = "mcare";
                            break;
                        default:
                            srehabtype = "mcar2";
                            break;
                    }
                    try
                    {
                        // Passing ref rug30cmi[0] hands the native code the address of the first
                        // array element, so it reads all 72 CMI values from there. The return
                        // value is not examined. Results arrive through the ref arguments and
                        // buffers, and failure status arrives through lError.
                        RugCalcIV(smdsrecord, srehabtype, smodel,
                            ref rug30cmi[0],
                            ref l_mcare_short_stay,
                            sAI_code,
                            ref i_adl_tot,
                            ref l_depression,
                            ref l_rnursing_cnt,
                            ref i_ext_serv_level,
                            ref l_sp_high_cond,
                            ref l_sp_low_cond,
                            ref l_cog_impair,
                            ref l_beh_sympt,
                            ref l_ext_serv,
                            ref n_tot_rehab_min,
                            ref i_tot_rehab_days,
                            ref i_rehab_type_5days,
                            ref i_rehab_type_3days,
                            ref n_avg_rehab_min,
                            ref l_rehab_ultra,
                            ref l_rehab_very,
                            ref l_rehab_high,
                            ref l_rehab_medium,
                            ref l_rehab_low,
                            ref l_special_high,
                            ref l_special_low,
                            ref l_clin_complex,
                            ref l_beh_cog,
                            sRugHier,
                            sRugMax,
                            ref i_RugHier,
                            ref i_RugMax,
                            ref n_CmiValueHier,
                            ref n_CmiValueMax,
                            sRugHier_NT,
                            sRugMax_NT,
                            ref i_RugHier_NT,
                            ref i_RugMax_NT,
                            ref n_CmiValueHier_NT,
                            ref n_CmiValueMax_NT,
                            sRugsVersion,
                            sDllVersion,
                            ref lError);
                    }
                    catch (Exception)
                    {
                        // Only a managed exception from the call itself lands here, for example a
                        // missing library or entry point. Both outputs are set to "ERROR", and
                        // details_list stays empty.
                        rug_value = "ERROR";
                        adl_score = "ERROR";
                        return false;
                    }
                }
                //assign various out variables
                adl_score = i_adl_tot + string.Empty;
                if (adl_score.Trim() == string.Empty)
                {
                    adl_score = "N/A";
                }
                // The code treats lError 3 as "not calculated for this assessment type". It writes
                // an explanation to details_list and returns false before rug_value is touched.
                if (lError == 3)
                {
                    details_list = "RUGS not calculated for this type of assessment.";
                    return false;
                }

                l_Mcare_short_stay = smdsrecord.Substring(3561, 3);
                sMdsRecord = smdsrecord.Substring(3567, 3);
                // rug_value takes the hierarchical character code exactly as the library wrote it,
                // with no trimming and no version suffix. This differs from the older paths, which
                // use the index-max code when the mode is "M".
                rug_value = sRugHier.ToString();

                // The report is one "label=value" line per output, each ending in "\n", in a fixed
                // order that matches the native parameter list. Doubles are formatted with the
                // current culture, so the decimal separator can vary by machine.
                retval = string.Empty;
                retval += "Rehab Type=" + srehabtype + "\n";
                retval += "RUG-IV model (48, 57, 66)=" + smodel.ToString() + "\n";
                retval += "Medicare short stay indicator=" + l_mcare_short_stay.ToString() + "\n";
                retval += "ADL score=" + i_adl_tot.ToString() + "\n";
                retval += "Depression indicator=" + l_depression.ToString() + "\n";
                retval += "Count of restorative nursing services=" + l_rnursing_cnt.ToString() + "\n";
                retval += "Level of extensive services=" + i_ext_serv_level.ToString() + "\n";
                retval += "Special care high condition present=" + l_sp_high_cond.ToString() + "\n";
                retval += "Special care low condition present=" + l_sp_low_cond.ToString() + "\n";
                retval += "Cognitive impairment indicator=" + l_cog_impair.ToString() + "\n";
                retval += "Behavior symptoms indicator=" + l_beh_sympt.ToString() + "\n";
                retval += "Extensive services category indicator=" + l_ext_serv.ToString() + "\n";
                retval += "Total rehab minutes=" + n_tot_rehab_min.ToString() + "\n";
                retval += "Total rehab days=" + i_tot_rehab_days.ToString() + "\n";
                retval += "Number therapy disciplines with 5 days=" + i_rehab_type_5days.ToString() + "\n";
                retval += "Number therapy disciplines with 3 days=" + i_rehab_type_3days.ToString() + "\n";
                retval += "Avg rehb mins per day for MCare short stay=" + n_avg_rehab_min.ToString() + "\n";
                retval += "Ultra high rehab category indicator=" + l_rehab_ultra.ToString() + "\n";
                retval += "Very high rehab category indicator=" + l_rehab_very.ToString() + "\n";
                retval += "High rehab category indicator=" + l_rehab_high.ToString() + "\n";
                retval += "Medium rehab category indicator=" + l_rehab_medium.ToString() + "\n";
                retval += "Low rehab category indicator=" + l_rehab_low.ToString() + "\n";
                retval += "Special care high category indicator=" + l_special_high.ToString() + "\n";
                retval += "Special care low category indicator=" + l_special_low.ToString() + "\n";
                retval += "Clinically complex category indicator=" + l_clin_complex.ToString() + "\n";
                retval += "Behav/cognition category indicator=" + l_beh_cog.ToString() + "\n";
                retval += "Hierarchical RUG (character code)=" + sRugHier?.ToString() + "\n";
                retval += "Hierarchical RUG (numeric code)=" + i_RugHier.ToString() + "\n";
                retval += "Hierarchical RUG (CMI value)=" + n_CmiValueHier.ToString() + "\n";
                retval += "Index max RUG (character code)=" + sRugMax?.ToString() + "\n";
                retval += "Index max RUG (numeric code)=" + i_RugMax.ToString() + "\n";
                retval += "Index max RUG (CMI value)=" + n_CmiValueMax.ToString() + "\n";
                retval += "Hierarchical non-therapy RUG (character code)=" + sRugHier_NT?.ToString() + "\n";
                retval += "Hierarchical non-therapy RUG (numeric code)=" + i_RugHier_NT.ToString() + "\n";
                retval += "Hierarchical non-therapy RUG (CMI value)=" + n_CmiValueHier_NT.ToString() + "\n";
                retval += "Index max non-therapy RUG (character code)=" + sRugMax_NT?.ToString() + "\n";
                retval += "Index max non-therapy RUG (numeric code)=" + i_RugMax_NT.ToString() + "\n";
                retval += "Index max non-therapy RUG (CMI value)=" + n_CmiValueMax_NT.ToString() + "\n";
                retval += "RUG-IV model version=" + sRugsVersion?.ToString() + "\n";
                retval += "DLL version=" + sDllVersion?.ToString() + "\n";
                retval += "Error code=" + lError.ToString() + "\n";
                // details_list is replaced only when the whole run succeeds. Every early return
                // leaves it as DoRUGS cleared it.
                details_list = retval;
                return true;
            }
            catch (Exception except)
            {
                // An outer failure shows a message box and returns false without changing
                // rug_value. For example, an empty sStringIn skips the native call and then throws
                // at the fixed-offset Substring on an empty string.
                MDSQCT.HelperClasses.Share.ShowMessageBox("An error occurred in DoRUGs." + except.Message, "RUGs Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }

        /// <summary>
        /// Do SWB RUG assessment calc by MDSRecord string
        /// </summary>
        public static bool DoRUGSSWB(string sStringin, ref ClsRUGs_SWB MedicareRUG, ref ClsRUGs_SWB StateRUG, string rural_urban, ref string model_used, bool rugflip, string dictconn)
        {
            bool retval = false;
            // Dates are parsed with the en-US culture so that an ARD produced as mm/dd/yyyy reads
            // the same on any machine setting.
            CultureInfo r_culture = new CultureInfo("en-us", true);
            string stateruout = string.Empty;
            string ardvalue = string.Empty;
            string rm;
            string gm;
            string glob_c;
            string glob_c1;
            string glob_m;
            string glob_n;
            string model1 = string.Empty;
            string model2 = string.Empty;
            string timerrate;
            string examtype;
            double[] cmi_set = new double[58];
            double pcmi;
            double cmi;
            short rugv;
            int nRugHier;
            int nRugMax;
            StringBuilder sRugHier;
            StringBuilder sRugMax;
            // Five spaces is the placeholder AssessmentRUG value used when no RUG code is chosen.
            // DoRUGS later cuts it to three spaces.
            string dorug = "     ";
            string rehabtype;
            StringBuilder sRugsVersion;
            StringBuilder sDllVersion;
            int iAdlSum;
            int iCpsCode;
            // iError starts at -1, and only values above zero count as failures. A library that
            // leaves it untouched therefore counts as success.
            int iError = -1;
            bool medirugbool;
            bool statebool;
            string cmisetname = string.Empty;
            string cmisetcode = string.Empty;
            DateTime ard;
            ard = new DateTime();
            sRugHier = new StringBuilder("   ");
            sRugMax = new StringBuilder("   ");
            nRugHier = 0;
            nRugMax = 0;
            pcmi = 0;
            cmi = 0;
            iAdlSum = 0;
            iCpsCode = 0;
            sRugsVersion = new StringBuilder("  ");
            sDllVersion = new StringBuilder("   ");
            dorug = "     ";

            try
            {
                // retval starts true. A length mismatch or a Medicare-side native error clears it.
                // It then gates both native runs and the final assignment of AssessmentRUG.
                retval = true;
                //make sure it's the right size
                if (sStringin.Length == 1812 || sStringin.Length == 1814)
                {
                    //in case the string includes carriage returns and line feeds
                    if (sStringin.Length == 1814)
                    {
                        // A 1814-character record is cut to its first 1812 characters,
                        // Substring(0, 1812). Both result objects then hold that trimmed record.
                        sStringin = sStringin.Substring(0, (1811 + 1));
                    }
                    MedicareRUG.MdsRecord = sStringin;
                    StateRUG.MdsRecord = sStringin;
                }
                else
                {
                    // After a length mismatch the method keeps going, deriving the ARD and codes,
                    // but retval is false, so neither native run happens. A record too short for
                    // the fixed offsets throws instead, and the catch below reports it.
                    MDSQCT.HelperClasses.Share.ShowMessageBox("The data string is not the correct length; therefore, RUGs cannot be calculated.", "RUGs Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    retval = false;
                }

                timerrate = sStringin.Substring(1224, 5);
                examtype = sStringin.Substring(2, 2);
                //determine the ARD
                ardvalue = GetARD("SWB", sStringin);
                // An empty ARD leaves the ARD fields on both objects unchanged. The TryParse below
                // then fails and the defaults apply.
                if (string.IsNullOrEmpty(ardvalue))
                {
                }
                else
                {
                    MedicareRUG.ARD = ardvalue;
                    StateRUG.ARD = ardvalue;
                }

                // The parsed value from TryParse is not used; the cut-off comparisons re-parse the
                // string. An ARD that cannot be parsed falls back to model "53" and CMI code
                // "C05".
                if (DateTime.TryParse(ardvalue, r_culture, DateTimeStyles.None, out ard))
                {
                    // TryParse uses en-US like ParseExact, which expects MM/dd/yyyy. An ARD that
                    // passes TryParse but is not in that exact form throws
                    // here, and the outer catch reports the failure.
                    if (DateTime.ParseExact(ardvalue + string.Empty, "MM/dd/yyyy", r_culture) <= DateTime.ParseExact("12/31/2005", "MM/dd/yyyy", r_culture))
                    {
                        // Date ranges for the Medicare run: 12/31/2005 or earlier gives "C01";
                        // 01/01/2006 through 09/30/2009 gives "C03"; later dates give "C05". For
                        // example, 06/15/2008 gives C03.
                        rm = "44";
                        glob_m = "M";
                        glob_c = "C01";
                    }
                    else
                    {
                        rm = "53";
                        glob_m = "M";
                        if (DateTime.ParseExact(ardvalue + string.Empty, "MM/dd/yyyy", r_culture) < DateTime.ParseExact("10/01/2009", "MM/dd/yyyy", r_culture))
                        {
                            glob_c = "C03";
                        }
                        else
                        {
                            glob_c = "C05";
                        }
                    }
                }
                else
                {
                    rm = "53";
                    glob_m = "M";
                    glob_c = "C05";
                }
                //set codes
                gm = "44";
                // The state-side settings are fixed and do not depend on the date. The state run
                // always uses model "44" (gm) with CMI code "C01" (glob_c1). Only the Medicare run
                // follows the ARD.
                glob_n = "M";
                glob_c1 = "C01";

                //reverse
                if (rugflip)
                {
                    // A flip swaps the Medicare CMI code between the oldest and newest sets: "C01"
                    // becomes "C05", and "C03" or "C05" becomes "C01". For example, an ARD of
                    // 06/15/2008 with doflip set goes from C03 to C01 and is then run as model 44.
                    if (glob_c == "C01")
                    {
                        glob_c = "C05";
                    }
                    else if (glob_c == "C03" || glob_c == "C05")
                    {
                        glob_c = "C01";
                    }
                }

                //set model
                if (glob_c == "C01")
                {
                    // The Medicare model is re-derived from the final CMI code, overwriting rm's
                    // date-based value so that a flipped code and its model always match.
                    // model_used reports only this Medicare model.
                    rm = "44";
                    model_used = "44";
                }
                else
                {
                    rm = "53";
                    model_used = "53";
                }

                // glob_n and glob_m are both set to "M" above, so statebool and medirugbool are
                // both true here.
                if (glob_n == "N")
                {
                    statebool = false;
                }
                else
                {
                    statebool = true;
                }
                if (glob_m == "N")
                {
                    medirugbool = false;
                }
                else
                {
                    medirugbool = true;
                }


                if (retval && medirugbool)
                {
                    if (glob_m == "M")
                    {
                        // Because glob_m is "M", the rehab type sent to the library is "mcare".
                        rehabtype = "mcare";
                    }
                    else
                    {
                        rehabtype = "other";
                    }
                    model1 = rm;

                    MedicareRUG.RehabType = rehabtype;
                    MedicareRUG.Model = model1;

                    //fetch cmi values
                    if (!MDSReadData.GetCMIData(glob_c, dictconn, ref cmi_set, ref cmisetname, ref cmisetcode))
                    {
                        // A failed CMI lookup returns false immediately, with no message. The
                        // objects keep the record, rehab type and model already stored, but
                        // AssessmentRUG is never assigned.
                        return false;
                    }
                    else
                    {
                        MedicareRUG.CMISetCode = cmisetname;
                        MedicareRUG.CMISetName = cmisetcode;
                    }

                    // The CMI array is passed by the address of its first element, as in
                    // DoRUGsMDS30, here as 58 values. The short result is not checked; failure is
                    // read only from iError below.
                    rugv = RugCalcSWB(sStringin, rehabtype, model1, ref cmi_set[0], sRugHier, sRugMax,
                    ref nRugHier, ref nRugMax, ref pcmi, ref cmi, ref iAdlSum, ref iCpsCode, sRugsVersion, sDllVersion, ref iError);
                    MedicareRUG.SRugHier = sRugHier.ToString();
                    MedicareRUG.SRugMax = sRugMax.ToString();
                    MedicareRUG.RugHier = nRugHier;
                    MedicareRUG.RugMax = nRugMax;
                    MedicareRUG.CmiValueHier = pcmi;
                    MedicareRUG.CmiValueMax = cmi;
                    MedicareRUG.AdlSum = iAdlSum;
                    MedicareRUG.CpsCode = iCpsCode;
                    MedicareRUG.RugsVersion = sRugsVersion.ToString();
                    MedicareRUG.DllVersion = sDllVersion.ToString();

                    // A Medicare-side error above zero clears retval without showing a message.
                    // That also skips the state run and the final AssessmentRUG assignment.
                    if (iError > 0)
                    {
                        retval = false;
                    }
                    else
                    {
                        // When the object already carries a calculation type along with a model,
                        // rehab type and CMI code, that type decides which code is used. Otherwise
                        // glob_m decides and records its choice on the object. With "M", the
                        // result is the index-max code followed by the version, for example "XYZ"
                        // + "12" = "XYZ12".
                        if (!string.IsNullOrEmpty(MedicareRUG.Model) && !string.IsNullOrEmpty(MedicareRUG.RehabType) && !string.IsNullOrEmpty(MedicareRUG.AssessmentRUGCalcType) && !string.IsNullOrEmpty(MedicareRUG.CMISetCode))
                        {
                            switch (MedicareRUG.AssessmentRUGCalcType)
                            {
                                case "Medicare":
                                    // Both "Medicare" and "Index Maximizing" use the index-max
                                    // code. Only "Hierarchical" uses the hierarchical one.
                                    dorug = sRugMax + sRugsVersion.ToString();
                                    break;
                                case "Hierarchical":
                                    dorug = sRugHier + sRugsVersion.ToString();
                                    break;
                                case "Index Maximizing":
                                    dorug = sRugMax + sRugsVersion.ToString();
                                    break;
                                default:
                                    dorug = "     ";
                                    break;
                            }
                            
                        }
                        else
                        {
                            switch (glob_m)
                            {
                                case "M":
                                    dorug = sRugMax + sRugsVersion.ToString();
                                    MedicareRUG.AssessmentRUGCalcType = "Medicare";
                                    break;
                                case "H":
                                    dorug = sRugHier + sRugsVersion.ToString();
                                    MedicareRUG.AssessmentRUGCalcType = "Hierarchical";
                                    break;
                                case "I":
                                    dorug = sRugMax + sRugsVersion.ToString();
                                    MedicareRUG.AssessmentRUGCalcType = "Index Maximizing";
                                    break;
                                default:
                                    dorug = "     ";
                                    MedicareRUG.AssessmentRUGCalcType = "None";
                                    break;
                            }
                        }
                    }
                }
                else
                {
                    dorug = "     ";
                }

                if (retval && statebool)
                {
                    // The buffers and counters are reset so that no Medicare result can leak into
                    // the state object if the library leaves a field unwritten.
                    sRugHier = new StringBuilder("   ");
                    sRugMax = new StringBuilder("   ");
                    nRugHier = 0;
                    nRugMax = 0;
                    pcmi = 0;
                    cmi = 0;
                    iAdlSum = 0;
                    iCpsCode = 0;
                    sRugsVersion = new StringBuilder("  ");
                    sDllVersion = new StringBuilder("   ");

                    if (glob_m == "M")
                    {
                        rehabtype = "mcare";
                    }
                    else
                    {
                        rehabtype = "other";
                    }
                    // gm is always "44" in this method, so the state run uses model 44 with CMI
                    // code C01 whatever the ARD or flip setting.
                    model2 = gm;

                    StateRUG.RehabType = rehabtype;
                    StateRUG.Model = model2;

                    //fetch cmi values
                    if (!MDSReadData.GetCMIData(glob_c1, dictconn, ref cmi_set, ref cmisetname, ref cmisetcode))
                    {
                        return false;
                    }
                    else
                    {
                        StateRUG.CMISetCode = cmisetname;
                        StateRUG.CMISetName = cmisetcode;
                    }

                    rugv = RugCalcSWB(sStringin, rehabtype, model2, ref cmi_set[0], sRugHier, sRugMax,
                    ref nRugHier, ref nRugMax, ref pcmi, ref cmi, ref iAdlSum, ref iCpsCode, sRugsVersion, sDllVersion, ref iError);
                    StateRUG.SRugHier = sRugHier.ToString();
                    StateRUG.SRugMax = sRugMax.ToString();
                    StateRUG.RugHier = nRugHier;
                    StateRUG.RugMax = nRugMax;
                    StateRUG.CmiValueHier = pcmi;
                    StateRUG.CmiValueMax = cmi;
                    StateRUG.AdlSum = iAdlSum;
                    StateRUG.CpsCode = iCpsCode;
                    StateRUG.RugsVersion = sRugsVersion.ToString();
                    StateRUG.DllVersion = sDllVersion.ToString();
                    
                    if (iError > 0)
                    {
                        // Unlike the Medicare side, a state error is shown to the user.
                        // GetRugError turns the code into text, with glob_n filling the parameter
                        // slot.
                        MDSQCT.HelperClasses.Share.ShowMessageBox("State RUG: " + GetRugError(iError, glob_n), "State RUG Error", MessageBoxButton.OK, MessageBoxImage.Error);
                        retval = false;
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(StateRUG.Model) && !string.IsNullOrEmpty(StateRUG.RehabType) && !string.IsNullOrEmpty(StateRUG.AssessmentRUGCalcType) && !string.IsNullOrEmpty(StateRUG.CMISetCode))
                        {
                            switch (StateRUG.AssessmentRUGCalcType)
                            {
                                case "Medicare":
                                    stateruout = sRugMax + sRugsVersion.ToString();
                                    break;
                                case "Hierarchical":
                                    stateruout = sRugHier + sRugsVersion.ToString();
                                    break;
                                case "Index Maximizing":
                                    stateruout = sRugMax + sRugsVersion.ToString();
                                    break;
                                default:
                                    stateruout = "     ";
                                    break;
                            }
                            
                        }
                        else
                        {
                            switch (glob_n)
                            {
                                case "M":
                                    stateruout = sRugMax + sRugsVersion.ToString();
                                    StateRUG.AssessmentRUGCalcType = "Medicare";
                                    break;
                                case "H":
                                    stateruout = sRugHier + sRugsVersion.ToString();
                                    StateRUG.AssessmentRUGCalcType = "Hierarchical";
                                    break;
                                case "I":
                                    stateruout = sRugMax + sRugsVersion.ToString();
                                    StateRUG.AssessmentRUGCalcType = "Index Maximizing";
                                    break;
                                default:
                                    stateruout = "     ";
                                    StateRUG.AssessmentRUGCalcType = "None";
                                    break;
                            }
                        }
                    }
                }
                else
                {
                    stateruout = "     ";
                }
                if (retval)
                {
                    // Both AssessmentRUG values are written together and only on full success, so
                    // callers never see one side updated and the other stale.
                    MedicareRUG.AssessmentRUG = dorug;
                    StateRUG.AssessmentRUG = stateruout;
                }
                return retval;
            }
            catch (Exception Ex)
            {
                // Any exception, such as an out-of-range Substring or a date that passes TryParse
                // but fails ParseExact, is reported here. The method then returns false without
                // setting AssessmentRUG.
                MDSQCT.HelperClasses.Share.ShowMessageBox("Could not do RUGS: " + Ex.Message, "Rug Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }
        /// <summary>
        /// Do MDS rug assessment calc by MDSRecord string
        /// </summary>
        public static bool DoRUGSMDS(string sStringin, ref ClsRUGs MedicareRUG, ref ClsRUGs StateRUG, string rural_urban, ref string model_used, bool rugflip, string dictconn)
        {
            bool retval = false;
            CultureInfo r_culture = new CultureInfo("en-us", true);
            string stateruout = string.Empty;
            string ardvalue = string.Empty;
            string rm;
            string gm;
            string glob_c = string.Empty;
            string glob_m;
            string glob_n;
            string model1 = string.Empty;
            string model2 = string.Empty;
            string timerrate;
            string examtype;
            int quarterlyFlag;//integer = 0 or 1
            double[] cmi_set = new double[58];
            double pcmi;
            double cmi;
            short rugv;
            int nRugHier;
            int nRugMax;
            StringBuilder sRugHier;
            StringBuilder sRugMax;
            string dorug = "     ";
            string rehabtype;
            StringBuilder sRugsVersion;
            StringBuilder sDllVersion;
            int iAdlSum;
            int iCpsCode;
            int iError = -1;
            bool medirugbool;
            bool statebool;
            string cmisetname = string.Empty;
            string cmisetcode = string.Empty;
            DateTime ard;
            ard = new DateTime();

            sRugHier = new StringBuilder("   ");
            sRugMax = new StringBuilder("   ");
            nRugHier = 0;
            nRugMax = 0;
            pcmi = 0;
            cmi = 0;
            iAdlSum = 0;
            iCpsCode = 0;
            sRugsVersion = new StringBuilder("  ");
            sDllVersion = new StringBuilder("   ");
            dorug = "     ";

            try
            {
                retval = true;
                // The same 1812/1814 length rule as the SWB path applies: 1814 is cut to 1812, and
                // any other length clears retval while the method continues.
                if (sStringin.Length == 1812 || sStringin.Length == 1814)
                {
                    if (sStringin.Length == 1814)
                    {
                        sStringin = sStringin.Substring(0, (1811 + 1));
                    }
                    MedicareRUG.MdsRecord = sStringin;
                    StateRUG.MdsRecord = sStringin;
                }
                else
                {
                    MDSQCT.HelperClasses.Share.ShowMessageBox("The data string is not the correct length; therefore, RUGs cannot be calculated.", "RUGs Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    retval = false;
                }

                // examtype is the two characters at zero-based offset 2. It decides the quarterly
                // flag sent to the library.
                timerrate = sStringin.Substring(1224, 5);
                examtype = sStringin.Substring(2, 2);
                ardvalue = GetARD("MDS", sStringin);
                // A missing or unparsable ARD falls back to the newest CMI pair: "C05" when
                // rural_urban is "A01", otherwise "C06".
                if (string.IsNullOrEmpty(ardvalue) || !DateTime.TryParse(ardvalue, r_culture, DateTimeStyles.None, out ard))
                {
                    if (rural_urban == "A01")
                    {
                        glob_c = "C05";
                    }
                    else
                    {
                        glob_c = "C06";
                    }
                }
                else
                {
                    //assign model
                    //ard <= #1/1/2006#
                    if (DateTime.ParseExact(ardvalue + string.Empty, "MM/dd/yyyy", r_culture) <= DateTime.ParseExact("01/01/2006", "MM/dd/yyyy", r_culture))
                    {
                        // Each date range maps to a pair, the odd code for "A01" and the even code
                        // otherwise. 01/01/2006 or earlier (inclusive) gives C01/C02, before
                        // 10/01/2009 gives C03/C04, and later dates give C05/C06. For example,
                        // 03/10/2007 with "A01" gives C03.
                        if (rural_urban == "A01")
                        {
                            glob_c = "C01";
                        }
                        else
                        {
                            glob_c = "C02";
                        }
                    }
                    else
                    {
                        //ard < #10/01/2009#
                        if (DateTime.ParseExact(ardvalue + string.Empty, "MM/dd/yyyy", r_culture) < DateTime.ParseExact("10/01/2009", "MM/dd/yyyy", r_culture))
                        {
                            if (rural_urban == "A01")
                            {
                                glob_c = "C03";
                            }
                            else
                            {
                                glob_c = "C04";
                            }
                        }
                        else
                        {
                            if (rural_urban == "A01")
                            {
                                glob_c = "C05";
                            }
                            else
                            {
                                glob_c = "C06";
                            }
                        }
                    }
                }
                //reverse RUG
                if (rugflip)
                {
                    // The flip keeps the A01/other pairing while swapping between the oldest and
                    // newest sets: C01↔C05 and C02↔C06, with C03 going to C01 and C04 going to
                    // C02. For example, C03 becomes C01 and is then run as model 44.
                    if (glob_c == "C01")
                    {
                        glob_c = "C05";
                    }
                    else if (glob_c == "C02")
                    {
                        glob_c = "C06";
                    }
                    else if (glob_c == "C03" || glob_c == "C05")
                    {
                        glob_c = "C01";
                    }
                    else if (glob_c == "C04" || glob_c == "C06")
                    {
                        glob_c = "C02";
                    }
                }
                // Both runs share one model here: "44" for C01/C02 and "53" otherwise. model_used
                // reports that value.
                if (glob_c == "C01" || glob_c == "C02")
                {
                    gm = "44";
                    rm = "44";
                    model_used = "44";
                }
                else
                {
                    gm = "53";
                    rm = "53";
                    model_used = "53";
                }
                glob_m = "M";
                glob_n = "M";

                // Any "Q" in the two examtype characters sets the flag to 1, and anything else
                // sets it to 0. The flag is stored on both objects and passed to RugCalc as
                // iQuarterlyFlag.
                if (examtype.Contains("Q"))
                {
                    quarterlyFlag = 1;
                    MedicareRUG.QuarterlyFlag = quarterlyFlag;
                    StateRUG.QuarterlyFlag = quarterlyFlag;
                }
                else
                {
                    quarterlyFlag = 0;
                    MedicareRUG.QuarterlyFlag = quarterlyFlag;
                    StateRUG.QuarterlyFlag = quarterlyFlag;
                }

                if (glob_n == "N")
                {
                    statebool = false;
                }
                else
                {
                    statebool = true;
                }
                if (glob_m == "N")
                {
                    medirugbool = false;
                }
                else
                {
                    medirugbool = true;
                }

                if (retval && medirugbool)
                {
                    // The flag is read back from the object, so a value stored on MedicareRUG is
                    // what the native call receives.
                    quarterlyFlag = MedicareRUG.QuarterlyFlag;
                    if (glob_m == "M")
                    {
                        rehabtype = "mcare";
                    }
                    else
                    {
                        rehabtype = "other";
                    }
                    model1 = rm;
                    
                    MedicareRUG.RehabType = rehabtype;
                    MedicareRUG.Model = model1;
                    
                    //fetch cmi values
                    if (!MDSReadData.GetCMIData(glob_c, dictconn, ref cmi_set, ref cmisetname, ref cmisetcode))
                    {
                        // A CMI lookup failure returns false at once, without a message and before
                        // any native call.
                        return false;
                    }
                    else
                    {
                        MedicareRUG.CMISetCode = cmisetname;
                        MedicareRUG.CMISetName = cmisetcode;
                    }


                    // Rug520.dll receives the quarterly flag in addition to the arguments used on
                    // the SWB path. Its results are copied into MedicareRUG field by field.
                    rugv = RugCalc(sStringin, rehabtype, model1, quarterlyFlag, ref cmi_set[0], sRugHier, sRugMax,
                    ref nRugHier, ref nRugMax, ref pcmi, ref cmi, ref iAdlSum, ref iCpsCode, sRugsVersion, sDllVersion, ref iError);
                    MedicareRUG.SRugHier = sRugHier.ToString();
                    MedicareRUG.SRugMax = sRugMax.ToString();
                    MedicareRUG.RugHier = nRugHier;
                    MedicareRUG.RugMax = nRugMax;
                    MedicareRUG.CmiValueHier = pcmi;
                    MedicareRUG.CmiValueMax = cmi;
                    MedicareRUG.AdlSum = iAdlSum;
                    MedicareRUG.CpsCode = iCpsCode;
                    MedicareRUG.RugsVersion = sRugsVersion.ToString();
                    MedicareRUG.DllVersion = sDllVersion.ToString();

                    // As on the SWB path, a Medicare-side error clears retval silently and skips
                    // the state run.
                    if (iError > 0)
                    {
                        retval = false;
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(MedicareRUG.Model) && !string.IsNullOrEmpty(MedicareRUG.RehabType) && !string.IsNullOrEmpty(MedicareRUG.AssessmentRUGCalcType) && !string.IsNullOrEmpty(MedicareRUG.CMISetCode))
                        {
                            switch (MedicareRUG.AssessmentRUGCalcType)
                            {
                                case "Medicare":
                                    dorug = sRugMax + sRugsVersion.ToString();
                                    break;
                                case "Hierarchical":
                                    dorug = sRugHier + sRugsVersion.ToString();
                                    break;
                                case "Index Maximizing":
                                    dorug = sRugMax + sRugsVersion.ToString();
                                    break;
                                default:
                                    dorug = "     ";
                                    break;
                            }
                            
                        }
                        else
                        {
                            switch (glob_m)
                            {
                                case "M":
                                    dorug = sRugMax + sRugsVersion.ToString();
                                    MedicareRUG.AssessmentRUGCalcType = "Medicare";
                                    break;
                                case "H":
                                    dorug = sRugHier + sRugsVersion.ToString();
                                    MedicareRUG.AssessmentRUGCalcType = "Hierarchical";
                                    break;
                                case "I":
                                    dorug = sRugMax + sRugsVersion.ToString();
                                    MedicareRUG.AssessmentRUGCalcType = "Index Maximizing";
                                    break;
                                default:
                                    dorug = "     ";
                                    MedicareRUG.AssessmentRUGCalcType = "None";
                                    break;
                            }
                        }
                    }
                }
                else
                {
                    dorug = "     ";
                }

                if (retval && statebool)
                {
                    // The outputs are reset before the state run so that values the library leaves
                    // unwritten cannot carry over from the Medicare run.
                    sRugHier = new StringBuilder("   ");
                    sRugMax = new StringBuilder("   ");
                    nRugHier = 0;
                    nRugMax = 0;
                    pcmi = 0;
                    cmi = 0;
                    iAdlSum = 0;
                    iCpsCode = 0;
                    sRugsVersion = new StringBuilder("  ");
                    sDllVersion = new StringBuilder("   ");
                    quarterlyFlag = StateRUG.QuarterlyFlag;

                    if (glob_m == "M")
                    {
                        rehabtype = "mcare";
                    }
                    else
                    {
                        rehabtype = "other";
                    }

                    model2 = gm;

                    StateRUG.RehabType = rehabtype;
                    StateRUG.Model = model2;
                    //fetch cmi values
                    if (!MDSReadData.GetCMIData(glob_c, dictconn, ref cmi_set, ref cmisetname, ref cmisetcode))
                    {
                        // The state run looks up the same glob_c as the Medicare run, so in this
                        // method both results use the same CMI set and model.
                        return false;
                    }
                    else
                    {
                        StateRUG.CMISetCode = cmisetname;
                        StateRUG.CMISetName = cmisetcode;
                    }

                    // The same MDS library as the Medicare run, with the state's quarterly flag.
                    rugv = RugCalc(sStringin, rehabtype, model2, quarterlyFlag, ref cmi_set[0], sRugHier, sRugMax,
                    ref nRugHier, ref nRugMax, ref pcmi, ref cmi, ref iAdlSum, ref iCpsCode, sRugsVersion, sDllVersion, ref iError);
                        StateRUG.SRugHier = sRugHier.ToString();
                        StateRUG.SRugMax = sRugMax.ToString();
                        StateRUG.RugHier = nRugHier;
                        StateRUG.RugMax = nRugMax;
                        StateRUG.CmiValueHier = pcmi;
                        StateRUG.CmiValueMax = cmi;
                        StateRUG.AdlSum = iAdlSum;
                        StateRUG.CpsCode = iCpsCode;
                        StateRUG.RugsVersion = sRugsVersion.ToString();
                        StateRUG.DllVersion = sDllVersion.ToString();


                        // State-side errors are shown with GetRugError's text before retval is
                        // cleared. DoRUGS reads this object's AssessmentRUG, so an error here
                        // leaves rug_value unchanged.
                        if (iError > 0)
                        {
                            MDSQCT.HelperClasses.Share.ShowMessageBox("State RUG: " + GetRugError(iError, glob_n), "State RUG Error", MessageBoxButton.OK, MessageBoxImage.Error);
                            retval = false;
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(StateRUG.Model) && !string.IsNullOrEmpty(StateRUG.RehabType) && !string.IsNullOrEmpty(StateRUG.AssessmentRUGCalcType) && !string.IsNullOrEmpty(StateRUG.CMISetCode))
                            {
                                switch (StateRUG.AssessmentRUGCalcType)
                                {
                                    case "Medicare":
                                        stateruout = sRugMax + sRugsVersion.ToString();
                                        break;
                                    case "Hierarchical":
                                        stateruout = sRugHier + sRugsVersion.ToString();
                                        break;
                                    case "Index Maximizing":
                                        stateruout = sRugMax + sRugsVersion.ToString();
                                        break;
                                    default:
                                        stateruout = "     ";
                                        break;
                                }
                                
                            }
                            else
                            {
                                switch (glob_n)
                                {
                                    case "M":
                                        stateruout = sRugMax + sRugsVersion.ToString();
                                        StateRUG.AssessmentRUGCalcType = "Medicare";
                                        break;
                                    case "H":
                                        stateruout = sRugHier + sRugsVersion.ToString();
                                        StateRUG.AssessmentRUGCalcType = "Hierarchical";
                                        break;
                                    case "I":
                                        stateruout = sRugMax + sRugsVersion.ToString();
                                        StateRUG.AssessmentRUGCalcType = "Index Maximizing";
                                        break;
                                    default:
                                        stateruout = "     ";
                                        StateRUG.AssessmentRUGCalcType = "None";
                                        break;
                                }
                            }
                        }
                }
                else
                {
                    stateruout = "     ";
                }
                // AssessmentRUG is written for both objects only when every step succeeded.
                if (retval)
                {
                    MedicareRUG.AssessmentRUG = dorug;
                    StateRUG.AssessmentRUG = stateruout;
                }
                return retval;
            }
            catch (Exception Ex)
            {
                MDSQCT.HelperClasses.Share.ShowMessageBox("Could not do RUGS: " + Ex.Message, "Rug Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }

        /// <summary>
        /// Get CMI set from MDS30table
        /// </summary>
        public static double[] GetCMISet30(string rural_urban, string dictconn, string thetype)
        {
            // The array is sized for 72 values, matching what RugCalcIV reads through its CMI
            // argument.
            double[] rug30cmi = new double[72];
            int i;
            string mdescrip = string.Empty;
            string pc = string.Empty;
            string cmiset = string.Empty;

            // The set name is chosen from two inputs. For "A02", "MDS30"/"SWB30" map to "E02" and
            // other types to "E04". Any other rural_urban value maps "MDS30"/"SWB30" to "E01" and
            // other types to "E03".
            if (rural_urban == "A02")
            {
                switch (thetype)
                {
                    case "MDS30":
                    case "SWB30":
                        cmiset = "E02";
                        break;
                    default:
                        cmiset = "E04";
                        break;
                }
            }
            else
            {
                switch (thetype)
                {
                    case "MDS30":
                    case "SWB30":
                        cmiset = "E01";
                        break;
                    default:
                        cmiset = "E03";
                        break;
                }
            }
            //Get00 RUG CMI values
            if (!MDSReadData.GetCMIData30(cmiset, dictconn, ref rug30cmi, ref mdescrip, ref pc))
            {
                // When the lookup fails, every entry is zeroed. The caller still gets a full
                // 72-element array and never sees a partly filled or null result.
                for (i = 0; i <= (rug30cmi.Length - 1); i++)
                {
                    rug30cmi[i] = 0;
                }
            }

            return rug30cmi;
        }

        /// <summary>
        /// Get rug error
        /// </summary>
        public static string GetRugError(int iError, string locoption)
        {
            string RugError = string.Empty;

            // Codes 1 to 4 get fixed texts, and only code 1 includes locoption in brackets. Any
            // other value, including zero or a negative number, falls to the default. For example,
            // 7 gives "An unexpected error was returned by the RUGs DLL.  (7)".
            switch (iError)
            {
                case 1:
                    RugError = "The calculation parameter is invalid. (" + locoption + ")";
                    break;
                case 2:
                    RugError = "The index array contains all zeros.";
                    break;
                case 3:
                    RugError = "The quarterly option is invalid.";
                    break;
                case 4:
                    RugError = "A value cannot be calculated for this type of assessment.";
                    break;
                default:
                    RugError = "An unexpected error was returned by the RUGs DLL.  (" + iError.ToString().Trim() + ")";
                    break;
            }

            return RugError;
        }
    }
}
