using System;
using System.Threading;
using SolleNix.Utils.Base.Logging;

namespace SolleNix.Utils.Ipc;

public static class IpcUtils
{
    /// <summary>
    /// Checks whether singleton mutex with the specified ID already exists
    /// </summary>
    /// <returns>Returns True if mutex exists and its state is not released</returns>
    public static bool IsSingletonMutexExists(string singletonMutexId)
    {
        Mutex singletonMutex = null;

        try
        {
            if (!Mutex.TryOpenExisting(singletonMutexId, out singletonMutex))
            {
                Logger.Verbose("Singleton mutex doesn't exist");

                return false;
            }

            // If the mutex exists, check whether it is not released
            // with the smallest possible wait time (10 milliseconds)  
            return !singletonMutex.WaitOne(TimeSpan.FromMilliseconds(10));
        }
        catch (Exception ex)
        {
            // Any failure to open or test the mutex is treated as no other instance running.
            Logger.Verbose("IsSingletonMutexExists exception: {0}", ex);

            return false;
        }
        finally
        {
            // Disposing only closes this process's handle; the mutex lives on while the owning
            // process holds it.
            singletonMutex?.Dispose();
        }
    }
}
