using NUnit.Framework;
using Sollenix.UI.Toast;

namespace Sollenix.Tests.UI
{
    /// <summary>
    /// Windows toasts carry the notification's texts, the logo and its id (read back on a click)
    /// in the content the builder fills; without a logo or any text there is no toast.
    /// </summary>
    [TestFixture]
    public class WindowsToastContentTests
    {
        [Test]
        public void ContentHoldsTextsLogoAndIdAndNeedsALogoAndAText()
        {
            var builder = new WindowsToastContentBuilder
            {
                NotificationId = "42",
                Title = "Protection is off",
                Description = "Click to enable",
                LogoImagePath = "logo.png"
            };

            var xml = builder.Build().GetXml();
            Assert.That(xml, Does.Contain("launch=\"42\""));
            Assert.That(xml, Does.Contain("<text id=\"1\">Protection is off</text><text id=\"2\">Click to enable</text>"));
            Assert.That(xml, Does.Contain("src=\"logo.png\""));

            builder.Description = null;
            Assert.That(builder.Build().GetXml(), Does.Contain("ToastImageAndText01"));

            builder.LogoImagePath = null;
            Assert.That(builder.Build(), Is.Null);
        }
    }
}
