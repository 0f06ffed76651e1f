using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using Newtonsoft.Json;
using Sollenix.Commons.Utils;
using Sollenix.Domain.ParentalControl;
using Sollenix.Global.Model.Enums;

namespace Sollenix.Filter.ParentalControl
{
    /// <summary>
    /// Client of the domain-rating service that parental control asks about each domain, with a cache
    /// of the verdicts until they expire. The service address is a setting (<see cref="ServiceUrl"/>);
    /// while it is unset, or when the service fails, a domain gets the error verdict (not blocked,
    /// cached for an hour).
    /// </summary>
    public class ParentalControlApiClient
    {
        private const int REQUEST_TIMEOUT_MS = 10000;

        private readonly ConcurrentDictionary<string, ParentalControlDomainInfo> m_Cache =
            new ConcurrentDictionary<string, ParentalControlDomainInfo>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Address of the rating service; it is asked with "?domain={domain}&amp;sensitivity={level}" and
        /// answers a <see cref="ParentalControlDomainInfoDto"/> in JSON.
        /// </summary>
        public static string ServiceUrl { get; set; }

        public ParentalControlDomainInfo GetFromCache(string domain)
        {
            ParentalControlDomainInfo info;
            if (!m_Cache.TryGetValue(domain, out info))
                return null;

            if (info.Expired > DateTime.Now)
                return info;

            m_Cache.TryRemove(domain, out info);
            return null;
        }

        public void SetToCahce(string domain, ParentalControlDomainInfo info)
        {
            m_Cache[domain] = info;
        }

        public void RemoveFromCache(string domain)
        {
            ParentalControlDomainInfo info;
            m_Cache.TryRemove(domain, out info);
        }

        public void ClearCache()
        {
            m_Cache.Clear();
        }

        public ParentalControlDomainInfo GetFromWeb(string domain, int sensitivityLevel)
        {
            if (string.IsNullOrEmpty(ServiceUrl))
                return ParentalControlHelper.CreateErrorParentalControlDomainInfo(domain);

            try
            {
                var url = string.Format("{0}?domain={1}&sensitivity={2}", ServiceUrl, Uri.EscapeDataString(domain), sensitivityLevel);
                var request = (HttpWebRequest)WebRequest.Create(url);
                request.Timeout = REQUEST_TIMEOUT_MS;
                using (var response = request.GetResponse())
                using (var reader = new StreamReader(response.GetResponseStream()))
                {
                    var dto = JsonConvert.DeserializeObject<ParentalControlDomainInfoDto>(reader.ReadToEnd());
                    ParentalControlReason reason;
                    if (!Enum.TryParse(dto.Reason, true, out reason))
                        reason = ParentalControlReason.NoRating;

                    return new ParentalControlDomainInfo
                    {
                        Domain = domain,
                        Blocked = dto.Blocked,
                        Reason = reason,
                        Expired = DateTime.Now.AddMilliseconds(dto.ClientTtl)
                    };
                }
            }
            catch (Exception ex)
            {
                Logger.Warn("Parental control lookup of {0} failed: {1}", domain, ex.Message);
                return ParentalControlHelper.CreateErrorParentalControlDomainInfo(domain);
            }
        }
    }
}
