/*
 * Tests XmlUtils serialization, escaped splitting with StringUtils, and the aid range check on
 * sample inputs.
 */
using System;
using NUnit.Framework;
using SolleNix.Utils.Common;

namespace Sollenix.Tests.Utils
{
    [TestFixture]
    public class CommonUtilsTests
    {
        /// <summary>
        /// Public, since XmlSerializer only handles public types.
        /// </summary>
        public class Sample
        {
            public string Name { get; set; }

            public int Size { get; set; }
        }

        [Test]
        public void XmlSerializationRoundTripsAndDeclaresUtf8()
        {
            // Non-ASCII characters show that the text survives with the declared UTF-8 encoding.
            string xml = XmlUtils.Serialize(typeof(Sample), new Sample { Name = "äö", Size = 4 });
            StringAssert.Contains("encoding=\"utf-8\"", xml);
            var back = XmlUtils.Deserialize<Sample>(xml);
            Assert.AreEqual("äö", back.Name);
            Assert.AreEqual(4, back.Size);
        }

        [Test]
        public void EscapedDelimiterStaysInsideItsPart()
        {
            // The backslash keeps the comma in the first part and is itself dropped: "a\,b,c"
            // gives "a,b" and "c".
            CollectionAssert.AreEqual(new[] { "a,b", "c" }, StringUtils.SplitByDelimiterWithEscapeCharacter(@"a\,b,c", ',', '\\'));
            Assert.Throws<ArgumentNullException>(() => StringUtils.SplitByDelimiterWithEscapeCharacter(null, ',', '\\'));
        }

        /// <summary>
        /// Cases: inside and outside an inclusive span "3-7", a single value, members and
        /// non-members of a comma list, and a null range, which gives false.
        /// </summary>
        [TestCase(5, "3-7", true)]
        [TestCase(8, "3-7", false)]
        [TestCase(3, "3", true)]
        [TestCase(2, "1,2", true)]
        [TestCase(3, "1,2", false)]
        [TestCase(1, null, false)]
        public void AidRangeCheck(int aid, string range, bool expected)
        {
            Assert.AreEqual(expected, StringUtils.CheckAidInRange(aid, range));
        }
    }
}
