using System;
using System.Collections.Generic;

namespace Sollenix.Safebrowsing {
	/// <summary>
	/// Represents a Safebrowsing list (malware/phishing)
	/// </summary>
	public class SafebrowsingList
	{
		static readonly List<SafebrowsingList> REGISTERED_LISTS;

		/// <summary>
		/// List ID
		/// </summary>
		public int ListId { get; private set; }
		
		/// <summary>
		/// Lists name
		/// </summary>
		public string Name { get; private set; }
		
		/// <summary>
		/// ApiServicePoint
		/// </summary>
		internal SafebrowsingApiServicePoint ApiServicePoint { get; private set; }

        private SafebrowsingList(int listId, string listName, SafebrowsingApiServicePoint apiServicePoint = null)
		{
			ListId = listId;
			Name = listName;
			ApiServicePoint = apiServicePoint;

		    // Ids must be unique because the database stores lists by ListId and GetListById
		    // returns the first match.
		    foreach(SafebrowsingList list in REGISTERED_LISTS)
		    {
				if(list.ListId == listId)
				{
					throw new System.ApplicationException("List with this listId is already registered");
				}
			}
			
			// Lists only register themselves from the private constructor, so the registered set
			// is fixed to the instances the static constructor creates.
			REGISTERED_LISTS.Add(this);
		}
		
		static SafebrowsingList()
		{
			// The registry must exist before the list instances below are built, since their
			// constructor adds to it.
			REGISTERED_LISTS = new List<SafebrowsingList>();

            SollenixMalwareList = new SafebrowsingList(101, "sollenix-malware-shavar", SafebrowsingConstants.SollenixApiServicePoint);
            SollenixPhishingList = new SafebrowsingList(102, "sollenix-phishing-shavar", SafebrowsingConstants.SollenixApiServicePoint);
		}
		
		/// <summary>
		/// Sollenix phishing list
		/// </summary>
		public static SafebrowsingList SollenixPhishingList { get; private set; }

	    /// <summary>
	    /// Sollenix malware list
	    /// </summary>
        public static SafebrowsingList SollenixMalwareList { get; private set; }
		
		/// <summary>
		/// Gets safebrowsing list by list name
		/// </summary>
		/// <param name="listName">List name</param>
		/// <returns>List object or null if list with specified name is not registered</returns>
		public static SafebrowsingList GetListByName(string listName) 
		{
			foreach(SafebrowsingList list in REGISTERED_LISTS)
			{
				if(list.Name==listName)
					return list;
			}
			return null;
		}

		/// <summary>
		/// Gets safebrowsing list by list ID
		/// </summary>
		/// <param name="listId">List ID</param>
		/// <returns>List object or null if list with specified ID is not registered</returns>
		public static SafebrowsingList GetListById(int listId) 
		{
			// This is a linear scan, which is fine for the small fixed registry; an unknown id
			// returns null.
			foreach(SafebrowsingList list in REGISTERED_LISTS)
			{
				if(list.ListId==listId)
					return list;
			}
			return null;
		}
		
		/// <summary>
		/// ToString
		/// </summary>
		/// <returns>List name</returns>
		public override string ToString()
		{
			return Name;
		}
	}
}
