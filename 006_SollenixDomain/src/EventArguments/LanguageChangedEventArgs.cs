/*
 * Carries the new language code to handlers; the code is set once through a private setter in the
 * constructor and is read-only to everyone else.
 */
namespace Sollenix.Domain.EventArguments
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.Serialization;

	[DataContract]
	public class LanguageChangedEventArgs : EventArgs
	{
		/// <summary>
		/// The private setter is its only writer.
		/// </summary>
		private string languageCode;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public LanguageChangedEventArgs(string languageCode)
		{
			this.NewLanguageCode = languageCode;
		}

		public string NewLanguageCode
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.languageCode;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private set
			{
				this.languageCode = value;
			}
		}
	}
}
