/*
 * Tests that turn rule text into rule objects with FilterRule.CreateRule and put them into URL,
 * CSS and script filters. Each test parses the text, casts the result to the expected subtype,
 * then asks a filter or the rule itself whether a url, domain or content type matches. A null from
 * CreateRule means the text gave no rule, and a null from UrlFilter.IsFiltered means no rule
 * matched.
 */
using System.Linq;
using NUnit.Framework;
using Sollenix.Filter;
using Sollenix.Filter.Rules;

namespace Sollenix.Tests.Filtering
{
    /// <summary>
    /// The filter's rule engine (007 Sollenix.Filter.Rules): rule text to rule objects, and the filters
    /// the request filter keeps them in.
    /// </summary>
    [TestFixture]
    public class RuleEngineTests
    {
        [Test]
        public void CreateRuleParsesEachRuleFormatToItsType()
        {
            // The separator picks the type: "||" gives a URL rule, "##" element hiding, "$$"
            // content, "#%#" script.
            Assert.IsInstanceOf<UrlFilterRule>(FilterRule.CreateRule("||ads.example.org^", 1));
            Assert.IsInstanceOf<CssFilterRule>(FilterRule.CreateRule("example.org##.banner", 1));
            Assert.IsInstanceOf<ContentFilterRule>(FilterRule.CreateRule("example.org$$div[id=\"ad\"]", 1));
            Assert.IsInstanceOf<ScriptFilterRule>(FilterRule.CreateRule("example.org#%#window.ad = false;", 1));
            // Comment lines starting with "!" and bracketed header lines give null, not a rule or
            // an exception.
            Assert.IsNull(FilterRule.CreateRule("! a comment", 1));
            Assert.IsNull(FilterRule.CreateRule("[Adblock Plus 2.0]", 1));
        }

        [Test]
        public void UrlRuleBlocksAndExceptionRuleLetsPass()
        {
            // Exception rules go into their own filter, chosen by IsWhiteListRule below, and each
            // filter is asked on its own.
            var blocking = new UrlFilter();
            var whitelist = new UrlFilter();
            foreach (var text in new[] { "||ads.example.org^", "@@||ads.example.org/allowed/" })
            {
                var rule = (UrlFilterRule)FilterRule.CreateRule(text, 1);
                (rule.IsWhiteListRule ? whitelist : blocking).AddRule(rule);
            }

            const string page = "http://news.example.com/";
            // The arguments are the request url, the page url, null, the third-party flag and the
            // content type; a match returns the rule that matched.
            Assert.IsNotNull(blocking.IsFiltered("http://ads.example.org/banner.js", page, null, true, ContentType.Script));
            // The exception rule covers only the /allowed/ path, so banner.js at the root finds
            // nothing in the whitelist.
            Assert.IsNull(whitelist.IsFiltered("http://ads.example.org/banner.js", page, null, true, ContentType.Script));
            Assert.IsNull(blocking.IsFiltered("http://news.example.com/story.js", page, null, false, ContentType.Script));

            // The whitelist returns the exception rule itself as the match, and it reports
            // IsWhiteListRule.
            var exception = whitelist.IsFiltered("http://ads.example.org/allowed/x.js", page, null, true, ContentType.Script);
            Assert.IsNotNull(exception);
            Assert.IsTrue(exception.IsWhiteListRule);
        }

        [Test]
        public void ElementHidingRulesBuildTheDomainStyleSheet()
        {
            // The "#@#" rule is an exception to the ".banner" rule with the same selector and
            // domain.
            var filter = new CssFilter(new[]
            {
                (CssFilterRule)FilterRule.CreateRule("example.org##.banner", 1),
                (CssFilterRule)FilterRule.CreateRule("example.org#@#.banner", 1),
                (CssFilterRule)FilterRule.CreateRule("example.org##.sidebar-ad", 1),
                (CssFilterRule)FilterRule.CreateRule("other.org##.popup", 1)
            });

            // Expected: ".sidebar-ad" stays, ".banner" is cancelled by its exception, and ".popup"
            // belongs only to other.org.
            var css = string.Join("\n", filter.BuildStyleSheet(false, "example.org"));
            StringAssert.Contains(".sidebar-ad", css);
            StringAssert.DoesNotContain(".banner", css);
            StringAssert.DoesNotContain(".popup", css);
        }

