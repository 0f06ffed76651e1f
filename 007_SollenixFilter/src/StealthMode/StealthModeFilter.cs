/*
 * Applies stealth options to each request. TransformRequest edits or blocks the outgoing request,
 * TransformResponse rewrites the cookie and cache headers of the answer, and BuildInjectionContent
 * with SaveInjectedAppliedStealthModeOptions covers the options enforced by script on the page.
 * Each option that takes effect is OR-ed into the context's AppliedStealthModeOptions flags. When
 * a stealth whitelist rule has fired on the context, both transforms return without changes. Both
 * transforms use GetCookiePeriodMin, so a party's cookie rule is the same on the request and on
 * the response.
 */
namespace Sollenix.Filter.StealthMode
{
    using System;
    using System.Linq;
    using System.Text;
    using Sollenix.Filter.Http;
    using Sollenix.Global.Model.Enums;
    using Sollenix.Http.Protocol;

    /// <summary>
    /// Stealth mode filter: strips or replaces the request and response headers that
    /// <see cref="StealthModeConfiguration"/> names, and builds the script that turns off
    /// the browser APIs it blocks.
    /// </summary>
    public class StealthModeFilter
    {
        /// <summary>
        /// The filter keeps no per-request state. Everything that varies per request lives in the
        /// FilteringContext.
        /// </summary>
        private readonly StealthModeConfiguration m_Configuration;

        public StealthModeFilter(StealthModeConfiguration configuration)
        {
            m_Configuration = configuration;
        }

        /// <summary>
        /// True when stealth mode is configured and no stealth whitelist rule fired for the request.
        /// </summary>
        public static bool IsApplicable(FilteringContext filteringContext)
        {
            // Reads the filter held by FilteringServiceLocator.FilteringManager; null there means
            // stealth mode is off.
            return FilteringServiceLocator.FilteringManager.StealthModeFilter != null &&
                filteringContext.FiredStealthWhiteListFilterRule == null;
        }

        /// <summary>
        /// Applies the header options to the request. Returns a blocking response for a third-party
        /// request that carries credentials when third-party authorization is blocked, null otherwise.
        /// </summary>
        public HttpBlockedResponse TransformRequest(FilteringContext filteringContext)
        {
            if (filteringContext.FiredStealthWhiteListFilterRule != null)
                return null;

            var request = filteringContext.Request;
            // IsThirdParty is nullable, and an unknown value counts as first party.
            var thirdParty = filteringContext.IsThirdParty == true;
            var c = m_Configuration;

            // Checked first: a blocked request returns before any other header is changed, and
            // only this option is recorded.
            if (thirdParty && c.BlockThirdPartyAuthorization && request.Headers.ContainsKey("Authorization"))
            {
                Apply(filteringContext, StealthModeOption.BlockingThirdPartyAuthorization);
                return HttpBlockedResponse.CreateResponse(403, "Forbidden", (string)null);
            }

            // Set on every request, first party or third party.
            if (c.SendDoNotTrackHeader)
            {
                request.Headers.SetHeader("DNT", "1");
                Apply(filteringContext, StealthModeOption.SendingDoNotTrackHeader);
            }

            if (c.RemoveXClientDataHeader && request.Headers.ContainsKey("X-Client-Data"))
            {
                request.Headers.RemoveHeader("X-Client-Data");
                Apply(filteringContext, StealthModeOption.RemovingXClientDataHeader);
            }

            if (c.HideUserAgent)
            {
                // With no CustomUserAgent the header is removed instead of replaced.
                SetOrRemove(request, "User-Agent", c.CustomUserAgent);
                Apply(filteringContext, StealthModeOption.HidingUserAgent);
            }

            // Without a CustomIp no header is sent and HidingIp is not recorded.
            if (c.HideIp && !string.IsNullOrEmpty(c.CustomIp))
            {
                request.Headers.SetHeader("X-Forwarded-For", c.CustomIp);
                Apply(filteringContext, StealthModeOption.HidingIp);
            }

            // Only a third-party request that actually carries a Referer is changed, so the option
            // is recorded only when something changed.
            if (thirdParty && c.RemoveReferrerFromThirdPartyRequests && request.Headers.ContainsKey("Referer"))
            {
                SetOrRemove(request, "Referer", c.CustomReferrer);
                Apply(filteringContext, StealthModeOption.HidingReferrer);
            }

            // Cookies are removed from the request only when the period is 0. A positive period
            // (cookies may live a while) or -1 (not blocked) leaves them in place.
            if (request.Headers.ContainsKey("Cookie") && GetCookiePeriodMin(thirdParty) == 0)
            {
                request.Headers.RemoveHeader("Cookie");
                Apply(filteringContext, StealthModeOption.BlockingCookies);
            }

            if (thirdParty && c.DisableThirdPartyCache)
            {
                // Removing the conditional headers keeps the server from answering 304 against the
                // browser's cached validators.
                request.Headers.RemoveHeaders(new[] { "If-None-Match", "If-Modified-Since" });
                Apply(filteringContext, StealthModeOption.DisablingThirdPartyCache);
            }

            return null;
        }

