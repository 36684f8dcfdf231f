using System.Linq;
using MDSQCT.DataModel;

namespace MDSQCT.DataModel
{
    /// <summary>
    /// This is the data model for the review data entry item.  This is how we track information about the 
    /// Item, Its original value, its reviewed value, its reason code, etc.
    /// This model controls the data sent to the following control, which was converted from the VB6 version's MDI control,
    /// so if you see references to an MDI control, it means that it was converted from this app's original MDI control:
    /// ucPccstdItemFillUserCtrl.xaml
    ///
    /// And a later refactoring broke the mdi control into a generic user control.
    /// </summary>
    public class ReviewDataEntryItem
    {
        public string? Calculator_option { get; set; }
        public string? P1bset { get; set; }
        public int Cnt1 { get; set; }
        public int Cnt2 { get; set; }
        public string? Locedittype { get; set; }
        public string? Item_title { get; set; }
        public string? Original_value { get; set; }

        /// <summary>
        /// Holds the item name of the current item
        /// </summary>
        public string? Itemname { get; set; }
        public int Newid { get; set; }
        public string? Original_title { get; set; }
        public string? Review_value { get; set; }
        public string? Reason { get; set; }
        public string? Notes { get; set; }
        public bool Do_p1b { get; set; }
        /// <summary>
        /// Location and MaxText are non-nullable, yet they stay null until InitializeReviewItem
        /// runs.
        /// </summary>
        public string Location { get; set; }
        public int Length { get; set; }
        public string[] P1b_item_arr { get; set; }

        public string? Number_maximum { get; set; }
        public string? Number_minimum { get; set; }
        public string? Number_maximum_text { get; set; }
        public string? Number_minimum_text { get; set; }
        /// <summary>
        /// this value controls user interface presentation of date items that are sometimes not provded in the data set.
        /// We have to update this item, though, as the item value bindings attempt to set the item name and number to nothing
        /// before the datatemplate controls have a chance to actively read if these rules are present and restore their values.
        /// </summary>
        public bool Date_partial { get; set; }
        public bool Itemreadonly { get; set; }

        /// <summary>
        /// Used to evaluate if the review data entry item requires special handling.  
        /// If a number field has a lookup, it needs to 
        /// lose the numbers only restriction of the attached textbox, so that all of the text
        /// can be transiently stored on the storyboard ui for a split-second of time
        /// </summary>
        public bool NumberWithLookup { get; set; }

        public bool PubLoadingForm { get; set; }
        public int MinListWidth { get; set; }
        public int MinListHeight { get; set; }
        public string MaxText { get; set; }

        /// <summary>
        /// Just like a selected index in the listbox or combobox, but for the ReviewDataEntryItemControl's listview with 
        /// generic objects still remains.  Review data entry item selectedindex starts with 0 as its first index
        /// The array item drawings differences are internally managed.
        /// </summary>
        public int selectedItemlistindex { get; set; }

        public bool reviewcancel { get; set; }
        #region model initialization
        /// <summary>
        /// Gives every field a known empty or sentinel value. The value -1 on counters, ids,
        /// lengths and the list index marks "not set", since 0 is a valid index.
        /// </summary>
        public void InitializeReviewItem()
        {
            Calculator_option = string.Empty;
            // P1bset starts as ";" rather than empty.
            P1bset = ";";
            Cnt1 = -1;
            Cnt2 = -1;
            Locedittype = string.Empty;
            Item_title = string.Empty;
            Original_value = string.Empty;
            Itemname = string.Empty;
            Newid = -1;
            Original_title = string.Empty;
            Review_value = string.Empty;
            Reason = string.Empty;
            Notes = string.Empty;
            Do_p1b = false;
            Location = string.Empty;
            Length = -1;

            selectedItemlistindex = -1;
            Number_maximum = string.Empty;
            Number_minimum = string.Empty;
            Number_maximum_text = string.Empty;
            Number_minimum_text = string.Empty;
            Date_partial = false;

            Itemreadonly = false;
            // Nine slots are allocated, each null until assigned.
            P1b_item_arr = new string[9];

            NumberWithLookup = false;
            PubLoadingForm = false;
            // -1 leaves the list size to the parent form instead of a fixed pixel size.
            MinListHeight = -1; //was 500, using -1 as child window controls can align with parent form now too, use sparingly, and initialize
            MinListWidth = -1; //was 500, using -1 as child window controls can align with parent form now too, use sparingly, and initialize
            MaxText = string.Empty;
        }
        #endregion
    }
}
