/*
 * Gathers internal constants and enumerations in the Shell namespace that give names to numeric
 * and string values. Nothing here runs code or holds state, so everything that uses them relies
 * only on the values staying exactly as written.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Security;
using System.Security.Permissions;

namespace Shell
{
  internal static class ShellClsids
  {
    /// <summary>
    /// Because it is a const, this value can be used where C# needs a compile-time constant, such
    /// as an attribute argument.
    /// </summary>
    public const string SWebBrowserApp = "0002DF05-0000-0000-C000-000000000046";
  }

  internal enum LogicalOperation
  {
    AND = 1,
    OR = 2,
    XOR = 3,
    DIFF = 4,
    COPY = 5,
  }

  internal enum ErrorAction
  {
    DODEFAULT = 0,
    PROMPTUSER = 1,
    DONTPROMPTUSER = 2,
    SHOWHELP = 3,
  }

  internal enum ShellResolveFlags
  {
    DEFAULT = 0,
    TRAVERSE_LINK = 1,
    NO_HDROP = 2,
    NO_URL = 4,
    ONLY_IF_ONE = 8,
  }

  [Flags]
  internal enum ErrorModeFlags
  {
    Default = 0,
    /// <summary>
    /// Values are single bits, so they combine with OR; for example FailCriticalErrors |
    /// NoOpenFileErrorBox gives 32769.
    /// </summary>
    FailCriticalErrors = 1,
    NoGpFaultErrorBox = 2,
    NoAlignmentFaultExcept = 4,
    NoOpenFileErrorBox = 32768,
  }

  internal enum ClassLongOffset
  {
    HBRBACKGROUND = -10,
  }

  [Flags]
  internal enum SystemParamUpdateFlags
  {
    None = 0,
    UPDATEINIFILE = 1,
    SENDWININICHANGE = 2,
  }

  internal enum FileOperation
  {
    MOVE = 1,
    COPY = 2,
    DELETE = 3,
    RENAME = 4,
  }

  [Flags]
  internal enum MenuItemState : uint
  {
    /// <summary>
    /// Every bit is set here, so a HasFlag test matches any value; compare with == instead. ENABLED
    /// and BYCOMMAND are both zero and can't be told apart.
    /// </summary>
    DOES_NOT_EXIST = uint.MaxValue,
    ENABLED = 0,
    BYCOMMAND = 0,
    GRAYED = 1,
    DISABLED = 2,
  }

  internal enum MenuExclusionMode
  {
    DEFAULT = 0,
    EXCLUDEBELOW = 1,
    EXCLUDEABOVE = 2,
  }

  internal static class NativeConstants
  {
    public const uint MAX_PATH = 260;
    public const uint INFOTIPSIZE = 1024;
    public const int TRUE = 1;
    public const int FALSE = 0;
    public const uint sizeof_WCHAR = 2;
    public const uint sizeof_CHAR = 1;
    public const uint sizeof_BOOL = 4;
  }

  internal enum DragDropEffects
  {
    NONE = 0,
    COPY = 1,
    MOVE = 2,
    LINK = 4,
    /// <summary>
    /// Only the top bit is set; in an int-backed enum the 0x80000000 pattern has to be written as
    /// int.MinValue.
    /// </summary>
    SCROLL = int.MinValue, // 0x80000000
  }

  internal enum ColorType
  {
    RGB = 0,
  }

  internal enum RegionType
  {
    ERROR = 0,
    NULLREGION = 1,
    SIMPLEREGION = 2,
    COMPLEXREGION = 3,
  }

  internal enum ContextItemFlags
  {
    SUPPORTED = 1,
    ENABLED = 2,
    LATCHED = 4,
    NINCHED = 8,
    INVISIBLE = 16, // 0x00000010
    DEFHIDEONCTXTMENU = 32, // 0x00000020
  }

  internal enum ReadyState
  {
    UNINITIALIZED = 0,
    LOADING = 1,
    LOADED = 2,
    INTERACTIVE = 3,
    COMPLETE = 4,
  }

  internal enum FrameDisplayMode
  {
    None = 0,
    DISPLAYFRAME = 1,
  }
}