        /// <summary>
        /// Applies the cookie and cache options to the response.
        /// </summary>
        public void TransformResponse(FilteringContext filteringContext)
        {
            var response = filteringContext.Response;
            // Nothing is done when the context has no response.
            if (response == null || filteringContext.FiredStealthWhiteListFilterRule != null)
                return;

            var thirdParty = filteringContext.IsThirdParty == true;
            var c = m_Configuration;
            var cookiePeriodMin = GetCookiePeriodMin(thirdParty);
            var setCookie = response.Headers["Set-Cookie"];
            // A period of -1 means this party's cookies are not blocked, so Set-Cookie passes
            // through unchanged.
            if (setCookie != null && cookiePeriodMin >= 0)
            {
                if (cookiePeriodMin == 0)
                {
                    response.Headers.RemoveHeader("Set-Cookie");
                }
                else
                {
                    // Cookies are kept but live no longer than the period.
                    var values = setCookie.Values.Select(value => LimitCookieLifetime(value, cookiePeriodMin)).ToList();
                    // Every Set-Cookie value is rewritten, and the header is replaced as a whole
                    // under its original name.
                    response.Headers.SetHeader(new Sollenix.Http.Protocol.HttpHeader(setCookie.HeaderName, values));
                }

                // Recorded both when cookies are removed and when their lifetime is limited.
                Apply(filteringContext, StealthModeOption.BlockingCookies);
            }

            if (thirdParty && c.DisableThirdPartyCache)
            {
                // Removing the validators and the expiry, and adding no-store, keeps the browser
                // from caching the third-party reply.
                response.Headers.RemoveHeaders(new[] { "ETag", "Last-Modified", "Expires" });
                response.Headers.SetHeader("Cache-Control", "no-store");
                Apply(filteringContext, StealthModeOption.DisablingThirdPartyCache);
            }
        }

        /// <summary>
        /// Marks the options that the injected script applies on the page.
        /// </summary>
        public void SaveInjectedAppliedStealthModeOptions(FilteringContext filteringContext)
        {
            var c = m_Configuration;
            // Mirrors the option checks in BuildInjectionContent. Flash and Java are recorded
            // separately here, although the script handles both with one plugins override.
            if (c.BlockWebRtc) Apply(filteringContext, StealthModeOption.BlockingWebRtc);
            if (c.BlockBrowserPushApi) Apply(filteringContext, StealthModeOption.BlockingBrowserPushApi);
            if (c.BlockBrowserLocationApi) Apply(filteringContext, StealthModeOption.BlockingBrowserLocationApi);
            if (c.BlockBrowserFlash) Apply(filteringContext, StealthModeOption.BlockingBrowserFlash);
            if (c.BlockBrowserJava) Apply(filteringContext, StealthModeOption.BlockingBrowserJava);
        }

