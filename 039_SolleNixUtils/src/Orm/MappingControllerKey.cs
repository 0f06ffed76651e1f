/*
 * Serves as the cache key for MappingController.GetInstance: two keys are equal when both the
 * connection string and the provider factory's type name match, so the same database reached
 * through the same provider shares one controller.
 */
namespace SolleNix.Utils.Orm
{
	internal class MappingControllerKey
	{
		private readonly string connectionString;
		private readonly string providerName;

		internal MappingControllerKey(string connectionString, string providerName)
		{
			this.connectionString = connectionString;
			this.providerName = providerName;
		}
		public string ConnectionString
		{
			get
			{
				return connectionString;
			}
		}

		public string ProviderName
		{
			get
			{
				return providerName;
			}
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			return obj.GetType() == typeof(MappingControllerKey) && Equals((MappingControllerKey)obj);
		}

		private bool Equals(MappingControllerKey other)
		{
			return Equals(other.connectionString, connectionString) && Equals(other.providerName, providerName);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				// Null fields hash as 0; multiplying the first hash by 397 before the XOR keeps
				// swapped or identical field values from cancelling each other out.
				return ((connectionString != null ? connectionString.GetHashCode() : 0) * 397) ^ (providerName != null ? providerName.GetHashCode() : 0);
			}
		}
	}
}
