/*
 * Exception type that ImportDomainsList catches, logs and rethrows; both constructors only forward
 * the message and optional inner exception to Exception.
 */
using System;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using SolleNix.Utils.Base.Logging;

namespace Sollenix.Service.DomainModels
{
    public class SerializableMessageException : Exception
    {
        public SerializableMessageException(string message, Exception exception) : base(message, exception)
        {

        }

        public SerializableMessageException(string message) : base(message)
        {

        }

    }
}
