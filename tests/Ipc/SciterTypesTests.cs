/*
 * Round-trips generated Sciter protobuf messages through Google.Protobuf's JsonFormatter and
 * JsonParser and through binary ToByteArray and Parser.ParseFrom. Each test compares the decoded
 * copy with the original using the messages' value equality, which checks every field including
 * nested messages. Some tests also check JSON names, unset fields coming back as null or the zero
 * enum member, and field presence after parsing.
 */
using Google.Protobuf;
using NUnit.Framework;
using SolleNix.Sciter.Types;

namespace Sollenix.Tests.Ipc
{
    /// <summary>
    /// The Sciter API messages travel to the HTML UI as JSON and bytes. The first-commit classes
    /// take their descriptors from the generated *Reflection classes (034/proto), so these
    /// round trips fail when a descriptor and a class disagree (index, field number or name).
    /// </summary>
    [TestFixture]
    public class SciterTypesTests
    {
        [Test]
        public void AdvancedSettingsRoundTripThroughJsonAndBytes()
        {
            // DnsFallback, CustomFallbacks and ExcludeAppsFromFiltering are used below without
            // being assigned, so a new WindowsAdvancedSettings must already hold those nested
            // objects.
            var settings = new WindowsAdvancedSettings();
            settings.ShowQuic = new BooleanAdvancedSetting { Value = true, Enabled = true };
            settings.FragmentationDelay = new Uint32AdvancedSetting { Value = 25, Enabled = true };
            settings.DnsFallback.Mode = new DnsFallbackModeAdvancedSetting { Value = DnsFallbackMode.Custom, Enabled = true };
            settings.DnsFallback.CustomFallbacks.Value.Add("tls://1.1.1.1");
            settings.ExcludeAppsFromFiltering.FilteringExcludePath = new StringAdvancedSetting { Value = "C:\\x", Enabled = true };

            // JsonFormatter.Default writes lowerCamelCase field names and leaves out fields that
            // hold their default value.
            var json = JsonFormatter.Default.Format(settings);
            var fromJson = JsonParser.Default.Parse<WindowsAdvancedSettings>(json);
            // The binary path runs next to the JSON path so that a descriptor mismatch fails
            // either way.
            var fromBytes = WindowsAdvancedSettings.Parser.ParseFrom(settings.ToByteArray());

            Assert.That(fromJson, Is.EqualTo(settings));
            Assert.That(fromBytes, Is.EqualTo(settings));
            // Enums travel under their original proto names, which the HTML side reads.
            StringAssert.Contains("DnsFallbackMode_custom", json);
            // FragmentationDelay appears under its lowerCamelCase JSON name.
            StringAssert.Contains("fragmentationDelay", json);
        }

        [Test]
        public void DomainsListOperationResultKeepsErrorCodeAndDomains()
        {
            // The operation result and the nested list are both set, so equality after parsing
            // covers the error fields and the domain entries.
            var result = new DomainsListOperationResult
            {
                OperationResult = new OperationResult { ErrorCode = ErrorCode.LicenseKeyWrong, ErrorDescription = "bad" },
                DomainsList = new DomainsList { Uid = "list", Enabled = true }
            };
            result.DomainsList.Domains.Add(new SolleNix.Sciter.Types.Domain { Uid = "1", Name = "example.org", Enabled = true });

            var json = JsonFormatter.Default.Format(result);
            var parsed = JsonParser.Default.Parse<DomainsListOperationResult>(json);

            Assert.That(parsed, Is.EqualTo(result));
            Assert.That(DomainsListOperationResult.Parser.ParseFrom(result.ToByteArray()), Is.EqualTo(result));
            // The ErrorCode enum is written under its proto name, as the DnsFallbackMode value is
            // in the test above.
            StringAssert.Contains("ErrorCode_license_key_wrong", json);
        }

        [Test]
        public void UnsetValuesStayUnsetAfterParsing()
        {
            // A message with nothing set encodes to no bytes; parsing gives the zero enum members
            // and empty nested settings, not a default that looks chosen.
            var parsed = ApplicationFilteringProblemStatus.Parser.ParseFrom(new ApplicationFilteringProblemStatus().ToByteArray());
            // An empty message encodes to no bytes, so its message-typed field comes back as null,
            // not as an empty object.
            Assert.That(parsed.RouteProblem, Is.Null);

            var http = HttpsSettings.Parser.ParseFrom(new HttpsSettings { Enabled = true }.ToByteArray());
            // Only Enabled was set, so the enum parses as its zero member.
            Assert.That(http.FilterEVCertificateMode, Is.EqualTo(default(FilterEvCertificateMode)));
            // A message holding only defaults must still survive the JSON path unchanged.
            Assert.That(JsonParser.Default.Parse<HttpsSettings>(JsonFormatter.Default.Format(http)), Is.EqualTo(http));
        }

        [Test]
        public void TrackingProtectionKeepsAnEmptyCustomValueApartFromAMissingOne()
        {
            // CustomUserAgent is set explicitly to an empty string, while CustomReferrer is never
            // touched.
            var settings = new CustomTrackingProtectionSettings
            {
                General = new CustomTrackingProtectionSettingsGeneral { BlockTrackers = true, OtherPrivacyFiltersCount = 3 },
                TrackingMethods = new CustomTrackingProtectionSettingsTrackingMethods
                {
                    SelfDestructionOfFirstPartyCookiesSettings = new SelfDestructionOfFirstPartyCookiesSettings { BlockFirstPartyCookies = true, BlockFirstPartyCookiesPeriodMin = 4320 }
                },
                Miscellaneous = new CustomTrackingProtectionSettingsMiscellaneous
                {
                    HideRefererSettings = new HideRefererSettings { RemoveReferrerFromThirdPartyRequests = true },
                    HideUserAgentSettings = new HideUserAgentSettings { HideUserAgent = true, CustomUserAgent = "" }
                }
            };

            // Only the JSON path is exercised here, so presence must survive the formatter and the
            // parser.
            var parsed = JsonParser.Default.Parse<CustomTrackingProtectionSettings>(JsonFormatter.Default.Format(settings));

            Assert.That(parsed, Is.EqualTo(settings));
            // The referrer was never assigned, so it has no presence.
            Assert.That(parsed.Miscellaneous.HideRefererSettings.HasCustomReferrer, Is.False);
            // The empty user agent keeps its presence through JSON, so an empty custom value stays
            // distinct from a missing one.
            Assert.That(parsed.Miscellaneous.HideUserAgentSettings.HasCustomUserAgent, Is.True);
            // 4320 is a nonzero minute count, so it travels in the JSON and comes back unchanged.
            Assert.That(parsed.TrackingMethods.SelfDestructionOfFirstPartyCookiesSettings.BlockFirstPartyCookiesPeriodMin, Is.EqualTo(4320));
        }
    }
}
