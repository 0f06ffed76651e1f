/*
 * Declares a byte-packed sequential record of integer fields, laid out in declaration order with
 * no padding, so its memory image follows a fixed byte layout.
 */
namespace App.Interop.Records
{
    using System;
    using System.Runtime.InteropServices;
    using App.Interop.Counters;

    /// <summary>
    /// With Pack=1, Header fills offsets 0 to 3 and Primary's two uints fill 4 to 11, so Secondary
    /// starts at 12, not at the 16 that natural alignment would give.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=1)]
    internal struct PackedRecord
    {
        /// <summary>
        /// Reordering, inserting or retyping any field shifts the offset of every later field.
        /// </summary>
        public int Header;
        public UIntPair Primary;
        public ulong Secondary;
        public UIntPair Tertiary;
        public ulong Counter;
        public ulong Flags;
        public uint Stamp;
        public ulong Position;
        public ulong Offset;
        public uint Length;
        public ulong Address;
        public ulong Size;
        public uint Index;
        public ulong Checksum;
        public uint Seed;
        public ulong Total;
        public uint Version;
        public ulong Revision;
        public uint Tag;
        public ulong Mask;
        public ulong Base;
        public ulong Limit;
        public ulong Cursor;
        public ulong Range;
        public ulong Window;
        public ulong Slot;
        public ulong Pointer;
        public ulong Token;
        public ulong Nonce;
        public ulong Digest;
        public ulong Label;
        public ulong Serial;
        public ulong Cookie;
        public ulong Block;
        public ulong Chunk;
        public ulong Route;
        public ulong Alpha;
        public ulong Beta;
        public ulong Gamma;
        public ulong Delta;
    }
}
