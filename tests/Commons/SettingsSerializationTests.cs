using System.IO;
using System.Text;
using NUnit.Framework;
using Sollenix.Commons.Lang;
using Sollenix.Commons.Model.Enums;
using Sollenix.Global.Model.Settings;

namespace Sollenix.Tests.Commons
{
    [TestFixture]
    public class SettingsSerializationTests
    {
        [Test]
        public void GeneralSettingsRoundTripThroughJsonAndListTheirProperties()
        {
            var settings = new GeneralSettings
            {
                IsAutoUpdateEnabled = true,
                ApplicationLanguage = "de",
                FiltersUpdatePeriod = 3600,
                UpdateChannel = UpdateChannel.Beta
            };

            string json = JsonUtils.Serialize<GeneralSettings>(settings);
            StringAssert.Contains("\"ApplicationLanguage\":\"de\"", json);

            GeneralSettings back;
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(json)))
            {
                back = JsonUtils.Deserialize<GeneralSettings>(stream);
            }

            Assert.AreEqual(settings, back);
            StringAssert.Contains("ApplicationLanguage: de;", back.ToString());
            StringAssert.Contains("UpdateChannel: Beta;", back.ToString());
        }

        [Test]
        public void JsonBuilderWritesTheAppendedProperties()
        {
            string json = new JsonBuilder().Append("a", 1).Append("b", "x").Build();
            Assert.AreEqual("{ \"a\": 1, \"b\": \"\\u0078\" }", json);
        }
    }
}
