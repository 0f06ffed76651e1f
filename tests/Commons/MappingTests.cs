using System;
using System.Collections.Generic;
using NUnit.Framework;
using Sollenix.Commons.Mapping;

namespace Sollenix.Tests.Commons
{
    [TestFixture]
    public class MappingTests
    {
        private enum Source
        {
            A,
            B
        }

        private enum Target
        {
            X,
            Y
        }

        [Test]
        public void OneRegistrationConvertsBothWaysAndUnknownValuesThrow()
        {
            BidirectionalMappingHelper.Register(new Dictionary<Source, Target> { [Source.A] = Target.Y });

            Assert.AreEqual(Target.Y, BidirectionalMappingHelper.Convert<Source, Target>(Source.A));
            Assert.AreEqual(Source.A, BidirectionalMappingHelper.Convert<Target, Source>(Target.Y));
            Assert.Throws<InvalidOperationException>(() => BidirectionalMappingHelper.Convert<Source, Target>(Source.B));
        }
    }
}
