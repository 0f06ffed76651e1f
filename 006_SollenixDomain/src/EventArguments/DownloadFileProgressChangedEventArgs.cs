/*
 * Reports download progress to handlers; unlike most of these argument classes it is mutable, and
 * the caller sets CurrentProgress after construction.
 */
namespace Sollenix.Domain.EventArguments
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.Serialization;

	[DataContract]
	public class DownloadFileProgressChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Starts at 0 until the setter runs; the setter stores any integer, with no range check.
		/// </summary>
		[DataMember]
		private int currentProgress;
		public int CurrentProgress
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.currentProgress;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.currentProgress = value;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public DownloadFileProgressChangedEventArgs()
		{
		}
	}
}
