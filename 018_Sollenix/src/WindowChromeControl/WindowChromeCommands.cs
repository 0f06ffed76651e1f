/*
 * Creates five routed commands in the static constructor and exposes them through getters. It also
 * drives a WPF window's system actions through its native handle. Each public action checks its
 * argument and then goes through SendSystemCommand to ExecuteSystemCommand. That method gets the
 * handle and does nothing when the handle is zero or when OItHhrOLoP returns false; otherwise it
 * sends a SYSCOMMAND message. The system-menu path runs the same checks, then passes the result of
 * aS2ir3uJWX(handle, false) and the point to z7ViP7TZSl, and forwards any nonzero result as a
 * system command.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using Point = System.Windows.Point;

namespace WindowChromeControl;

internal static class WindowChromeCommands
{
    /// <summary>
    /// Filled by the static constructor through AssignCloseWindowCommand and read by
    /// GetRestoreCommand.
    /// </summary>
    private static RoutedCommand restoreCommand;

    private static RoutedCommand maximizeCommand;

    private static RoutedCommand minimizeCommand;

    private static RoutedCommand closeCommand;

    private static RoutedCommand helpCommand;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static RoutedCommand GetRestoreCommand()
    {
      return restoreCommand;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void SetRestoreCommand(object command)
    {
      restoreCommand = (RoutedCommand)command;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static RoutedCommand GetMaximizeCommand()
    {
      return maximizeCommand;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void SetMaximizeCommand(object command)
    {
      maximizeCommand = (RoutedCommand)command;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static RoutedCommand GetMinimizeCommand()
    {
      return minimizeCommand;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void SetMinimizeCommand(object command)
    {
      minimizeCommand = (RoutedCommand)command;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static RoutedCommand GetCloseCommand()
    {
      return closeCommand;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void SetCloseCommand(object command)
    {
      closeCommand = (RoutedCommand)command;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static RoutedCommand GetHelpCommand()
    {
      return helpCommand;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void SetHelpCommand(object command)
    {
      helpCommand = (RoutedCommand)command;
    }

    /// <summary>
    /// All five commands share one owner type, resolved from a single TypeDef token. Each command's
    /// name is fetched from the resource strings by id and cast to string.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    static WindowChromeCommands()
    {
      EnsureNativeLoaded();
      AssignCloseWindowCommand(new RoutedCommand((string)LookupString(37948), ToRuntimeType(ResolveTypeHandle(33554999))));
      AssignMaximizeCommand(new RoutedCommand((string)LookupString(37974), ToRuntimeType(ResolveTypeHandle(33554999))));
      AssignMinimizeCommand(new RoutedCommand((string)LookupString(38006), ToRuntimeType(ResolveTypeHandle(33554999))));
      AssignCloseCommand(new RoutedCommand((string)LookupString(38038), ToRuntimeType(ResolveTypeHandle(33554999))));
      AssignHelpCommand(new RoutedCommand((string)LookupString(38068), ToRuntimeType(ResolveTypeHandle(33554999))));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void ExecuteSystemCommand(object window, BYmyb8Ie1IGIFUVNrEx.tErHRPIYVXNOds0aHkG command)
    {
      // Until the window's native handle exists, WindowInteropHelper.Handle is IntPtr.Zero, so the
      // next check drops the command.
      IntPtr handle = GetWindowHandle(new WindowInteropHelper((Window)window));
      if (AreEqualHandles(handle, IntPtr.Zero))
      {
        return;
      }
      // A second guard on the handle: when OItHhrOLoP returns false, the command is dropped
      // without any error.
      if (!gYnsa90hmDSp5HcTODQ.yeOlmT0UbJnwrDeoqar.OItHhrOLoP(handle))
      {
        return;
      }
      // The command's enum value is widened to the wParam, and lParam is zero.
      SendNativeMessage(handle, HILKhQI1k6fBWWEPTy2.kgppHZIZsZY1bN2oG9k.SYSCOMMAND, new IntPtr((int)command), IntPtr.Zero);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void CloseWindow(object a)
    {
      // The cast throws InvalidCastException for a non-Window argument. A null argument passes the
      // cast and reaches Y66Ljygtg9 together with the string from id 38100.
      JBLZuDnOBFuGPL8fNV4.ArgumentGuard.Y66Ljygtg9<Window>((Window)a, LookupString(38100));
      // Because this goes through SendSystemCommand, the zero-handle and OItHhrOLoP checks in
      // ExecuteSystemCommand apply.
      SendSystemCommand(a, BYmyb8Ie1IGIFUVNrEx.tErHRPIYVXNOds0aHkG.CLOSE);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void MaximizeWindow(object a)
    {
      JBLZuDnOBFuGPL8fNV4.ArgumentGuard.Y66Ljygtg9<Window>((Window)a, LookupString(38100));
      SendSystemCommand(a, BYmyb8Ie1IGIFUVNrEx.tErHRPIYVXNOds0aHkG.MAXIMIZE);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void MinimizeWindow(object a)
    {
      JBLZuDnOBFuGPL8fNV4.ArgumentGuard.Y66Ljygtg9<Window>((Window)a, LookupString(38100));
      SendSystemCommand(a, BYmyb8Ie1IGIFUVNrEx.tErHRPIYVXNOds0aHkG.MINIMIZE);
    }

    /// <summary>
    /// Uses the same checks and path as CloseWindow; only the command value differs.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void RestoreWindow(object a)
    {
      JBLZuDnOBFuGPL8fNV4.ArgumentGuard.Y66Ljygtg9<Window>((Window)a, LookupString(38100));
      SendSystemCommand(a, BYmyb8Ie1IGIFUVNrEx.tErHRPIYVXNOds0aHkG.RESTORE);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void ShowSystemMenuAt(object a, Point b)
    {
      JBLZuDnOBFuGPL8fNV4.ArgumentGuard.Y66Ljygtg9<Window>((Window)a, LookupString(38100));
      // The value returned by CopyPoint (from qXbhFD8g1q) reaches ShowSystemMenuCore, not b
      // itself.
      InvokeSystemMenu(a, CopyPoint(b));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void ShowSystemMenuCore(object a, Point b)
    {
      // This check repeats the one in ShowSystemMenuAt, so calling this method directly is guarded
      // as well.
      JBLZuDnOBFuGPL8fNV4.ArgumentGuard.Y66Ljygtg9<Window>((Window)a, LookupString(38100));
      IntPtr intPtr = GetWindowHandle(new WindowInteropHelper((Window)a));
      if (AreEqualHandles(intPtr, IntPtr.Zero))
      {
        return;
      }
      if (!gYnsa90hmDSp5HcTODQ.yeOlmT0UbJnwrDeoqar.OItHhrOLoP(intPtr))
      {
        return;
      }
      IntPtr intPtr2 = gYnsa90hmDSp5HcTODQ.yeOlmT0UbJnwrDeoqar.aS2ir3uJWX(intPtr, false);
      // The int casts truncate toward zero, so 12.7 becomes 12 and -0.5 becomes 0. The window
      // handle is passed along with the value from aS2ir3uJWX.
      uint num = gYnsa90hmDSp5HcTODQ.yeOlmT0UbJnwrDeoqar.z7ViP7TZSl(intPtr2, 256u, (int)b.X, (int)b.Y, intPtr, IntPtr.Zero);
      // A zero result sends nothing. Any other value is widened to long and sent as the SYSCOMMAND
      // wParam.
      if (num != 0)
      {
        SendNativeMessage(intPtr, HILKhQI1k6fBWWEPTy2.kgppHZIZsZY1bN2oG9k.SYSCOMMAND, new IntPtr((long)num), IntPtr.Zero);
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void EnsureNativeLoaded()
    {
      Startup.Bootstrapper.F1jGVqEzjis1L();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object LookupString(int id)
    {
      // Returns object, so callers cast the result to string.
      return Resources2.ResourceStrings.F8GV6NtqmA(id);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static RuntimeTypeHandle ResolveTypeHandle(int token)
    {
      // Performs the same token-to-handle lookup as DelegateFieldBinder; the token 33554999 used
      // here also has the TypeDef tag 0x02.
      return id20oBsLnygYqjopP5h.ek9IlbsCjRD7sZVqVJL.WP1GVqAm3qeit(token);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static Type ToRuntimeType(RuntimeTypeHandle handle)
    {
      return Type.GetTypeFromHandle(handle);
    }

    /// <summary>
    /// Stores into restoreCommand, so the first command the static constructor creates is the one
    /// GetRestoreCommand returns.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void AssignCloseWindowCommand(object command)
    {
      SetRestoreCommand(command);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void AssignMaximizeCommand(object command)
    {
      SetMaximizeCommand(command);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void AssignMinimizeCommand(object command)
    {
      SetMinimizeCommand(command);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void AssignCloseCommand(object command)
    {
      SetCloseCommand(command);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void AssignHelpCommand(object command)
    {
      SetHelpCommand(command);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static IntPtr GetWindowHandle(object helper)
    {
      return ((WindowInteropHelper)helper).Handle;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool AreEqualHandles(IntPtr first, IntPtr second)
    {
      return first == second;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SendNativeMessage(IntPtr handle, HILKhQI1k6fBWWEPTy2.kgppHZIZsZY1bN2oG9k message, IntPtr wParam, IntPtr lParam)
    {
      // The return value of DWyiTLsM8D is discarded, so a failed send is not reported to callers.
      gYnsa90hmDSp5HcTODQ.yeOlmT0UbJnwrDeoqar.DWyiTLsM8D(handle, message, wParam, lParam);
    }

    /// <summary>
    /// Only forwards the call; every handle check lives in ExecuteSystemCommand.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SendSystemCommand(object window, BYmyb8Ie1IGIFUVNrEx.tErHRPIYVXNOds0aHkG command)
    {
      ExecuteSystemCommand(window, command);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static Point CopyPoint(Point point)
    {
      return DhIVC21n3GRBDCm7UgT.KqndZI10o8NNOdm9je7.qXbhFD8g1q(point);
    }

    /// <summary>
    /// Only forwards to ShowSystemMenuCore, which performs the argument check a second time.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void InvokeSystemMenu(object window, Point point)
    {
      ShowSystemMenuCore(window, point);
    }
}
