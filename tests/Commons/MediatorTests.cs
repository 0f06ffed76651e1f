using System;
using NUnit.Framework;
using Sollenix.Commons.Events;

namespace Sollenix.Tests.Commons
{
    [TestFixture]
    public class MediatorTests
    {
        private class Ping : EventArgs
        {
        }

        private class Other : EventArgs
        {
        }

        [Test]
        public void MessagesReachTypedThenDefaultHandlersUntilUnregistered()
        {
            var mediator = new Mediator();
            var colleague = new object();
            string got = null;
            mediator.Register<Ping>(colleague, (s, e) => got = "ping");
            mediator.RegisterDefaultHandler(colleague, (s, e) => got = "default");

            mediator.MessageSend(this, new Ping());
            Assert.AreEqual("ping", got);

            mediator.MessageSend(this, new Other());
            Assert.AreEqual("default", got);

            got = null;
            mediator.Unregister(colleague);
            mediator.MessageSend(this, new Ping());
            Assert.IsNull(got);
        }
    }
}
