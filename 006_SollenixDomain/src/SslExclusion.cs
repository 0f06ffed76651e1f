/*
 * Maps one row of ssl_exclusions holding a domain, keyed by an autoincremented integer id that
 * starts at 1 and treats 0 as null.
 */
using System.Runtime.Serialization;
using Sollenix.Commons.Orm;

namespace Sollenix.Domain
{
    [DataContract]
    [Table(TableName = "ssl_exclusions")]
    public class SslExclusion
    {
        [PrimaryKey(ColumnName = "id", NullValue = 0, StartValue = 1, Autoincrement = Autoincrement.On)]
        [DataMember]
        public int Id { get; set; }

        [Column(ColumnName = "domain")]
        [DataMember]
        public string Domain { get; set; }
    }
}
