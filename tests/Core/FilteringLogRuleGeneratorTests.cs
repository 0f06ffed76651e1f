/*
 * Checks that a request reported as blocked yields an unblock action from the filtering-log rule
 * generator. Its single template is an exception rule for the request's host, and generating a
 * rule from that template with no options returns the template text unchanged.
 */
using NUnit.Framework;
using Sollenix.Core.AGApi;
using Sollenix.Core.Api.FilteringLogAction;
using Sollenix.Core.Api.ProxyServer.EventArgs;

namespace Sollenix.Tests.Core
{
    /// <summary>
    /// A filtering-log rule generated for a processed request through FilteringLogRuleGenerator,
    /// the AGCApi filtering-log bindings and the stand-in libSollenixCore.so.
    /// </summary>
    [TestFixture]
    public class FilteringLogRuleGeneratorTests
    {
        [Test]
        public void BlockedRequestGetsAnUnblockTemplateThatGeneratesItsRule()
        {
            var request = new RequestProcessedEventArgs
            {
                RequestId = 7,
                Host = "ads.example.org",
                RequestUrl = "https://ads.example.org/banner.js",
                RequestStatus = AGCApi.AGRequestStatus.AG_REQ_ST_BLOCKED
            };

            // The generator is disposable and is disposed when the block ends, after both the
            // action and the generated rule have been read from it.
            using (var generator = new FilteringLogRuleGenerator(request))
            {
                var action = generator.GetFilteringLogAction();

                Assert.AreEqual(AGCApi.AGFilteringLogActionCode.AG_FLA_UNBLOCK, action.Code);
                Assert.AreEqual(1, action.RuleTemplates.Count);
                Assert.AreEqual("@@||ads.example.org^", action.RuleTemplates[0].TemplateStr);
                Assert.AreEqual("@@||ads.example.org^", generator.GenerateRuleFromTemplate(action.RuleTemplates[0], AGCApi.AGRuleGenerationOptions.NONE));
            }
        }
    }
}
