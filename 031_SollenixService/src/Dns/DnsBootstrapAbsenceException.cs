/*
 * Message-only exception; handlers for InvalidOperationException also catch it.
 */
using System;

namespace Sollenix.Service.Dns
{
    public class DnsBootstrapAbsenceException : InvalidOperationException
    {
        public DnsBootstrapAbsenceException(string errorMessage) : base(errorMessage)
        {
        }
    }
}
