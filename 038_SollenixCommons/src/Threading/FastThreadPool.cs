using System;

namespace Sollenix.Commons.Threading
{
    /// <summary>
    /// The worker pool of SolleNix.Utils.Base.Threading, under the namespace the filter and proxy import.
    /// </summary>
    public static class FastThreadPool
    {
        public static void SubmitTask(Action action)
        {
            SolleNix.Utils.Base.Threading.FastThreadPool.SubmitTask(action);
        }
    }
}
