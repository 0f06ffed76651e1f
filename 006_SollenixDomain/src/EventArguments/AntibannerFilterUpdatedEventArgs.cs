/*
 * Event arguments carrying the previous and the new state of an antibanner filter. Both are kept
 * in readonly fields.
 */
namespace Sollenix.Domain.EventArguments
{
	using System;
	using System.Runtime.Serialization;

	[DataContract]
	public class AntibannerFilterUpdatedEventArgs : EventArgs
	{
		/// <summary>
		/// The fields, not the get-only properties, are the data members, so data-contract
		/// serialization writes and restores them directly.
		/// </summary>
		[DataMember]
		private readonly AntibannerFilter m_OldAntibannerFilter;

        [DataMember]
		private readonly AntibannerFilter m_NewAntibannerFilter;

		public AntibannerFilterUpdatedEventArgs(AntibannerFilter oldAntibannerFilter, AntibannerFilter newAntibannerFilter)
		{
			this.m_NewAntibannerFilter = newAntibannerFilter;
			this.m_OldAntibannerFilter = oldAntibannerFilter;
		}
		
		public AntibannerFilter OldAntibannerFilter
		{
			get
			{
				return this.m_OldAntibannerFilter;
			}
		}

		public AntibannerFilter NewAntibannerFilter
		{
			get
			{
				return this.m_NewAntibannerFilter;
			}
		}
	}
}
