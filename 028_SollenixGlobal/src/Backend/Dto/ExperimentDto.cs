namespace Sollenix.Global.Backend.Dto
{
	using System.Xml.Serialization;

	/// <summary>
	/// Experiment DTO
	/// </summary>
	[XmlRoot("experiments")]
	public class ExperimentDto
	{
		/// <summary>
		/// Gets or sets experiment value
		/// </summary>
		[XmlElement("version")]
		public string Value { get; set; }
	}
}