        [Test]
        public void ScriptAndStyleInjectionRulesGiveTheDomainContent()
        {
            var scripts = new ScriptFilter();
            scripts.AddRule((ScriptFilterRule)FilterRule.CreateRule("example.org#%#window.ad = false;", 1));
            // This rule names two domains; the "#@%#" exception below cancels it for example.org
            // only, so other.org still gets it.
            scripts.AddRule((ScriptFilterRule)FilterRule.CreateRule("example.org,other.org#%#window.other = 1;", 1));
            scripts.AddRule((ScriptFilterRule)FilterRule.CreateRule("example.org#@%#window.other = 1;", 1));

            var html = scripts.BuildScriptRules("example.org");
            StringAssert.StartsWith("<script", html);
            StringAssert.Contains("window.ad = false;", html);
            StringAssert.DoesNotContain("window.other", html);
            StringAssert.Contains("window.other = 1;", scripts.BuildInjectionContent("other.org"));
            // A domain with no script rules gives an empty string, not null and not an empty
            // script element.
            Assert.AreEqual(string.Empty, scripts.BuildScriptRules("unrelated.net"));

            // "#$#" gives a CssFilterRule with IsStyleInjectRule set, and its declaration block
            // goes into the domain's style sheet.
            var style = (CssFilterRule)FilterRule.CreateRule("example.org#$#body { background: red }", 1);
            Assert.IsTrue(style.IsStyleInjectRule);
            var css = string.Join("\n", new CssFilter(new[] { style }).BuildStyleSheet(false, "example.org"));
            StringAssert.Contains("background: red", css);
        }

        [Test]
        public void ExceptionMarkersMakeWhiteListRules()
        {
            // One exception marker for each rule kind: "@@" for url rules, "#@#" for element
            // hiding, "$@$" for content rules.
            Assert.IsTrue(FilterRule.CreateRule("@@||example.org^$document", 1).IsWhiteListRule);
            Assert.IsTrue(FilterRule.CreateRule("example.org#@#.ad", 1).IsWhiteListRule);
            Assert.IsTrue(FilterRule.CreateRule("example.org$@$div[id=\"ad\"]", 1).IsWhiteListRule);
            Assert.IsFalse(FilterRule.CreateRule("||example.org^", 1).IsWhiteListRule);
        }

        [Test]
        public void DomainListsPermitAndRestrict()
        {
            var rule = FilterRule.CreateRule("example.org,~sub.example.org##.ad", 1);
            Assert.IsFalse(rule.IsGeneric);
            Assert.IsTrue(rule.IsPermittedDomain("example.org"));
            Assert.IsTrue(rule.IsPermittedDomain("www.example.org"));
            Assert.IsFalse(rule.IsPermittedDomain("sub.example.org"));
            Assert.IsFalse(rule.IsPermittedDomain("other.org"));
            Assert.IsTrue(FilterRule.CreateRule("##.ad", 1).IsGeneric);
        }

        [Test]
        public void UrlOptionsRestrictPartyTypeAndDomain()
        {
            // Options after "$": third-party only, scripts only, and pages on news.com only;
            // IsFiltered's second argument is the third-party flag, so first-party or image
            // requests do not match.
            var rule = (UrlFilterRule)FilterRule.CreateRule("||cdn.example.org^$third-party,script,domain=news.com", 1);
            Assert.IsTrue(rule.IsFiltered("http://cdn.example.org/a.js", true, ContentType.Script));
            Assert.IsFalse(rule.IsFiltered("http://cdn.example.org/a.js", false, ContentType.Script));
            Assert.IsFalse(rule.IsFiltered("http://cdn.example.org/a.png", true, ContentType.Image));
            Assert.IsTrue(rule.IsPermittedDomain("news.com"));
            Assert.IsFalse(rule.IsPermittedDomain("other.com"));

            Assert.IsTrue(((UrlFilterRule)FilterRule.CreateRule("||example.org^$important", 1)).IsImportant);
            // One unknown option makes CreateRule return null for the whole rule, not a rule
            // without that option.
            Assert.IsNull(FilterRule.CreateRule("||example.org^$no-such-option", 1));
            var noUserscripts = (UrlFilterRule)FilterRule.CreateRule("@@||example.org^$extension", 1);
            Assert.IsTrue(noUserscripts.ExtensionsInject && noUserscripts.IsDocumentLevel);
        }
    }
}
