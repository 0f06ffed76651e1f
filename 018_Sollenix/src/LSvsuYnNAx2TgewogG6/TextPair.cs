/*
 * Holds two strings that are marshalled as pointers to null-terminated UTF-16 strings, in
 * declaration order.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

namespace LSvsuYnNAx2TgewogG6;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
internal struct TextPair
{
  [MarshalAs(UnmanagedType.LPWStr)]
  public string FirstText;

  [MarshalAs(UnmanagedType.LPWStr)]
  public string SecondText;
}
