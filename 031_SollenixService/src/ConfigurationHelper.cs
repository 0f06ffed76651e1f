/*
 * Converts settings objects into runtime values: an IWebProxy or null from the network settings,
 * and deduplicated string lists of browser process names and SSL-exclusion domains. The three
 * static methods share no state and may be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Runtime.CompilerServices;
using Sollenix.Commons.Network;
using Sollenix.Domain;
using Sollenix.Domain.Settings;

namespace Sollenix.Service
{
	public static class ConfigurationHelper
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static IWebProxy GetWebProxy(NetworkConfiguration networkConfiguration)
		{
			if(networkConfiguration==null)
				return null;
			// Null means no proxy: it is returned for bypass-all and unrecognised settings, and in
			// the auto branch when the filtration mode is Proxy.
			IWebProxy webProxy=null;
			switch(networkConfiguration.ProxySettings)
			{
				case ProxySettings.BypassAllUseAuto:
					if(networkConfiguration.FiltrationMode==FiltrationMode.Proxy)
						return webProxy;
					webProxy=(IWebProxy)HttpUtils.DefaultWebProxy;
					webProxy.Credentials=CredentialCache.DefaultCredentials;
					return webProxy;
				case ProxySettings.BypassAllUseManual:
					try
					{
						var str=networkConfiguration.ProxyHost;
						int? proxyPort=networkConfiguration.ProxyPort;
						// An unset port falls back to 3218, and a set port is used as it is.
						int proxyPort2=(!proxyPort.HasValue)?3218:proxyPort.GetValueOrDefault();
						webProxy=new WebProxy(str,proxyPort2);
						if(String.IsNullOrEmpty(networkConfiguration.ProxyUser))
							webProxy.Credentials=CredentialCache.DefaultCredentials;
						else
							webProxy.Credentials=new NetworkCredential(networkConfiguration.ProxyUser,networkConfiguration.ProxyPassword??string.Empty);
					}
					catch
					{
						// Any exception while building the manual proxy yields null rather than
						// propagating.
						return null;
					}
					return webProxy;
				case ProxySettings.BypassAll:
					return webProxy;
				default:
					return webProxy;
			}
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static List<string> GetBrowserProcessNames(IEnumerable<Browser> browsers)
		{
			var list=new System.Collections.Generic.List<System.String>();
			foreach(var current in browsers)
			{
				if(current.IsEnabled && !String.IsNullOrEmpty(current.ExecutableName))
				{
					// One field may hold several names joined by '#', so "a.exe # b.exe" gives
					// "a.exe" and "b.exe"; a name already listed is kept once, in first-seen
					// order.
					var array=current.ExecutableName.Split(new []{'#'});
					foreach(var executableName in array)
					{
						var name=executableName.Trim();
						if(!list.Contains(name))
							list.Add(name);
					}
				}
			}
			return list;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static List<string> GetSslExclusionDomains(IEnumerable<SslExclusion> sslExclusions)
		{
			var list=new System.Collections.Generic.List<System.String>();
			foreach(var current in sslExclusions)
			{
				if(!String.IsNullOrEmpty(current.Domain))
				{
					var text=current.Domain.Trim();
					// Deduplication compares the converted form, so two spellings with the same
					// punycode are kept once.
					text=UrlUtils.ToPunycode(text);
					if(!list.Contains(text))
						list.Add(text);
				}
			}
			return list;
		}
	}
}
