using System;
using System.Runtime.Serialization;

namespace Sollenix.Domain.EventArguments
{
    /// <summary>
    /// This event notifies subscribers that windows users list is changed
    /// </summary>
	[DataContract]
    public class WindowsUsersListChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Windows user id
        /// </summary>
		[DataMember]
        private readonly string userId;

        /// <summary>
        /// Does it mean user is blocked
        /// </summary>
		[DataMember]
        private readonly bool isParentalControlEnabled;

        /// <summary>
        /// WindowsUsersListChangedEventArgs constructor
        /// </summary>
        /// <param name="userId">Windows user id</param>
        /// <param name="isParentalControlEnabled">Does it mean user is blocked</param>
        public WindowsUsersListChangedEventArgs(string userId, bool isParentalControlEnabled)
        {
            // The user id is kept exactly as given, with no trimming or validation, so subscribers
            // must match it against stored ids in the same form.
            this.userId = userId;
            // The flag is a snapshot taken when the event is raised and is not updated if the
            // user's state changes later.
            this.isParentalControlEnabled = isParentalControlEnabled;
        }

        /// <summary>
        /// Windows user id
        /// </summary>
        public string UserId
        {
            get { return userId; }
        }

        /// <summary>
        /// Does it mean user is blocked
        /// </summary>
        public bool IsParentalControlEnabled
        {
            get { return isParentalControlEnabled; }
        }
    }
}
