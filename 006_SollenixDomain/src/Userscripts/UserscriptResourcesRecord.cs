/*
 * Maps a row of the userscripts_resources table, keyed by its name column, with the resources
 * object kept in an XML column.
 */
using System.Data;
using Sollenix.Commons.Orm;

namespace Sollenix.Domain.Userscripts
{
	[Table(TableName = "[userscripts_resources]")]
	public class UserscriptResourcesRecord
	{
		[PrimaryKey(ColumnName = "name")]
		public string Name { get; set; }

		[Column(ColumnName = "userscript_resources", ColumnType = DbType.Xml)]
		public UserscriptResources Resources { get; set; }

		public UserscriptResourcesRecord()
		{
			Name = null;
			// Resources starts as an empty object, not null.
			Resources = new UserscriptResources();
		}
	}
}
