/*
 * Reads the main application's window handle from a named shared-memory block in the session-local
 * namespace, where it is stored as a 64-bit integer at offset 0. Any failure is logged and turned
 * into IntPtr.Zero, which callers take to mean there is no window.
 */
using System;
using System.IO;
using System.IO.MemoryMappedFiles;
using SolleNix.Utils.Base.Logging;

namespace Sollenix.Launcher.Utils;

public static class WindowHandleSharing
{
    private const string MAIN_WINDOW_HANDLE_MMF_NAME = @"Local\SolleNix_MainWindow_Handle_MMF";
    private const int MMF_SIZE = 8;

    private static IntPtr ReadHandleFromMMF(MemoryMappedFile mmf)
    {
        using var accessor = mmf.CreateViewAccessor(0, MMF_SIZE, MemoryMappedFileAccess.Read);
        // The 8-byte view holds exactly one Int64, which matches MMF_SIZE.
        var handleInt = accessor.ReadInt64(0);
        var handle = new IntPtr(handleInt);
        
        Logger.Info("Retrieved main window handle {0} from MMF", handle);

        return handle;
    }

    public static IntPtr GetMainWindowHandle()
    {
        try
        {
            // FileNotFoundException from this call means no mapping with this name is open in the
            // session.
            using var mmf = MemoryMappedFile.OpenExisting(MAIN_WINDOW_HANDLE_MMF_NAME, MemoryMappedFileRights.Read);
            return ReadHandleFromMMF(mmf);
        }
        catch (FileNotFoundException)
        {
            Logger.Warn("Main window handle MMF not found");

            return IntPtr.Zero;
        }
        catch (Exception ex)
        {
            Logger.Error("Error retrieving main window handle from MMF: {0}", ex);
            
            return IntPtr.Zero;
        }
    }
}
