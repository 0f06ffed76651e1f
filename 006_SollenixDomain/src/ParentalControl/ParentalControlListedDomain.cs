using System.Runtime.Serialization;
using Sollenix.Commons.Orm;

namespace Sollenix.Domain.ParentalControl
{
    /// <summary>
    /// User-added domains, such as white/blacklisted
    /// </summary>
    [Table(TableName = "[listed_domains]")]
    [DataContract]
    public class ParentalControlListedDomain
    {
        /// <summary>
        /// PrimaryKey
        /// </summary>
        [PrimaryKey(ColumnName = "id", StartValue = 1, NullValue = 0, Autoincrement = Autoincrement.Enable)]
        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// Column: 'domain'
        /// </summary>
        [Column(ColumnName = "domain")]
        [DataMember]
        public string Domain { get; set; }
        
        /// <summary>
        /// Column: 'is_whitelisted'
        /// </summary>
        [Column(ColumnName = "is_whitelisted")]
        [DataMember]
        public bool IsWhitelisted { get; set; }
    }  
}
