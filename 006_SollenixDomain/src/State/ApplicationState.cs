/*
 * Holds one stored application state row whose configuration, license info and update info are
 * each kept in an XML column, and gives it a text dump and value equality over those three parts.
 */
#region

using System.Text;
using Sollenix.Commons.Lang;
using Sollenix.Commons.Orm;
using Sollenix.Domain.Settings;

#endregion

namespace Sollenix.Domain.State {
	[Table(TableName = "[application_state]")]
	public class ApplicationState {
		[PrimaryKey(ColumnName = "id")]
		public int Id { get; set; }
		
		[Column(ColumnName = "configuration", ColumnType = System.Data.DbType.Xml)]
		public Configuration Configuration { get; set; }
		/// <summary>
		/// The license info is mapped to the column named application.
		/// </summary>
		[Column(ColumnName = "application", ColumnType = System.Data.DbType.Xml)]
		public LicenseInfo LicenseInfo { get; set; }
		
		[Column(ColumnName = "update_info", ColumnType = System.Data.DbType.Xml)]
		public UpdateInfo UpdateInfo { get; set; }
		
		public override string ToString () {
			StringBuilder sb = new StringBuilder ();

			sb.AppendLine ("Configuration");
			sb.AppendLine ();
			sb.AppendLine (Configuration.SafeToString ());
			sb.AppendLine ();
			sb.AppendLine ("License info");
			sb.AppendLine ();
			sb.AppendFormat ("{0}", LicenseInfo.SafeToString ());
			sb.AppendLine ();

			sb.AppendLine ("Update info");
			sb.AppendLine ();
			sb.AppendFormat ("{0}", UpdateInfo.SafeToString ());
			sb.AppendLine ();

			return sb.ToString ();
		}
		
		/// <summary>
		/// The exact type check means an instance of a derived class never equals an
		/// ApplicationState.
		/// </summary>
		public override bool Equals (object obj) {
			if (ReferenceEquals (null, obj))
				return false;

			if (ReferenceEquals (this, obj))
				return true;

			if (obj.GetType () != typeof (ApplicationState))
				return false;

			return Equals ((ApplicationState)obj);
		}

		/// <summary>
		/// Compares only the three XML parts and ignores Id, so two rows with different ids but the
		/// same contents are equal.
		/// </summary>
		public bool Equals (ApplicationState other) {
			if (ReferenceEquals (null, other))
				return false;

			if (ReferenceEquals (this, other))
				return true;

			if (!Equals (other.Configuration, Configuration))
				return false;

			if (!Equals (other.LicenseInfo, LicenseInfo))
				return false;

			if (!Equals (other.UpdateInfo, UpdateInfo))
				return false;

			return true;
		}
		
		/// <summary>
		/// Hashes the same three parts that Equals compares, so equal objects get the same hash,
		/// and a null part counts as 0.
		/// </summary>
		public override int GetHashCode () {
			unchecked {
				int result;

				result = (Configuration == null) ? 0 : Configuration.GetHashCode ();

				// Multiplication binds tighter than XOR, so this is (result * 397) ^ hash, and
				// inside unchecked an overflowing product wraps instead of throwing.
				result = result * 397 ^ (LicenseInfo == null ? 0 : LicenseInfo.GetHashCode ());
				result = result * 397 ^ (UpdateInfo == null ? 0 : UpdateInfo.GetHashCode ());
				
				return result;
			}
		}
	}
}
