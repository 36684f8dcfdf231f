using MDSQCT.DataModel;

namespace MDSQCT.DataModel
{
    /// <summary>
    /// This model serves the user administration control to populate a single users instance (reading it out) or author a new user
    /// </summary>
    public class Users
    {
        /// <summary>
        /// A single user record for reading or creating a user in user administration.
        /// </summary>
        public string? UserId { get; set; }
        /// <summary>
        /// The password is held as a plain string in this model.
        /// </summary>
        public string? Password { get; set; }
        public string? Rights { get; set; }
        public string? FIRSTNAME { get; set; }
        public string? LASTNAME { get; set; }
        public string? Isinuse { get; set; }
        public bool InsertUser { get; set; }
        public string? UserAction { get; set; }
    }

}
