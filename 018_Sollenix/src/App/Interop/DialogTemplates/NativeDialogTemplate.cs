/*
 * Struct with byte packing that describes one dialog item for native calls; Pack = 1 leaves no
 * padding between fields, and strings marshal as UTF-16 pointers.
 */
using System;
using System.Runtime.InteropServices;

namespace App.Interop.DialogTemplates
{
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
    internal struct NativeDialogTemplate
    {
        public IntPtr WindowHandle;

        /// <summary>
        /// The enum is marshaled as a 4-byte unsigned integer.
        /// </summary>
        [MarshalAs(UnmanagedType.U4)]
        public DialogItemKind Kind;

        public string Caption;

        public string ClassName;

        /// <summary>
        /// The enum is marshaled as a 2-byte unsigned integer.
        /// </summary>
        [MarshalAs(UnmanagedType.U2)] public DialogItemAlignment Alignment;

        [MarshalAs(UnmanagedType.Bool)] public int IsVisible;

        public IntPtr Parent;

        public string Label;
    }
}
