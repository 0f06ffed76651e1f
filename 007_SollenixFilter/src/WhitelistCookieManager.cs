namespace Sollenix.Filter
{
	using System;
	using System.Runtime.CompilerServices;

	using Sollenix.Commons.Collections;
	using Sollenix.Commons.Utils;
	using Sollenix.Filter.Http;
	using Sollenix.Http.Protocol;

	/// <summary>
	/// Responsible for work with whitelist cookies
	/// </summary>
	public static class WhitelistCookieManager
	{
		/// <summary>
		/// Browsing Security whitelist cookie
		/// </summary>
		private static readonly WhitelistCookie SB_COOKIE = new WhitelistCookie
		{
			CookieName = Guid.NewGuid().ToString("N"),
			Type = CookieType.BrowsingSecurity
		};

		/// <summary>
		/// ParentalControl whitelist cookie
		/// </summary>
		private static readonly WhitelistCookie PARENTAL_COOKIE = new WhitelistCookie
		{
			CookieName = Guid.NewGuid().ToString("N")
		};

		/// <summary>
		/// Ad whitelist cookies cache
		/// Format: request url => cookie
		/// </summary>
		private static readonly Cache<string, WhitelistCookie> AD_COOKIES_CACHE = new Cache<string, WhitelistCookie>(500);

		/// <summary>
		/// Generates a new cookie for specified request url
		/// </summary>
		/// <param name="requestUrl">Request URL</param>
		/// <param name="cookieType">Cookie type</param>
		/// <returns>Cookie name</returns>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public static string GenerateCookieName(string requestUrl, CookieType cookieType)
		{
			if (cookieType == CookieType.BrowsingSecurity)
			{
				return SB_COOKIE.CookieName;
			}

			if (cookieType == CookieType.ParentalControl)
			{
				return PARENTAL_COOKIE.CookieName;
			}

			WhitelistCookie cookie;
			if (AD_COOKIES_CACHE.ContainsKey(requestUrl))
			{
				cookie = AD_COOKIES_CACHE[requestUrl];
				cookie.TimeAdded = DateTime.Now;
				return cookie.CookieName;
			}

			cookie = new WhitelistCookie
			{
				CookieName = Guid.NewGuid().ToString("N"),
				Type = cookieType,
				TimeAdded = DateTime.Now
			};
			AD_COOKIES_CACHE.Add(requestUrl, cookie);
			return cookie.CookieName;
		}

		/// <summary>
		/// Looks up whitelist cookie for specified http request and request url
		/// </summary>
		/// <param name="request">HTTP request</param>
		/// <param name="requestUrl">Request URL</param>
		/// <param name="cookieType">Cookie type</param>
		/// <returns>POSITIVE whitelist cookie if such exists</returns>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public static WhitelistCookie GetWhitelistCookie(HttpRequest request, string requestUrl, CookieType cookieType)
		{
			var cookiesString = request.Cookie;

			if (cookieType == CookieType.BrowsingSecurity)
			{
				if (!StringUtils.Contains(cookiesString, SB_COOKIE.CookieName))
				{
					return null;
				}

				return SB_COOKIE;
			}

			if (cookieType == CookieType.ParentalControl)
			{
				if (!StringUtils.Contains(cookiesString, PARENTAL_COOKIE.CookieName))
				{
					return null;
				}

				return PARENTAL_COOKIE;
			}

			if (!AD_COOKIES_CACHE.ContainsKey(requestUrl))
			{
				return null;
			}

			var candidateCookie = AD_COOKIES_CACHE[requestUrl];
			if (candidateCookie.IsExpired)
			{
				AD_COOKIES_CACHE.Remove(requestUrl);
				return null;
			}

			if (!StringUtils.Contains(cookiesString, candidateCookie.CookieName))
			{
				return null;
			}

			return candidateCookie;
		}

		/// <summary>
		/// Removes whitelist cookie
		/// </summary>
		/// <param name="response">HTTP response</param>
		/// <param name="cookie">Whitelist cookie</param>
		public static void RemoveWhitelistCookie(HttpResponse response, WhitelistCookie cookie)
		{
			if (cookie == null)
			{
				return;
			}

			response.SetCookie = string.Format("{0}; max-age=0; expires=Thu, 01 Jan 1970 00:00:00 UTC", cookie.CookieName);
		}

		/// <summary>
		/// Sets session cookie
		/// </summary>
		/// <param name="domainName">Domain name</param>
		/// <param name="response">HTTP response</param>
		/// <param name="cookieType">Cookie type</param>
		public static void SetSessionCookie(string domainName, HttpResponse response, CookieType cookieType)
		{
			string cookieName;
			switch (cookieType)
			{
				case CookieType.BrowsingSecurity:
					cookieName = SB_COOKIE.CookieName;
					break;
				case CookieType.ParentalControl:
					cookieName = PARENTAL_COOKIE.CookieName;
					break;
				default:
					throw new InvalidOperationException(string.Format("Cannot set whitelist cookie for {0}", cookieType));
			}

			domainName = domainName == "localhost" ? string.Empty : "." + domainName;

			response.SetCookie = string.Format("{0}=1; Path=/; domain={1};", cookieName, domainName);
		}

		/// <summary>
		/// Cookie type
		/// </summary>
		public enum CookieType
		{
			/// <summary>
			/// Ad cookie
			/// </summary>
			AdBlocker,

			/// <summary>
			/// Browsing Security cookie
			/// </summary>
			BrowsingSecurity,

			/// <summary>
			/// ParentalControl cookie
			/// </summary>
			ParentalControl,
		}

		/// <summary>
		/// Whitelist cookie
		/// </summary>
		public class WhitelistCookie
		{
			/// <summary>
			/// Gets the cookie name
			/// </summary>
			public string CookieName { get; set; }

			/// <summary>
			/// Gets or sets the cookie type
			/// </summary>
			public CookieType Type { get; set; }

			/// <summary>
			/// Gets or sets time added
			/// </summary>
			public DateTime TimeAdded { get; set; }

			/// <summary>
			/// Gets the value indicating whether the cookie has expired
			/// </summary>
			public bool IsExpired
			{
				get
				{
					switch (this.Type)
					{
						case CookieType.AdBlocker:
							// Ad cookie expires in 10 seconds
							return DateTime.Now.Subtract(this.TimeAdded) > TimeSpan.FromSeconds(10);
						default:
							return false;
					}
				}
			}
		}
	}
}
