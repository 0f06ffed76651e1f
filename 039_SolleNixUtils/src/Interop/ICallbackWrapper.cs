/*
 * Internal contract for wrappers invoked with a sender and two native pointers.
 */
using System;

namespace SolleNix.Utils.Interop
{
    interface ICallbackWrapper
    {
        void Invoke(object sender, IntPtr pArgs, IntPtr pData);
    }
}
