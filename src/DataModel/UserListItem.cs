namespace MDSQCT.DataModel
{
    /// <summary>
    /// This model serves the user administration control to present a list of other users in the system
    /// </summary>
    public class UserListItem
    {
        /// <summary>
        /// One row in the user administration list.
        /// </summary>
        public int ListRowNumber { get; set; }
        public string? UserId { get; set; }
        public string? Last_name { get; set; }
        public string? First_name { get; set; }
        /// <summary>
        /// InsertUser tells a new user row apart from an existing one.
        /// </summary>
        public bool InsertUser { get; set; }
        public string? UserAction { get; set; }
    }

}
