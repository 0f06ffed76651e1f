/*
 * Checks that Wildcard.WildcardToRegex turns * and ? into wildcards while keeping the dot literal,
 * and that the result has no anchors, so it matches inside longer text.
 */
using System.Text.RegularExpressions;
using NUnit.Framework;
using SolleNix.Utils.Common;

namespace Sollenix.Tests.Utils
{
    [TestFixture]
    public class WildcardTests
    {
        [Test]
        public void WildcardPatternBecomesUnanchoredRegex()
        {
            string regex = Wildcard.WildcardToRegex("*.example.?om");
            Assert.IsTrue(Regex.IsMatch("ads.example.com", regex));
            Assert.IsTrue(Regex.IsMatch("http://ads.example.com/x", regex));
            Assert.IsFalse(Regex.IsMatch("ads.exampleXcom", regex));
        }
    }
}
