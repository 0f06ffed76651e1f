/*
 * Loads one native library for the life of the object and turns its exports into callable
 * delegates, using LoadLibrary, GetProcAddress and FreeLibrary on Windows and dlopen, dlsym and
 * dlclose elsewhere. The constructor throws rather than keep a null handle, and GetDelegate
 * likewise throws for a missing export, so callers never receive a null function. ToUnixPath maps
 * Windows-style library names to the libX.so layout before dlopen sees them.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace SolleNix.Utils.Interop
{
    /// <summary>
    /// A native library loaded at run time by name or path, and its exported functions as
    /// delegates. Windows loads "X.dll" (LoadLibrary); other systems load "libX.so" (dlopen) from
    /// the same folder or the application folder.
    /// </summary>
    public class DynamicDllFunctions : IDisposable
    {
        /// <summary>
        /// Zero only after Dispose; the constructor throws instead of leaving it zero.
        /// </summary>
        private IntPtr handle;

        public string DllName { get; }

        public DynamicDllFunctions(string dllName)
        {
            DllName = dllName;
            handle = IsWindows ? LoadLibrary(dllName) : DlOpen(ToUnixPath(dllName), 2 /* RTLD_NOW */);
            if (handle == IntPtr.Zero)
            {
                // The error text comes from the call that just failed: the Win32 last-error code,
                // which needs SetLastError on the LoadLibrary import, or the dlerror message.
                var error = IsWindows ? Marshal.GetLastWin32Error().ToString() : Marshal.PtrToStringAnsi(DlError());
                throw new InvalidOperationException(string.Format("Can't load the library {0}: {1}", dllName, error));
            }
        }

        public T GetDelegate<T>(string functionName) where T : class
        {
            var ptr = IsWindows ? GetProcAddress(handle, functionName) : DlSym(handle, functionName);
            if (ptr == IntPtr.Zero)
            {
                throw new InvalidOperationException(string.Format("Function {0} is not found in {1}", functionName, DllName));
            }

            // The delegate calls straight into the loaded library, so it must not be used after
            // Dispose unloads it.
            return Marshal.GetDelegateForFunctionPointer(ptr, typeof(T)) as T;
        }

        public void Dispose()
        {
            if (handle == IntPtr.Zero)
            {
                return;
            }

            if (IsWindows)
            {
                FreeLibrary(handle);
            }
            else
            {
                DlClose(handle);
            }

            // Zeroing the handle makes a second Dispose return at the check above.
            handle = IntPtr.Zero;
        }

        internal static bool IsWindows => Environment.OSVersion.Platform == PlatformID.Win32NT;

        /// <summary>"x64\SollenixCore.dll" -> "[base]/x64/libSollenixCore.so", else "[base]/libSollenixCore.so".</summary>
        internal static string ToUnixPath(string dllName)
        {
            // A name already ending in .so is passed through untouched, with no lib prefix added
            // and no folder search.
            if (dllName.EndsWith(".so", StringComparison.Ordinal))
            {
                return dllName;
            }

            var path = dllName.Replace('\\', '/');
            var directory = Path.GetDirectoryName(path);
            var fileName = "lib" + Path.GetFileNameWithoutExtension(path) + ".so";
            var baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            // Path.Combine returns the second path when it is rooted, so an absolute directory
            // keeps its own folder instead of going under the application folder.
            var candidate = Path.Combine(string.IsNullOrEmpty(directory) ? baseDirectory : Path.Combine(baseDirectory, directory), fileName);
            return File.Exists(candidate) ? candidate : Path.Combine(baseDirectory, fileName);
        }

        [DllImport("kernel32", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern IntPtr LoadLibrary(string fileName);

        /// <summary>
        /// GetProcAddress takes only narrow export names, hence the Ansi string.
        /// </summary>
        [DllImport("kernel32", CharSet = CharSet.Ansi)]
        private static extern IntPtr GetProcAddress(IntPtr module, string procName);

        [DllImport("kernel32")]
        private static extern bool FreeLibrary(IntPtr module);

        /// <summary>
        /// These imports bind only when first called, so on Windows libdl is never needed.
        /// </summary>
        [DllImport("libdl.so.2", EntryPoint = "dlopen")]
        private static extern IntPtr DlOpen(string fileName, int flags);

        [DllImport("libdl.so.2", EntryPoint = "dlsym")]
        private static extern IntPtr DlSym(IntPtr handle, string symbol);

        [DllImport("libdl.so.2", EntryPoint = "dlerror")]
        private static extern IntPtr DlError();

        [DllImport("libdl.so.2", EntryPoint = "dlclose")]
        private static extern int DlClose(IntPtr handle);
    }

    /// <summary>Names the native type a field stands for.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class NativeTypeAttribute : Attribute
    {
        public string NativeType { get; }

        public NativeTypeAttribute(string nativeType)
        {
            NativeType = nativeType;
        }
    }
}
