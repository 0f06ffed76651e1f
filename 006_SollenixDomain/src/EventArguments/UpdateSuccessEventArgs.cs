/*
 * Reports a successful update to handlers, with a release notes URL and a flag saying whether any
 * scripts failed to migrate; both are set after construction.
 */
namespace Sollenix.Domain.EventArguments
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.Serialization;

	[DataContract]
	public class UpdateSuccessEventArgs : EventArgs
	{
		/// <summary>
		/// Stays null unless the sender assigns ReleaseNotesUrl.
		/// </summary>
		[DataMember]
		private string releaseNotesUrl;

		/// <summary>
		/// Defaults to false, which reads as "every script migrated" until a sender sets it to
		/// true.
		/// </summary>
		[DataMember]
		private bool notAllScriptsMigrated;

		public bool NotAllScriptsMigrated
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.notAllScriptsMigrated;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.notAllScriptsMigrated = value;
			}
		}

		public string ReleaseNotesUrl
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.releaseNotesUrl;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.releaseNotesUrl = value;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public UpdateSuccessEventArgs()
		{
		}
	}
}
