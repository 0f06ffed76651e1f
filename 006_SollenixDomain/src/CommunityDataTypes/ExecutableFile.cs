namespace Sollenix.Domain.CommunityDataTypes
{
	using System.Xml.Serialization;

	/// <summary>
	/// Executable file (exe, dmg, pkg, etc.)
	/// </summary>
	[XmlRoot("executed-file")]
	public class ExecutableFile
	{
		/// <summary>
		/// File name
		/// </summary>
		[XmlElement(ElementName = "file-name")]
		public string FileName { get; set; }

		/// <summary>
		/// Url to executable file
		/// </summary>
		[XmlElement(ElementName = "download-url")]
		public string DownloadUrl { get; set; }

		/// <summary>
		/// Url from which access to the file received
		/// </summary>
		[XmlElement(ElementName = "referer-url")]
		public string Referer { get; set; }

		/// <summary>
		/// Length of executable file
		/// </summary>
		[XmlElement(ElementName = "length")]
		public string Length { get; set; }
	}
}
