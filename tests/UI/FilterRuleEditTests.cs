using NUnit.Framework;
using Sollenix.Commons.Model.Enums;
using Sollenix.UI.Model;

namespace Sollenix.Tests.UI
{
    /// <summary>
    /// A rule as the rules editor holds it: the category it is shown under follows its text, and an
    /// edit after ScheduleSave hands the old and the new rule to the save action once.
    /// </summary>
    [TestFixture]
    public class FilterRuleEditTests
    {
        [Test]
        public void RuleType_FirstMatchingCategoryWins()
        {
            Assert.That(new FilterSubscriptionRuleUI { RuleText = "@@||example.org^$important" }.RuleType, Is.EqualTo(AdFilterRuleType.Whitelist));
            Assert.That(new FilterSubscriptionRuleUI { RuleText = "##.banner" }.RuleType, Is.EqualTo(AdFilterRuleType.Hide));
            Assert.That(new FilterSubscriptionRuleUI { RuleText = "||ads.example^$important,popup" }.RuleType, Is.EqualTo(AdFilterRuleType.Important));
            Assert.That(new FilterSubscriptionRuleUI { RuleText = "||example.org^$removeparam=utm" }.RuleType, Is.EqualTo(AdFilterRuleType.Removeparam));
            Assert.That(new FilterSubscriptionRuleUI().RuleType, Is.EqualTo(AdFilterRuleType.Blocking));
        }

        [Test]
        public void ScheduledSave_RunsOnceWithThePreviousVersion()
        {
            var rule = new FilterSubscriptionRuleUI { RuleText = "||old.example^" };
            string savedOld = null, savedNew = null;
            var calls = 0;
            rule.ScheduleSave((previous, current) => { calls++; savedOld = previous.RuleText; savedNew = current.RuleText; });

            rule.RuleText = "||new.example^";
            rule.RuleText = "||newer.example^";

            Assert.That(calls, Is.EqualTo(1));
            Assert.That(savedOld, Is.EqualTo("||old.example^"));
            Assert.That(savedNew, Is.EqualTo("||new.example^"));
        }
    }
}
