using System;
using System.Runtime.CompilerServices;
namespace Sollenix.UI.Model
{
	/// <summary>
	/// Filter lib object
	/// </summary>
	public class FilterObject
	{
		/// <summary>
		/// Name
		/// </summary>
		public string Name { get; set; }
		/// <summary>
		/// Version
		/// </summary>
		public string Version { get; set; }
		/// <summary>
		/// Subscription url
		/// </summary>
		public string SubscriptionUrl { get; set; }
	} // End Class FilterObject

} // End Namespace Sollenix.UI.Model
