/*
 * Data-contract description of a userscript with an empty constructor and one that sets all six
 * properties. ToString joins them into one comma-separated key=value line.
 */
namespace Sollenix.Domain
{
	using System.Runtime.Serialization;
	using System.Text;

	[DataContract]
	public class UserscriptInfo
	{
		public UserscriptInfo()
		{ }

		public UserscriptInfo(string userscriptId, string name, string description, bool permanent, bool isEnabled, string version)
		{
			this.UserscriptId = userscriptId;
			this.Name = name;
			this.Description = description;
			this.Permanent = permanent;
			this.IsEnabled = isEnabled;
			this.Version = version;
		}

		[DataMember]
		public string UserscriptId { get; set; }

		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public string Description { get; set; }

		[DataMember]
		public bool Permanent { get; set; }

		[DataMember]
		public bool IsEnabled { get; set; }

		[DataMember]
		public string Version { get; set; }

		public override string ToString()
		{
			var sb = new StringBuilder();

			// Example: id "a", name "b", description "c", permanent true, enabled false, version
			// "1" gives
			// "UserscriptId=a,Name=b,Description=c,Permanent=True,IsEnabled=False,Version=1"; null
			// strings render as empty.
			sb.AppendFormat("UserscriptId={0},Name={1},Description={2},Permanent={3},IsEnabled={4},Version={5}",
				this.UserscriptId,
				this.Name,
				this.Description,
				this.Permanent,
				this.IsEnabled,
				this.Version);

			return sb.ToString();
		}
	}

}
