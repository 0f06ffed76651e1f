/*
 * Holds what is known about a page's host: encoding, language from the header, html tag and meta
 * tag, host name and title, all set once through optional constructor parameters.
 */
using System;
using System.Text;
using Sollenix.Commons.Lang;

namespace Sollenix.Filter
{
	public class HostInfo
	{
		public string Host { get; private set; }

		public Encoding HostEncoding { get; private set; }

		public string ContentLanguageHeader { get; private set; }

		public string ContentLanguageTag { get; private set; }

		public string ContentLanguageMeta { get; private set; }

		public string Title { get; private set; }

		public string TopLevelDomain
		{
			get
			{
				try
				{
					var startIndex = Host.LastIndexOf(".");
					if (startIndex == -1)
					{
						return null;
					}
					return Host.Substring(startIndex + 1);
				}
				catch (Exception ex)
				{
					Logger.Warn("Error on get top level domain from host: {0}, with error {1}", Host, ex.FormatException());
				}
				return null;
			}
		}

		public HostInfo(Encoding hostEncoding = null, string contentLanguageHeader = null, 
			string contentLanguageTag = null, string contentLanguageMeta = null, string host = null, string title = null)
		{
			HostEncoding = hostEncoding;
			ContentLanguageHeader = contentLanguageHeader;
			ContentLanguageTag = contentLanguageTag;
			ContentLanguageMeta = contentLanguageMeta;
			Host = host;
			Title = title;
		}
	}
}
