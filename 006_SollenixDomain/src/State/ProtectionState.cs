/*
 * Maps one row of the bracket-quoted protection_state table, holding three on/off switches for the
 * ad blocker, browsing security and parental control.
 */
using System.Runtime.Serialization;
using Sollenix.Commons.Orm;

namespace Sollenix.Domain.State
{
    /// <summary>
    /// Entity that describes protection state
    /// </summary>
    [DataContract]
    [Table(TableName = "[protection_state]")]
    public class ProtectionState
    {
        /// <summary>
        /// Declares no autoincrement, null value or start value, so the ORM gets no rule for
        /// generating this key.
        /// </summary>
        [PrimaryKey(ColumnName = "Id")]
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        [Column(ColumnName = "is_adblocker_enabled")]
        public bool IsAdblockerEnabled { get; set; }

        [DataMember]
        [Column(ColumnName = "is_browsing_security_enabled")]        
        public bool IsBrowsingSecurityEnabled { get; set; }

        [DataMember]
        [Column(ColumnName = "is_parental_control_enabled")]
        public bool IsParentalControlEnabled { get; set; }
    }
}
