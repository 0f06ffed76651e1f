using System;
using NUnit.Framework;
using SolleNix.Sciter.Types;
using Sollenix.SciterProxy;
using Sollenix.UI.Utils;
using Exception = System.Exception;

namespace Sollenix.Tests.UiViews
{
    /// <summary>
    /// A Sciter API call that throws reaches the UI as the platform error the host's exception
    /// wrapper builds: its message is the inner exception's when there is one, and an exception
    /// type the UI ignores puts its explanation in front of the id, which the UI's internal
    /// service matches by prefix.
    /// </summary>
    [TestFixture]
    public class SciterExceptionWrapperTests
    {
        private class IgnoredByUiException : Exception
        {
        }

        [Test]
        public void WrappedErrorCarriesTheInnerMessageAndTheIgnoredPrefix()
        {
            var wrapper = new ExceptionWrapper();

            var error = (PlatformError)wrapper.WrapException(new InvalidOperationException("outer", new Exception("inner")), null);
            Assert.That(error.Message, Is.EqualTo("inner"));
            Assert.That(error.Id, Does.Match("^[0-9a-f]{32}$"));

            CustomHandledWrappedExceptions.IgnoredExceptions[typeof(IgnoredByUiException)] = "ignored";
            try
            {
                var ignored = (PlatformError)wrapper.WrapException(new IgnoredByUiException(), null);
                Assert.That(ignored.Id, Does.StartWith("ignored-"));
            }
            finally
            {
                CustomHandledWrappedExceptions.IgnoredExceptions.Remove(typeof(IgnoredByUiException));
            }
        }
    }
}