        /// <summary>
        /// Script that removes the blocked browser APIs and, when the referrer was hidden, hides
        /// document.referrer too.
        /// </summary>
        public string BuildInjectionContent(FilteringContext filteringContext, bool isReferrerHidden)
        {
            var c = m_Configuration;
            var sb = new StringBuilder();
            // Each statement has its own try/catch, so one failing override does not stop the ones
            // after it.
            if (c.BlockWebRtc)
                sb.AppendLine("['RTCPeerConnection','webkitRTCPeerConnection','mozRTCPeerConnection','RTCDataChannel'].forEach(function(n){try{delete window[n];window[n]=undefined;}catch(e){}});");
            if (c.BlockBrowserPushApi)
                sb.AppendLine("try{if(window.PushManager){PushManager.prototype.subscribe=function(){return Promise.reject(new Error('Blocked'));};}}catch(e){}");
            if (c.BlockBrowserLocationApi)
                sb.AppendLine("try{if(navigator.geolocation){navigator.geolocation.getCurrentPosition=function(s,f){if(f)f({code:1,message:'Blocked'});};navigator.geolocation.watchPosition=function(s,f){if(f)f({code:1,message:'Blocked'});return 0;};}}catch(e){}");
            // Flash and Java share one override that makes navigator.plugins report an empty list.
            if (c.BlockBrowserFlash || c.BlockBrowserJava)
                sb.AppendLine("try{Object.defineProperty(navigator,'plugins',{get:function(){return [];}});}catch(e){}");
            // With no custom referrer, document.referrer reads as an empty string.
            if (isReferrerHidden)
                sb.AppendLine("try{Object.defineProperty(document,'referrer',{get:function(){return " + JsString(c.CustomReferrer ?? string.Empty) + ";}});}catch(e){}");
            // Statements are wrapped in an immediately invoked function. When no option adds a
            // statement, the result is an empty string.
            return sb.Length == 0 ? string.Empty : "(function(){" + sb + "})();";
        }

        /// <summary>
        /// -1 when cookies of this party are not blocked, 0 when they are removed, else the minutes
        /// they may live.
        /// </summary>
        private int GetCookiePeriodMin(bool thirdParty)
        {
            var c = m_Configuration;
            // Example: for a third party with BlockThirdPartyCookies off, the result is -1.
            if (thirdParty ? !c.BlockThirdPartyCookies : !c.BlockFirstPartyCookies)
                return -1;

            // Negative configured periods are clamped to 0, which removes the cookies. Example:
            // BlockThirdPartyCookiesPeriodMin 30 gives 30, and the response cookie gets
            // Max-Age=1800.
            return Math.Max(0, thirdParty ? c.BlockThirdPartyCookiesPeriodMin : c.BlockFirstPartyCookiesMin);
        }

        private static string LimitCookieLifetime(string setCookie, int periodMin)
        {
            // Splits on every ';' and drops existing Expires and Max-Age attributes regardless of
            // case, so the appended Max-Age is the only lifetime left.
            var attributes = setCookie.Split(';')
                .Where(a => !a.Trim().StartsWith("expires=", StringComparison.OrdinalIgnoreCase) &&
                            !a.Trim().StartsWith("max-age=", StringComparison.OrdinalIgnoreCase));
            // Example: "id=1; Expires=x; Path=/" with 30 minutes becomes "id=1; Path=/;
            // Max-Age=1800".
            return string.Join(";", attributes) + "; Max-Age=" + periodMin * 60;
        }

        private static void SetOrRemove(HttpRequest request, string header, string value)
        {
            if (string.IsNullOrEmpty(value))
                request.Headers.RemoveHeader(header);
            else
                request.Headers.SetHeader(header, value);
        }

        private static void Apply(FilteringContext filteringContext, StealthModeOption option)
        {
            // Flags only accumulate; nothing in this class clears them.
            filteringContext.AppliedStealthModeOptions |= option;
        }

        private static string JsString(string value)
        {
            // Backslashes are escaped before quotes, so the backslashes added for quotes are not
            // doubled.
            return "'" + value.Replace("\\", "\\\\").Replace("'", "\\'") + "'";
        }
    }
}
