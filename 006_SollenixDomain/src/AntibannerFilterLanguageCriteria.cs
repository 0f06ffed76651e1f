/*
 * Bundles the criteria tied to one filter id: domain and country lists, an optional byte range and
 * a code page. All of them are set once through the constructor and are read-only from outside.
 */
namespace Sollenix.Domain
{
	using System.Collections.Generic;
	
	
	public class AntibannerFilterLanguageCriteria
	{
		
		public int FilterId
		{
			get;
			private set;
		}

		public List<string> Domains
		{
			get;
			private set;
		}

		public List<string> Countries
		{
			get;
			private set;
		}

		public Diapason AlphabetDiapason
		{
			get;
			private set;
		}

		public int CodePage
		{
			get;
			private set;
		}

		/// <summary>
		/// When omitted, the range stays null and the code page is -1; the lists are stored as
		/// passed, not copied.
		/// </summary>
		public AntibannerFilterLanguageCriteria(int filterId, List<string> domains, List<string> countries, Diapason alphabetDiapason = null, int codePage = -1)
		{
			this.FilterId = filterId;
			this.Domains = domains;
			this.Countries = countries;
			this.AlphabetDiapason = alphabetDiapason;
			this.CodePage = codePage;
		}
	}
}
