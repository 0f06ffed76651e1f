/*
 * A sequential struct holding a size, two rectangles, flags, a show command, two style words, an
 * identifier and two 16-bit fields.
 */
using System;

namespace MonitorInterop;

internal struct MonitorWindowInfo
{
  public int Size;

  public kIFWFIfrPwl8pyo7QDi.tNYl4AfWqBRJ8ksjEm4 Bounds;

  public kIFWFIfrPwl8pyo7QDi.tNYl4AfWqBRJ8ksjEm4 WorkArea;

  public int Flags;

  public int ShowCommand;

  public uint Style;

  public uint ExtendedStyle;

  public uint Identifier;

  public ushort Reserved;

  public ushort Index;
}
