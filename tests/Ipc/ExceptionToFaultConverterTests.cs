/*
 * Checks that GetFaultFromException gives licence and userscript-download exceptions their own
 * fault types, and turns an ordinary exception such as ArgumentException into a plain
 * ExceptionDetail.
 */
using System;
using System.ServiceModel;
using NUnit.Framework;
using Sollenix.Commons.Exceptions;
using Sollenix.Commons.Model.License;
using Sollenix.Ipc.Faults;

namespace Sollenix.Tests.Ipc
{
    /// <summary>
    /// The service turns every exception of an operation into the fault detail the client
    /// receives; the licence and userscript faults carry what the UI needs to react.
    /// </summary>
    [TestFixture]
    public class ExceptionToFaultConverterTests
    {
        [Test]
        public void WrongLicenseKeyBecomesAFaultWithTheKeyStatus()
        {
            var fault = ExceptionToFaultConverter.GetFaultFromException(new WrongLicenseKeyException(ApplicationKeyStatus.NotExists));

            Assert.That(fault, Is.TypeOf<WrongLicenseKeyFault>());
            // The key status from the exception is carried over, so the UI can tell why the key
            // was refused.
            Assert.That(((WrongLicenseKeyFault)fault).ApplicationKeyStatus, Is.EqualTo(ApplicationKeyStatus.NotExists));
            // Type holds the exception's type as Type.ToString gives it, that is, the
            // namespace-qualified name.
            Assert.That(fault.Type, Is.EqualTo(typeof(WrongLicenseKeyException).ToString()));
        }

        [Test]
        public void OtherExceptionsTravelAsPlainDetails()
        {
            var download = ExceptionToFaultConverter.GetFaultFromException(new UserscriptDownloadException("no script", new TimeoutException()));
            var other = ExceptionToFaultConverter.GetFaultFromException(new ArgumentException("bad argument"));

            Assert.That(download, Is.TypeOf<UserscriptDownloadFault>());
            // The inner exception travels as a nested detail with its own type.
            Assert.That(download.InnerException.Type, Is.EqualTo(typeof(TimeoutException).ToString()));
            // The exact-type check means the fallback is ExceptionDetail itself, not a subclass.
            Assert.That(other.GetType(), Is.EqualTo(typeof(ExceptionDetail)));
            Assert.That(other.Message, Is.EqualTo("bad argument"));
        }
    }
}
