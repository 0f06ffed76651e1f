namespace Sollenix.Domain.CommunityDataTypes
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Xml.Serialization;

	/// <summary>
	/// Common statistics
	/// </summary>
	[XmlRoot("statistics-general")]
	public class StatisticsGeneral
	{
		/// <summary>
		/// Date of statistics collection start
		/// </summary>
		[XmlElement(ElementName = "time-start")]
		public DateTime TimeStart { get; set; }

		/// <summary>
		/// Date of statistics collection finish
		/// </summary>
		[XmlElement(ElementName = "time-finish")]
		public DateTime TimeFinish { get; set; }

		/// <summary>
		/// Safebrowsing infomrmation
		/// </summary>
		[XmlElement(ElementName = "safebrowsing")]
		public SafebrowsingInfo[] Safebrowsing {
			get
			{
				// Built fresh from SafebrowsingBlockedInfo on each read, one entry per key; a null
				// dictionary makes serialization throw.
				return SafebrowsingBlockedInfo.Select(kv => new SafebrowsingInfo
					{ 
						Name = kv.Key, 
						Blocked = kv.Value 
					}).ToArray();
			}
			// The setter discards input, so deserialized safebrowsing entries never reach
			// SafebrowsingBlockedInfo.
			set
			{}
		}

		/// <summary>
		/// Blocked requests statistics(pageviews, requests, traffic saved)
		/// </summary>
		[XmlElement(ElementName = "adblock")]
		public long AdblockRequestFiltered { get; set; }

		/// <summary>
		/// Count of pageviews for all Internet.
		/// </summary>
		[XmlElement(ElementName = "pageviews")]
		public int PageViews { get; set; }

		/// <summary>
		/// Count of requests to webrequests via this user
		/// </summary>
		[XmlElement(ElementName = "requests")]
		public int Requests { get; set; }

		/// <summary>
		/// Bytes that were saved with using this filters
		/// </summary>
		[XmlElement(ElementName = "saved")]
		public long TraficSaved { get; set; }

		/// <summary>
		/// Dictionary that contains info about safebrowsing
		/// </summary>
		[XmlIgnore]
		public Dictionary<string, int> SafebrowsingBlockedInfo { get; set; }
	}
}
