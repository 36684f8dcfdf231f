/*
 * Holds the editable state of one filter: its name and description, and include and exclude flags
 * for items and for screens. Each has a two-dimensional string list and a flat list string, plus
 * an add-record flag and type text.
 */
using System;

namespace MDSQCT.DataModel
{
   public class FilterMaintenanceItem
    {
        public String FilterName { get; set; }
        public String FilterDescription { get; set; }

        public bool IncludeItems { get; set; }
        public bool ExcludeItems { get; set; }
        public string[,] ItemList { get; set; }
        public bool IncludeScreens { get; set; }
        public bool ExcludeScreens { get; set; }
        public string[,] ScreenList { get; set; }
        public bool AddFilterRecord { get; set; }

        public String Pubtype { get; set; }

        public String FieldnameListString { get; set; }
        public String ScreenListString { get; set; }
    }

}
