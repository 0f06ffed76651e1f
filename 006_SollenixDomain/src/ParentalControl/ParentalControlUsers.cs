using System.Runtime.Serialization;
using Sollenix.Commons.Orm;

namespace Sollenix.Domain.ParentalControl
{
    /// <summary>
    /// Users of parent control
    /// </summary>
    [Table(TableName = "parent_control_users")]
    [DataContract]
    public class ParentalControlUsers
    {
        /// <summary>
        /// PrimaryKey
        /// </summary>
        [PrimaryKey(ColumnName = "user_id")]
        [DataMember]
        public string UserId { get; set; }

        /// <summary>
        /// Column: 'enabled'
        /// </summary>
        [Column(ColumnName = "enabled")]
        [DataMember]
        public bool Enabled { get; set; }

        /// <summary>
        /// Method for comparing current object with another one
        /// </summary>
        /// <param name="other">Parental control data</param>
        /// <returns></returns>
        protected bool Equals(ParentalControlUsers other)
        {
            // Identity is the user id alone, so two records for the same user with different
            // Enabled values are equal; this keeps one entry per user in sets and dictionaries.
            return string.Equals(UserId, other.UserId);
        }

        /// <summary>
        /// Method for comparing current object with another object
        /// </summary>
        /// <param name="obj">Another object</param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // Compares runtime types, so a derived class never equals a base instance.
            if (obj.GetType() != GetType())
                return false;
            return Equals((ParentalControlUsers)obj);
        }

        /// <summary>
        /// Method for getting hash code 
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // A null UserId hashes to 0, which matches Equals treating two null ids as equal.
            return UserId != null ? UserId.GetHashCode() : 0;
        }
    }  
}
