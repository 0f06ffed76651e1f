/*
 * Describes one application conflict record, keyed by an integer id, with a name, a page hash and
 * flags for ignored and found. It also keeps one process-wide list of found conflicts. The static
 * list is created once when the type is first used and is shared by every caller; nothing in this
 * class adds to it.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using Sollenix.Commons.Orm;

namespace Sollenix.Domain.Settings
{
	/// <summary>
	/// Only ConflictId and IsIgnored carry ORM column attributes; the other members are marked for
	/// data contract serialization only.
	/// </summary>
	[DataContract]
	[Table(TableName = "app_conflicts")]
	public class AppConflictCheck
	{
		public static List<AppConflictCheck> ConflictsFound;

		private int conflictId;

		private bool isIgnored;

		private string applicationName;

		private string conflictWebPageHash;

		private bool isFound;
		[MethodImpl(MethodImplOptions.NoInlining)]
		static AppConflictCheck()
		{
			AppConflictCheck.ConflictsFound = new List<AppConflictCheck>();
		}
		[DataMember]
		[PrimaryKey(ColumnName = "conflict_id")]
		public int ConflictId
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.conflictId;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.conflictId = value;
			}
		}
		[DataMember]
		[Column(ColumnName = "is_ignored")]
		public bool IsIgnored
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.isIgnored;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.isIgnored = value;
			}
		}
		[DataMember]
		public string ApplicationName
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.applicationName;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.applicationName = value;
			}
		}
		[DataMember]
		public string ConflictWebPageHash
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.conflictWebPageHash;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.conflictWebPageHash = value;
			}
		}
		[DataMember]
		public bool IsFound
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.isFound;
			}
			// The setter is internal, so code outside this assembly can read IsFound but cannot
			// assign it.
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal set
			{
				this.isFound = value;
			}
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public AppConflictCheck()
		{
		}
	}
}
