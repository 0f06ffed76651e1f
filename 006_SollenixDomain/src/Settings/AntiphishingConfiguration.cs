/*
 * Holds three on/off anti-phishing settings that are serialized as a data contract. An instance
 * can start from defaults, from explicit values, or as a copy of the matching section of a
 * Configuration. Equality, hashing and the text form all read the same three properties, so two
 * instances with equal flags compare equal and hash alike.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Text;

namespace Sollenix.Domain.Settings
{
	/// <summary>
	/// Only the three properties marked DataMember are serialized, not the backing fields. The data
	/// contract serializer creates the object without running a constructor, so a member missing
	/// from the input stays false instead of taking the true defaults set below.
	/// </summary>
	[DataContract]
	public class AntiphishingConfiguration
	{
		private bool needToShowUnsafeRequestBlocked;

		private bool sendAnonymousStatistic;

		private bool isSoundAlertsUsed;
		/// <summary>
		/// Every flag starts on when no values are given.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public AntiphishingConfiguration()
		{
			this.NeedToShowUnsafeRequestBlocked = true;
			this.SendAnonymousStatistic = true;
			this.IsSoundAlertsUsed = true;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public AntiphishingConfiguration(bool needToShowUnsafeRequestBlocked, bool sendAnonymousStatistic, bool isSoundAlertsUsed)
		{
			this.NeedToShowUnsafeRequestBlocked = needToShowUnsafeRequestBlocked;
			this.SendAnonymousStatistic = sendAnonymousStatistic;
			this.IsSoundAlertsUsed = isSoundAlertsUsed;
		}
		/// <summary>
		/// Copies the three values out of configuration.AntiphishingConfiguration, so later changes
		/// to either object do not affect the other; a null configuration throws
		/// NullReferenceException.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public AntiphishingConfiguration(Configuration configuration)
		{
			this.NeedToShowUnsafeRequestBlocked = configuration.AntiphishingConfiguration.NeedToShowUnsafeRequestBlocked;
			this.SendAnonymousStatistic = configuration.AntiphishingConfiguration.SendAnonymousStatistic;
			this.IsSoundAlertsUsed = configuration.AntiphishingConfiguration.IsSoundAlertsUsed;
		}
		[DataMember]
		public bool NeedToShowUnsafeRequestBlocked
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.needToShowUnsafeRequestBlocked;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.needToShowUnsafeRequestBlocked = value;
			}
		}
		[DataMember]
		public bool SendAnonymousStatistic
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.sendAnonymousStatistic;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.sendAnonymousStatistic = value;
			}
		}
		[DataMember]
		public bool IsSoundAlertsUsed
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.isSoundAlertsUsed;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.isSoundAlertsUsed = value;
			}
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool Equals(object obj)
		{
			if (object.ReferenceEquals(null, obj))
			{
				return false;
			}
			if (object.ReferenceEquals(this, obj))
			{
				return true;
			}
			// An exact type match is required, so an instance of a derived class never equals this
			// one through this overload.
			if (obj.GetType() != typeof(AntiphishingConfiguration))
			{
				return false;
			}
			return this.Equals((AntiphishingConfiguration)obj);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool Equals(AntiphishingConfiguration other)
		{
			if (object.ReferenceEquals(null, other))
			{
				return false;
			}
			if (object.ReferenceEquals(this, other))
			{
				return true;
			}
			return other.SendAnonymousStatistic == this.SendAnonymousStatistic && other.IsSoundAlertsUsed == this.IsSoundAlertsUsed && other.NeedToShowUnsafeRequestBlocked == this.NeedToShowUnsafeRequestBlocked;
		}
		/// <summary>
		/// Each flag hashes to 1 when true and 0 when false, and the flags are mixed by multiplying
		/// by 397 and XOR-ing: with all flags true, 1 becomes 1*397^1 = 396, then 396*397^1 =
		/// 157213.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override int GetHashCode()
		{
			int num = this.NeedToShowUnsafeRequestBlocked.GetHashCode();
			num = (num * 397 ^ this.SendAnonymousStatistic.GetHashCode());
			return num * 397 ^ this.IsSoundAlertsUsed.GetHashCode();
		}
		/// <summary>
		/// Produces three "Name: value" lines separated by the platform newline, with no newline
		/// after the last line.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string ToString()
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.AppendFormat(CultureInfo.CurrentCulture, "NeedToShowUnsafeRequestBlocked: {0}", this.NeedToShowUnsafeRequestBlocked);
			stringBuilder.AppendLine();
			stringBuilder.AppendFormat(CultureInfo.CurrentCulture, "SendAnonymousStatistic: {0}", this.SendAnonymousStatistic);
			stringBuilder.AppendLine();
			stringBuilder.AppendFormat(CultureInfo.CurrentCulture, "IsSoundAlertsUsed: {0}", this.IsSoundAlertsUsed);
			return stringBuilder.ToString();
		}
	}
}
