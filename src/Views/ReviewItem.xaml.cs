/*
 * One review item is edited in a modal window. ReviewItemLoad reads the stored code from
 * myRevAssess.Mvars1 and the item details from myRevDEItem, and Locedittype decides which editor
 * is shown: a lookup combo, a read-only text, or a free text with a combo of special values. It
 * also fills help, reasons and notes. BtnOk_Click turns the controls back into a stored code,
 * using ValueToStore to validate typed numbers, dates and ICD codes. It then writes value, reason
 * and notes to myRevDEItem and clears reviewcancel. Both public fields must be set before
 * ReviewItemLoad runs.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using MDSQCT.DataModel;
using MDSQCT.HelperClasses;
using MDSQCT.Modules;

namespace MDSQCT.Views;

/// <summary>
/// Interaction logic for ReviewItem.xaml: the reviewer's value, reason and notes for one item.
/// Everything goes back through myRevDEItem; Review_value receives the stored code ("" accepts the
/// original, "@" is a true blank).
/// </summary>
public partial class ReviewItem : Window
{
    public Review myRevAssess;
    public ReviewDataEntryItem myRevDEItem;

    /// <summary>
    /// Set in ReviewItemLoad when the item, the whole review or the variable is disabled. OK then
    /// only closes the window, leaving reviewcancel true.
    /// </summary>
    private bool itemReadOnly;
    /// <summary>
    /// The stored code and the text first shown for it. Text left exactly as shown goes back as
    /// storedValue without being parsed again, so a date shown as 03/15/2009 returns as 20090315.
    /// </summary>
    private string storedValue;
    private string shownValue;
    private ObservableCollection<ICDCodeItemList> ICDCodeList;

    public ReviewItem()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Fills the controls from myRevDEItem and the stored code in Mvars1. Closing without OK
    /// leaves reviewcancel true.
    /// </summary>
    public bool ReviewItemLoad()
    {
        // Set first so that every way out except a successful OK, including Cancel and the close
        // box, reports a cancel.
        myRevDEItem.reviewcancel = true;
        ClsVars item = myRevAssess.Mvars1[myRevDEItem.Location];
        // Concatenating with string.Empty turns a null ajudval into "", so the "" and "@" tests
        // below still work.
        string stored = item.ajudval + string.Empty;
        itemReadOnly = myRevDEItem.Itemreadonly || myRevAssess.ReviewReadOnly || item.disabled;

        TbkItemTitle.Text = myRevDEItem.Item_title;
        TxtOriginal.Text = myRevDEItem.Original_value;

        switch (myRevDEItem.Locedittype)
        {
            case "1":
            case "2":
                CbxValue.Visibility = Visibility.Visible;
                MDSLoadData.LoadReviewLookupValue(ref myRevAssess, ref myRevDEItem, "", MDSLoadData.GetItemLookup(myRevAssess, myRevDEItem.Location, stored), ref CbxValue);
                // A stored "" selects the first entry and "@" the second. Any other code keeps the
                // selection the lookup loader made.
                CbxValue.SelectedIndex = stored == "" ? 0 : stored == "@" ? 1 : CbxValue.SelectedIndex;
                break;
            case "4":
                TxtValue.Visibility = Visibility.Visible;
                // Type "4" only displays the stored code. Because the box is read-only,
                // BtnOk_Click returns that stored code unchanged.
                TxtValue.Text = stored;
                TxtValue.IsReadOnly = true;
                break;
            default:
                TxtValue.Visibility = Visibility.Visible;
                CbxSpecial.Visibility = Visibility.Visible;
                // The two fixed entries come first: accept the original ("") and true blank ("@").
                // Lookup specials follow them, and BtnOk_Click treats any index above 0 as a
                // special value.
                CbxSpecial.Items.Add(new ClsItems("", "", -1, ""));
                CbxSpecial.Items.Add(new ClsItems("True Blank", "@", -1, ""));
                CbxSpecial.SelectedIndex = stored == "@" ? 1 : 0;
                if (item.lookup != null)
                {
                    MDSLoadData.LoadReviewSpecialLookupValue(ref myRevAssess, ref myRevDEItem, "", MDSLoadData.GetItemLookup(myRevAssess, myRevDEItem.Location, stored), ref CbxSpecial);
                }
                // The text box is filled only when no special value is selected, so a stored "@"
                // or special code leaves it empty.
                if (CbxSpecial.SelectedIndex == 0)
                {
                    TxtValue.Text = myRevDEItem.Locedittype == "10" ? DateDisplay(stored) : stored;
                }
                storedValue = stored;
                shownValue = TxtValue.Text;
                if (myRevDEItem.Length > 0)
                {
                    // A date box is capped at 10 characters, the length of MM/DD/YYYY, whatever
                    // Length the stored form has.
                    TxtValue.MaxLength = myRevDEItem.Locedittype == "10" ? 10 : myRevDEItem.Length;
                }
                TbkValueHint.Text = ValueHint();
                break;
        }

        if (myRevDEItem.Locedittype == "6" && !itemReadOnly)
        {
            PnlICDSearch.Visibility = Visibility.Visible;
            LstvICDCodes.Visibility = Visibility.Visible;
        }

        ClsHelpItem help = new ClsHelpItem();
        // Help is shown only when GetHelpData answers "OK"; otherwise the help box keeps its
        // default content.
        if (MDSReadData.GetHelpData(myRevAssess, false, item.fieldname, ref help) == "OK")
        {
            TxtHelp.Text = help.HelpFieldTitle + "\n\n" + help.HelpText;
        }

        // The blank first reason lets the reviewer clear a reason. LoadReasons then adds the
        // reasons and is given the item's current one.
        CbxReason.Items.Add(new ClsItems("", "", -1, ""));
        CbxReason.SelectedIndex = 0;
        MDSLoadData.LoadReasons(ref myRevAssess, "", myRevDEItem.Reason, ref CbxReason);
        TxtNotes.Text = myRevDEItem.Notes;

        if (itemReadOnly)
        {
            CbxValue.IsEnabled = false;
            TxtValue.IsReadOnly = true;
            CbxSpecial.IsEnabled = false;
            CbxReason.IsEnabled = false;
            TxtNotes.IsReadOnly = true;
        }
        return true;
    }

    /// <summary>
    /// A stored date (YYYYMMDD, YYYYMM or YYYY) in the form the reviewer types it.
    /// </summary>
    private static string DateDisplay(string stored)
    {
        // For example, "20090315" becomes "03/15/2009" and "200903" becomes "03/2009". A
        // four-digit year, or any other length, is returned as stored.
        if (stored.Length == 8)
        {
            return stored.Substring(4, 2) + "/" + stored.Substring(6, 2) + "/" + stored.Substring(0, 4);
        }
        if (stored.Length == 6)
        {
            return stored.Substring(4, 2) + "/" + stored.Substring(0, 4);
        }
        return stored;
    }

    private string ValueHint()
    {
        switch (myRevDEItem.Locedittype)
        {
            case "7":
                return (myRevDEItem.Number_minimum_text + " " + myRevDEItem.Number_maximum_text).Trim();
            case "10":
                return myRevDEItem.Date_partial ? "MM/DD/YYYY, MM/YYYY or YYYY" : "MM/DD/YYYY";
            case "6":
                return "ICD code";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// The stored code for the value typed, or null after telling the reviewer what is wrong.
    /// </summary>
    private string ValueToStore()
    {
        string text = TxtValue.Text.Trim();
        // An empty box stores "", which accepts the original. Text identical to what was shown
        // returns the old code, so an untouched value skips validation. The comparison uses the
        // untrimmed text.
        if (text == "" || TxtValue.Text == shownValue)
        {
            return text == "" ? "" : storedValue;
        }

        switch (myRevDEItem.Locedittype)
        {
            case "7":
                // NumberStyles.None rejects signs and separators, so "-5" and "1,000" both fail.
                // Each bound applies only if its string parses, so a missing bound sets no limit.
                if (!long.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out long number))
                {
                    return ValueError("The value must be a whole number.");
                }
                if ((long.TryParse(myRevDEItem.Number_minimum, out long minimum) && number < minimum)
                    || (long.TryParse(myRevDEItem.Number_maximum, out long maximum) && number > maximum))
                {
                    return ValueError("The value is out of range. " + ValueHint());
                }
                return text;
            case "10":
                // The full form is tried first, and the partial forms only when Date_partial is
                // set. For example, "03/2009" is stored as "200903" with Date_partial and is an
                // error without it.
                if (DateTime.TryParseExact(text, "MM/dd/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime fulldate))
                {
                    return fulldate.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
                }
                if (myRevDEItem.Date_partial && DateTime.TryParseExact(text, "MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime monthdate))
                {
                    return monthdate.ToString("yyyyMM", CultureInfo.InvariantCulture);
                }
                if (myRevDEItem.Date_partial && DateTime.TryParseExact(text, "yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime yeardate))
                {
                    return yeardate.ToString("yyyy", CultureInfo.InvariantCulture);
                }
                return ValueError("The date must be entered as " + ValueHint() + ".");
            case "6":
                // Dots are removed and letters upper-cased before the lookup, so "f03.90" is
                // checked and stored as "F0390".
                text = text.Replace(".", "").ToUpperInvariant();
                bool valid = UsesICD10
                    ? MDSReadData.GetValidICD10Code(myRevAssess.DictICD10Conn, text)
                    : MDSReadData.GetValidICD9Code(myRevAssess.DictICD9Conn, text);
                return valid ? text : ValueError("The ICD code " + text + " is not valid.");
            default:
                return text;
        }
    }

    /// <summary>
    /// The 3.0 types code diagnoses in ICD-10; MDS and SWB in ICD-9.
    /// </summary>
    private bool UsesICD10 => MDSLoadData.AssessmentMDS30_Check.Contains(";" + myRevAssess.Pubtype + ";") || MDSLoadData.AssessmentSWB30_Check.Contains(";" + myRevAssess.Pubtype + ";");

    private string ValueError(string message)
    {
        Share.ShowMessageBox(message, "Review Item", MessageBoxButton.OK, MessageBoxImage.Error);
        TxtValue.Focus();
        // Returning null tells BtnOk_Click to keep the window open, with focus back in the text
        // box.
        return null;
    }

    private void BtnICDSearch_Click(object sender, RoutedEventArgs e)
    {
        // The handler serves two buttons: a click on BtnICDCode passes "C", and any other sender
        // passes "D". UsesICD10 picks the code set and its connection.
        MDSLoadData.LoadReviewICDData(UsesICD10 ? "ICD10" : "ICD9", UsesICD10 ? myRevAssess.DictICD10Conn : myRevAssess.DictICD9Conn, ref LstvICDCodes, ref ICDCodeList, TxtICDSearch.Text.Trim(), sender == BtnICDCode ? "C" : "D");
    }

    private void LstvICDCodes_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        if (LstvICDCodes.SelectedItem is ICDCodeItemList code)
        {
            TxtValue.Text = code.Code;
            // Resetting the special combo to its first entry makes BtnOk_Click read the chosen
            // code from the text box.
            CbxSpecial.SelectedIndex = 0;
        }
    }

    private void BtnOk_Click(object sender, RoutedEventArgs e)
    {
        // For a read-only item nothing is written back and reviewcancel stays true.
        if (itemReadOnly)
        {
            Close();
            return;
        }

        string value;
        // The checks run in order: lookup combo, read-only text, a selected special value, then
        // typed text.
        if (CbxValue.Visibility == Visibility.Visible)
        {
            // With no selection, "" is stored, the same as accepting the original.
            value = ((ClsItems)CbxValue.SelectedItem)?.ItemData ?? "";
        }
        else if (TxtValue.IsReadOnly)
        {
            value = myRevAssess.Mvars1[myRevDEItem.Location].ajudval + string.Empty;
        }
        else if (CbxSpecial.SelectedIndex > 0)
        {
            value = ((ClsItems)CbxSpecial.SelectedItem).ItemData;
        }
        else
        {
            value = ValueToStore();
            if (value == null)
            {
                return;
            }
        }

        // Writing happens only after a value has been found or validated, so a failed check leaves
        // myRevDEItem untouched.
        myRevDEItem.Review_value = value;
        myRevDEItem.Reason = ((ClsItems)CbxReason.SelectedItem)?.ItemData ?? "";
        myRevDEItem.Notes = TxtNotes.Text;
        myRevDEItem.reviewcancel = false;
        Close();
    }

    private void BtnCancel_Click(object sender, RoutedEventArgs e)
    {
        Close();
    }
}
