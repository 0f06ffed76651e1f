using Sollenix.Commons.Orm;

namespace Sollenix.Domain.Userscripts
{
  /// <summary>
  /// Composite key: each script holds at most one row per property name, and a second value with
  /// the same name collides with the first.
  /// </summary>
  [Table(TableName = "[userscripts_gm_properties]")]
  public class UserscriptGmProperty
  {
    /// <summary>Gets or sets UserscriptName field</summary>
    [PrimaryKey(ColumnName = "userscript_name")]
    public string UserscriptName { get; set; }

    /// <summary>Gets or sets PropertyName field</summary>
    [PrimaryKey(ColumnName = "property_name")]
    public string PropertyName { get; set; }

    /// <summary>Gets or sets PropertyValue field</summary>
    [Column(ColumnName = "property_value")]
    public string PropertyValue { get; set; }

    /// <summary>Initializes a new instance of the UserscriptGmProperty class.</summary>
    public UserscriptGmProperty()
    {
    }
  }
}
