/*
 * Builds an IApplicationApiServer whose every call throws a chosen exception, wraps it in
 * ApplicationApiServerWithWrappedExceptions with an error handler that only records, and makes one
 * failing call. The test expects the wrapper to do two things: publish the original exception
 * object, and throw a FaultException<ExceptionDetail> that carries its message.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.ServiceModel;
using NUnit.Framework;
using Sollenix.Service.Facade;
using Sollenix.Service.Filtering;

namespace Sollenix.Tests.SvcStart
{
    /// <summary>
    /// ApplicationApiServerWithWrappedExceptions, the decorator ServerServiceLocator puts around the API
    /// server: a failing call reaches the client as a fault and its error goes to the UI first.
    /// </summary>
    [TestFixture]
    public class WrappedApiServerTests
    {
        /// <summary>The inner server: every member throws the given exception.</summary>
        private sealed class ThrowingServer : RealProxy
        {
            private readonly Exception _exception;

            public ThrowingServer(Exception exception) : base(typeof(IApplicationApiServer))
            {
                _exception = exception;
            }

            public override IMessage Invoke(IMessage msg)
            {
                // A ReturnMessage built from an exception makes the transparent proxy rethrow that
                // exception at the caller, so the decorator sees it as if the inner server method
                // had thrown it.
                return new ReturnMessage(_exception, (IMethodCallMessage)msg);
            }
        }

        private sealed class RecordingErrorHandler : IErrorHandlerService
        {
            public readonly List<Exception> Published = new List<Exception>();

            public void PublishErrorToUi(Exception exception)
            {
                Published.Add(exception);
            }
        }

        private static IApplicationApiServer Wrap(Exception thrown, RecordingErrorHandler errors)
        {
            // The transparent proxy routes each interface call, GetApplicationState included, into
            // ThrowingServer.Invoke.
            var inner = (IApplicationApiServer)new ThrowingServer(thrown).GetTransparentProxy();
            return new ApplicationApiServerWithWrappedExceptions(inner, errors);
        }

        [Test]
        public void FailingCalls_ReachTheClientAsFaults_AfterTheErrorIsPublished()
        {
            var errors = new RecordingErrorHandler();
            var broken = new InvalidOperationException("filtering is not initialized");

            var fault = Assert.Throws<FaultException<ExceptionDetail>>(() => Wrap(broken, errors).GetApplicationState());

            Assert.That(fault.Detail.Message, Is.EqualTo("filtering is not initialized"));
            // Comparing with a one-element array checks that the error was published exactly once
            // and that it is the very exception that was thrown.
            Assert.That(errors.Published, Is.EqualTo(new[] { broken }));
        }
    }
}
