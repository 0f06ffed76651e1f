/*
 * A bindable model that holds the userscript-detection toggle and implements
 * INotifyPropertyChanged.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Sollenix.UI.Annotations;

namespace Sollenix.UI.Model
{
	public class UserscriptSettingsUI : INotifyPropertyChanged
	{
		/// <summary>
		/// This auto-property's setter never calls OnPropertyChanged.
		/// </summary>
		public bool IsUserscriptDetectionEnabled { get; set; }

		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// CallerMemberName fills propertyName with the caller's member name when the argument is
		/// omitted.
		/// </summary>
		[NotifyPropertyChangedInvocator]
		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{}
	}
}
