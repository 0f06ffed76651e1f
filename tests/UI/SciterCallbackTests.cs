using System.Collections.Generic;
using NUnit.Framework;
using SolleNix.Sciter;
using SolleNix.Sciter.BaseApi.Helpers;
using SolleNix.Sciter.Types;

namespace Sollenix.Tests.UI
{
    /// <summary>
    /// The callback services push events to the Sciter UI through the mediator the program
    /// registers, under the script name the UI listens on.
    /// </summary>
    [TestFixture]
    public class SciterCallbackTests
    {
        [Test]
        public void StartupResultReachesTheUiUnderTheServiceAndMethodName()
        {
            var mediator = new CallbackServiceMediator();
            var service = new ApplicationStartupCallbackService(mediator);
            var calls = new List<KeyValuePair<string, object[]>>();

            mediator.Attach((method, arguments) => calls.Add(new KeyValuePair<string, object[]>(method, arguments)));
            var result = new ApplicationReadyResult();
            service.OnApplicationReady(result);

            Assert.That(calls.Count, Is.EqualTo(1));
            Assert.That(calls[0].Key, Is.EqualTo("ApplicationStartupCallbackService.OnApplicationReady"));
            Assert.That(calls[0].Value, Is.EqualTo(new object[] { result }));
        }
    }
}
