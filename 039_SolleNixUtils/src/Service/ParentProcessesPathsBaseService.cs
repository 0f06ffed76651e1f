using System.Diagnostics;

namespace SolleNix.Utils.Service
{
    /// <summary>
    /// The service that finds a process's parent processes (the service registers one keyed by
    /// process id); its members are not in the first commit.
    /// </summary>
    public interface IParentProcessesPathsService<TKey, TValue>
    {
    }

    /// <summary>
    /// Base of the parent-process services: a derived class tells how to get a process's parent.
    /// </summary>
    public abstract class ParentProcessesPathsBaseService<TKey, TValue> : IParentProcessesPathsService<TKey, TValue>
    {
        /// <summary>
        /// The parent of the process, or null when it can't be found.
        /// </summary>
        protected abstract Process GetParentProcess(TKey processId);
    }
}
