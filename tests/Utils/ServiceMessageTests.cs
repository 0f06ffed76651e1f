/*
 * Round-trips a list holding one ServiceOpenAboutTabMessage through a DataContractSerializer built
 * for List<ServiceMessage>, and checks that the derived type and SenderId survive.
 */
namespace Sollenix.Tests.Utils
{
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.Serialization;
    using NUnit.Framework;
    using Sollenix.Ipc.Events;
    using SolleNix.Utils.Ipc.Events;

    [TestFixture]
    public class ServiceMessageTests
    {
        /// <summary>
        /// GetApplicationMessages hands the client its queued messages as ServiceMessage; the
        /// contract's data-contract serializer must carry each concrete message and its sender.
        /// </summary>
        [Test]
        public void QueuedMessagesCrossTheContractSerializerWithTheirTypes()
        {
            var serializer = new DataContractSerializer(typeof(List<ServiceMessage>));
            var sent = new List<ServiceMessage> { new ServiceOpenAboutTabMessage { SenderId = "service" } };

            List<ServiceMessage> received;
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, sent);
                // ReadObject reads from the current position, which after writing is the end, so
                // the stream is rewound first.
                stream.Position = 0;
                received = (List<ServiceMessage>)serializer.ReadObject(stream);
            }

            Assert.That(received, Has.Count.EqualTo(1));
            // Is.TypeOf demands the exact derived type, so getting back a plain ServiceMessage
            // fails here.
            Assert.That(received[0], Is.TypeOf<ServiceOpenAboutTabMessage>());
            Assert.That(received[0].SenderId, Is.EqualTo("service"));
        }
    }
}
