using System;
using System.Runtime.Serialization;
using System.Text;
using SolleNix.Utils.Base.DateTimeProviders;

namespace Sollenix.Global.Model.Userscripts
{
    /// <summary>
    /// Class containing userscript data
    /// </summary>
    [DataContract]
    public class UserscriptInfo
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="UserscriptInfo"/> class.
        /// </summary>
        public UserscriptInfo()
        {
            // Meta starts as an empty object rather than null, but a deserialized or reassigned
            // instance can still carry a null Meta.
            this.Meta = new UserscriptMeta();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the last content update
        /// </summary>
        [DataMember]
        public DateTime LastUpdateTime { get; set; } = DateTimeUtils.Now;

        /// <summary>
        /// Gets or sets the last update check
        /// </summary>
        [DataMember]
        public DateTime LastUpdateCheckTime { get; set; } = DateTimeUtils.Now;

        /// <summary>
        /// Gets or sets a value indicating whether the user script is enabled
        /// </summary>
        [DataMember]
        public bool IsEnabled { get; set; } = true;

        /// <summary>
        /// Gets or sets the user script metadata
        /// </summary>
        [DataMember]
        public UserscriptMeta Meta { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Determines whether the specified object is instance of the same userscript
        /// (the metadata are equal).
        /// </summary>
        /// <param name="obj">The object to compare with the current object</param>
        /// <returns>
        /// true if the specified object is equal to the current object; otherwise, false.
        /// </returns>
        public override bool Equals(object obj)
        {
            // A subclass instance passes this cast, so equality is not limited to the exact same
            // type, unlike UserscriptBaseInfo.
            var info = obj as UserscriptInfo;

            if (info == null)
            {
                return false;
            }

            // Only Meta is compared. IsEnabled and the timestamps play no part, so an enabled and
            // a disabled copy of the same script are equal.
            return this.Equals(info);
        }

        /// <summary>
        /// Serves as a hash function for a particular type. 
        /// </summary>
        /// <returns>A hash code for the current Object.</returns>
        /// <remarks>
        /// For convenience in using <see cref="UserscriptInfo" /> as keys in sets and dictionaries we override GetHashCode only on
        /// metadata field
        /// </remarks>
        public override int GetHashCode()
        {
            // A null Meta hashes to 0, which matches Equals treating two null Metas as equal
            // through object.Equals.
            if (this.Meta == null)
            {
                return 0;
            }

            return this.Meta.GetHashCode();
        }

        /// <summary>
        /// Create string from userscript object
        /// </summary>
        /// <returns>Returns string representation of userscript object</returns>
        public override string ToString()
        {
            // Meta is dereferenced without a check, so this throws when Meta is null, unlike
            // Equals and GetHashCode.
            var sb = new StringBuilder();
            sb.AppendFormat(
                "[Name: {0}, IsEnabled: {1}, Version: {2}, LastUpdateTime: {3}, LastUpdateCheckTime: {4}]",
                this.Meta.Name,
                this.IsEnabled,
                this.Meta.Version,
                this.LastUpdateTime,
                this.LastUpdateCheckTime);

            return sb.ToString();
        }

        #endregion

        #region Private and protected methods

        /// <summary>
        /// Determines whether the specified object is instance of the same user script
        /// (the metadata are equal).
        /// </summary>
        /// <param name="info">The user script.</param>
        /// <returns>
        /// true if the specified object is equal to the current object; otherwise, false.
        /// </returns>
        private bool Equals(UserscriptInfo info)
        {
            // The static object.Equals handles a null on either side: two nulls are equal, and one
            // null is unequal.
            return Equals(this.Meta, info.Meta);
        }

        #endregion
    }
}
