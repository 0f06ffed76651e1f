using System.Globalization;
using NUnit.Framework;
using Sollenix.Commons.Localization;

namespace Sollenix.Tests.Commons
{
    /// <summary>
    /// 038's Localization: the choice of the interface language among its supported locales.
    /// </summary>
    [TestFixture]
    public class LocalizationTests
    {
        [Test]
        public void LanguageChoiceFallsBackToTheMainLocaleThenEnglish()
        {
            CultureInfo Choose(string name) => LocalizationUtils.GetAppropriateLocale(Localization.SUPPORTED_LOCALES, name);

            Assert.AreEqual("fr", Choose("fr-BE").Name);
            Assert.AreEqual("pt-BR", Choose("pt-BR").Name);
            Assert.AreEqual("zh", Choose("zh-CN").Name);
            Assert.AreEqual("en", Choose("lv-LV").Name);
            Assert.AreEqual("en", Choose("not a culture").Name);
            // A locale code from a link ("pt_BR") is taken in its .NET form; an unknown one gives none.
            Assert.AreEqual("pt-BR", Localization.GetLocaleOverride("pt_BR").Name);
            Assert.IsNull(Localization.GetLocaleOverride("xx_YY"));
        }
    }
}
