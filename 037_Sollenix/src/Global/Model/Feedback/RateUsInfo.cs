using System;
using System.Runtime.Serialization;

namespace Sollenix.Global.Model.Feedback
{
    /// <summary>
    /// A simple data transfer class for RateUsInfo
    /// </summary>
    [DataContract]
    public class RateUsInfo
    {
        /// <summary>
        /// Gets or sets a count of days from the last time rate us dialog showed
        /// </summary>
        [DataMember]
        public int LastShowDialogDaysCount { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether a user already said his mind
        /// </summary>
        [DataMember]
        public bool IsFeedbackAlreadyGiven { get; set; }

        /// <summary>
        /// Gets or sets a value indicating what result number sessions have was achieved
        /// </summary>
        [DataMember]
        public TimeSpan? SessionsResult { get; set; }
    }
}
