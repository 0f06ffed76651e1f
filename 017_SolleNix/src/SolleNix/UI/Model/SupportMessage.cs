/*
 * Holds the text fields gathered for a support request (settings, OS and .NET versions,
 * application ID, language, app version, logs and tasks), plus two methods returning debug-info
 * and application-state strings.
 */
namespace Sollenix.UI.Model
{
	public class SupportMessage
	{
		public string MainSettings { get; set; }

		public string OsVersion { get; set; }

		public string DotNetVersion { get; set; }

		public string ApplicationId { get; set; }

		public string Language { get; set; }

		public string AppVersion { get; set; }

		public string Logs { get; set; }

		public string Tasks { get; set; }

		public string AdditionalSettings { get; set; }

		public string AdvancedSettings { get; set; }

		/// <summary>
		/// This returns null, so callers must handle a null result.
		/// </summary>
		public string GetDebugInfo()
		{
			return null;
		}

		public string GetApplicationState()
		{
			return null;
		}
	}
}
