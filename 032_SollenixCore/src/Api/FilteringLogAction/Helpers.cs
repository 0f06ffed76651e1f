/*
 * Converts managed filtering-log event arguments into the native AGCApi event structures. Scalar
 * fields are copied one to one. Strings and rule lists become unmanaged UTF-8 blocks through
 * MarshalUtils, and every block is added to the caller's allocated queue. The caller owns that
 * queue and frees it after the native call. The returned structures hold raw pointers into those
 * blocks, so they are only usable until the queue is freed. RulesToPtr builds the pointer arrays
 * for the rule lists.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using SolleNix.Utils.Interop;
using Sollenix.Core.AGApi;
using Sollenix.Core.Api.ProxyServer.EventArgs;

namespace Sollenix.Core.Api.FilteringLogAction
{
    /// <summary>
    /// Converts the managed filtering events to the native structures the filtering-log calls
    /// take (FilteringLogRuleGenerator). Every block allocated goes into <c>allocated</c>.
    /// </summary>
    internal static class Helpers
    {
        internal static AGCApi.AGRequestProcessedEvent ToAGRequestProcessedEvent(RequestProcessedEventArgs args, Queue<IntPtr> allocated)
        {
            var result = new AGCApi.AGRequestProcessedEvent
            {
                SessionId = args.SessionId,
                RequestId = args.RequestId,
                ProcessId = args.ProcessId,
                Protocol = args.Protocol,
                MainRequestStatus = args.MainRequestStatus,
                RequestStatus = args.RequestStatus,
                ModifiedContentReason = args.ModifiedContentReason,
                ModifiedMetaReason = args.ModifiedMetaReason,
                RequestBlockedReason = args.RequestBlockedReason,
                RequestFailedReason = args.RequestFailedReason,
                FilterAction = args.FilterAction,
                ThirdParty = args.ThirdParty,
                ResourceType = args.ResourceType,
                SafebrowsingHit = args.SafebrowsingHit,
                Elapsed = args.Elapsed,
                BytesSent = args.BytesSent,
                BytesReceived = args.BytesReceived,
                AppliedStealthmodeOptions = args.AppliedStealthmodeOptions,
                ExecutedParentalControlActions = args.ExecutedParentalControlActions,
                OutboundProxyUsed = args.OutboundProxyUsed
            };
            // Fills result's string pointer fields from the args' string properties. The struct is
            // passed by ref because it is a value type; passed by value, the filling would go into
            // a copy and be lost.
            MarshalUtils.AllStringsToPtrs(args, ref result, allocated);
            return result;
        }

        internal static AGCApi.AGCookieModifiedEvent ToAGCookieModifiedEvent(CookieModifiedEventArgs args, Queue<IntPtr> allocated)
        {
            // ppRules and NumRules come from the same list, so a null or empty list gives a zero
            // pointer together with a count of 0.
            return new AGCApi.AGCookieModifiedEvent
            {
                SessionId = args.SessionId,
                RequestId = args.RequestId,
                Source = args.Source,
                ppRules = RulesToPtr(args.Rules, allocated),
                NumRules = (uint)(args.Rules?.Count ?? 0),
                OriginalName = MarshalUtils.StringToPtr(args.Original?.Name, allocated),
                OriginalValue = MarshalUtils.StringToPtr(args.Original?.Value, allocated),
                ModifiedName = MarshalUtils.StringToPtr(args.Modified?.Name, allocated),
                ModifiedValue = MarshalUtils.StringToPtr(args.Modified?.Value, allocated)
            };
        }

        internal static AGCApi.AGHtmlElementRemovedEvent ToAGHtmlElementRemovedEvent(HtmlElementRemovedEventArgs args, Queue<IntPtr> allocated)
        {
            var result = new AGCApi.AGHtmlElementRemovedEvent
            {
                SessionId = args.SessionId,
                RequestId = args.RequestId,
                ppContentRules = RulesToPtr(args.ContentRules, allocated),
                NumContentRules = (uint)(args.ContentRules?.Count ?? 0),
                ResourceType = args.ResourceType
            };
            // Passed by ref so the string pointers land in result itself and not in a copy.
            MarshalUtils.AllStringsToPtrs(args, ref result, allocated);
            return result;
        }

        /// <summary>An array of the rules' UTF-8 texts (const char**); zero for no rules.</summary>
        private static IntPtr RulesToPtr(List<FilterRule> rules, Queue<IntPtr> allocated)
        {
            // Null and empty lists both give a zero pointer. This matches the count of 0 the
            // callers store beside it.
            if (rules == null || rules.Count == 0)
            {
                return IntPtr.Zero;
            }

            // Example: 3 rules in a 64-bit process need 3 * 8 = 24 bytes, with slot i at offset i
            // * 8. The array is queued before any slot is filled, so it is still in the queue if a
            // later StringToPtr call throws.
            var array = Marshal.AllocHGlobal(IntPtr.Size * rules.Count);
            allocated.Enqueue(array);
            for (var i = 0; i < rules.Count; i++)
            {
                // Each rule text gets its own block, which is also queued. No terminating zero
                // slot is written, so readers need the separate count.
                Marshal.WriteIntPtr(array, i * IntPtr.Size, MarshalUtils.StringToPtr(rules[i]?.RuleText, allocated));
            }

            return array;
        }
    }
}
