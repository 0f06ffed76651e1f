namespace Sollenix.Domain.CommunityDataTypes
{
	using System.Xml.Serialization;

	/// <summary>
	/// List of installed programs
	/// </summary>
	[XmlRoot("installed-programs")]
	public class InstalledProgramsList
	{
		/// <summary>
		/// Installed programs
		/// </summary>
		[XmlElement(ElementName = "programs")]
		public InstalledProgram[] Programs { get; set; }
	}
}
