/*
 * Message-only exception that the result page builds for custom action failures.
 */
using System;

namespace Sollenix.Burn.Crash
{
    internal class MsiException : Exception
    {
        public MsiException(string text) : base(text)
        {}
    }
}
