using System;
using System.Runtime.CompilerServices;
namespace Sollenix.UI
{
	/// <summary>
	/// Object changed event arguments
	/// </summary>
	public class AbstractObjectChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Returns old value of the changed setting
		/// </summary>
		public object OldValue { get; set; }
		/// <summary>
		/// Returns new value of the changed setting
		/// </summary>
		public object NewValue { get; set; }
	} // End Class AbstractObjectChangedEventArgs

} // End Namespace Sollenix.UI
