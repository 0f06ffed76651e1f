namespace SolleNix.Utils.Threading
{
    using System.Collections.Concurrent;
    using System.Threading;

    /// <summary>
    /// One reader/writer lock per name (DnsUtils keeps one per domain name).
    /// </summary>
    public class NamedReaderWriterLocker
    {
        private readonly ConcurrentDictionary<string, ReaderWriterLockSlim> locks = new ConcurrentDictionary<string, ReaderWriterLockSlim>();

        public ReaderWriterLockSlim GetLock(string name)
        {
            return locks.GetOrAdd(name, _ => new ReaderWriterLockSlim());
        }

        public void RemoveLock(string name)
        {
            locks.TryRemove(name, out _);
        }
    }
}
