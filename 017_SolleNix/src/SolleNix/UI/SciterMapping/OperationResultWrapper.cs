/*
 * Immutable pair of an OperationResult and the value that CallFuncInternal produced or
 * substituted, set once in the constructor.
 */
using SolleNix.Sciter.Types;

namespace Sollenix.UI.SciterMapping
{
    public class OperationResultWrapper<TResult>
    {
        public OperationResultWrapper(OperationResult operationResult, TResult result)
        {
            OperationResult = operationResult;
            Result = result;
        }

        public OperationResult OperationResult { get; }
        public TResult Result { get; }
    }
}
