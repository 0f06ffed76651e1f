using Sollenix.Commons.Orm;
using System;
using System.Runtime.Serialization;
using System.Text;

namespace Sollenix.Domain.Userscripts
{
  /// <summary>
  /// Persisted as a database row keyed by Name and serialized by data contract, so properties that
  /// are to survive either path need both attributes.
  /// </summary>
  [DataContract]
  [Table(TableName = "[userscripts]")]
  public class UserscriptInfo
  {
    /// <summary>Gets or sets Name field</summary>
    [DataMember]
    [PrimaryKey(ColumnName = "name")]
    public string Name { get; set; }

    /// <summary>Gets or sets LastUpdateTime field</summary>
    [DataMember]
    [Column(ColumnName = "last_update_time")]
    public DateTime LastUpdateTime { get; set; }

    /// <summary>Gets or sets IsEnabled field</summary>
    [DataMember]
    [Column(ColumnName = "is_enabled")]
    public bool IsEnabled { get; set; }

    /// <summary>Gets or sets Meta field</summary>
    [DataMember]
    [Column(ColumnName = "userscript_meta", ColumnType = System.Data.DbType.Xml)]
    public UserscriptMeta Meta { get; set; }

    /// <summary>
    /// Returns a <see cref="System" />.
    /// <see cref="System.String" /> that represents this instance.
    /// </summary>
    /// <returns>
    /// A <see cref="System.String" /> that represents this instance.
    /// </returns>
    public override string ToString()
    {
      StringBuilder stringBuilder = new StringBuilder();
      // Meta is dereferenced without a check, so a record whose Meta was set to null throws here.
      stringBuilder.AppendFormat("Name={0}, Enabled={1}, Version={2}, LastUpdateTime={3}", (object) this.Name, (object) this.IsEnabled, (object) this.Meta.Version, (object) this.LastUpdateTime);
      return stringBuilder.ToString();
    }

    /// <summary>Initializes a new instance of the UserscriptInfo class.</summary>
    public UserscriptInfo()
    {
      // Meta starts non-null so ToString and other readers can reach Meta.Version on a fresh
      // record.
      this.Meta = new UserscriptMeta();
      // A new record is stamped with local time at creation and enabled by default.
      this.LastUpdateTime = DateTime.Now;
      this.IsEnabled = true;
    }
  }
}
