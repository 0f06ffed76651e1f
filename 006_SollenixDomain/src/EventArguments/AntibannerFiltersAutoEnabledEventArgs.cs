/*
 * Event arguments wrapping a list of antibanner filters. The list is stored by reference in a
 * data-member field and returned as is by the property.
 */
namespace Sollenix.Domain.EventArguments
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.Serialization;

	[DataContract]
	public class AntibannerFiltersAutoEnabledEventArgs : EventArgs
	{
		[DataMember]
		private readonly List<AntibannerFilter> m_Filters;
		
		public AntibannerFiltersAutoEnabledEventArgs(List<AntibannerFilter> filters)
		{
			this.m_Filters = filters;
		}

		public List<AntibannerFilter> AntibannerFilters
		{
			get
			{
				return this.m_Filters;
			}
		}
	}
}
