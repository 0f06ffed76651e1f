using System.Collections.Generic;
using System.Runtime.Serialization;

using Sollenix.Commons.Orm;

namespace Sollenix.Domain
{
    /// <summary>
    /// Application conflict check class
    /// </summary>
    [Table(TableName = "app_conflicts")]
    [DataContract]
    public class AppConflictCheck
    {
        #region Public properties

        /// <summary>
        /// Gets or sets Conflict ID
        /// </summary>
        [DataMember]
        [PrimaryKey(ColumnName = "conflict_id")]
        public int ConflictId { get; set; }

        /// <summary>
        /// Gets or sets whether user ignored this conflict or not
        /// </summary>
        [DataMember]
        public bool IsIgnored { get; set; }

        /// <summary>
        /// Gets or sets application name
        /// </summary>
        [DataMember]
        public string ApplicationName { get; set; }

        /// <summary>
        /// Gets or sets hash of the web page location. This web page contains information about the problem and how to solve it
        /// </summary>
        [DataMember]
        public string ConflictWebPageHash { get; set; }

        /// <summary>
        /// Gets or sets whether program is running now
        /// </summary>
        [DataMember]
        public bool IsFound { get; internal set; }

        #endregion

        #region Public static variables

        /// <summary>
        /// Detected conflicts
        /// </summary>
        public static List<AppConflictCheck> ConflictsFound = new List<AppConflictCheck>();

        #endregion
    }
}
