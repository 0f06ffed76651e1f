/*
 * Single-method contract for an adapter exception that takes and returns EmptyValue.
 */
using SolleNix.Sciter.Types;

namespace Sollenix.UI.Service
{
    public interface IClientAdapterCrashService
    {
        EmptyValue OnSciterAdapterException(EmptyValue obj);
    }
}
