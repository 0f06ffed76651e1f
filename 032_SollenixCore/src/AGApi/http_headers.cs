/*
 * Declares the sequential layouts for a native HTTP header block and a single header field, plus
 * the HTTP version codes stored in that block. The header struct combines a field array, several
 * ffstr values for path, status text, method, scheme and authority, integer status and body flags,
 * and a fixed inline status-code string.
 */
using System;
using System.Runtime.InteropServices;
using SolleNix.Utils.Interop;

// ReSharper disable InconsistentNaming

namespace Sollenix.Core.AGApi
{
    using MarshalUtils = SolleNix.Utils.Interop.MarshalUtils;
    
    public static class http_header
    {
        /// <summary>
        /// The major version sits in the high byte and the minor version in the low byte. For
        /// example, 1.1 gives 1*256+1 = 257, 2.0 gives 512, and 0.9 gives 9.
        /// </summary>
        public enum HttpVersion
        {
            HTTP_VER_0_9 = 9,
            HTTP_VER_1_0 = 256,
            HTTP_VER_1_1 = 257,
            HTTP_VER_2_0 = 512
        }

        [StructLayout(LayoutKind.Sequential)]
        internal struct http_headers
        {
            internal MarshalUtils.FFARR fields;
            internal MarshalUtils.ffstr path;
            [MarshalAs(UnmanagedType.I4), NativeName("version")] 
            internal HttpVersion HttpVersion;
            [MarshalAs(UnmanagedType.I4), NativeName("status_code")]
            internal Int32 StatusCode;
            internal MarshalUtils.ffstr status_string;

            internal MarshalUtils.ffstr method;
            internal MarshalUtils.ffstr scheme;
            internal MarshalUtils.ffstr authority;

            [MarshalAs(UnmanagedType.I4), NativeName("has_body")]
            internal Int32 HasBody;

            /// <summary>
            /// ByValTStr with SizeConst 16 maps a fixed 16-character inline array. Text longer than
            /// 15 characters is cut, because one slot holds the terminator.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            internal String status_code_as_string;
        }

        /// <summary>
        /// One name and value pair, each an ffstr.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct http_header_field
        {
            internal MarshalUtils.ffstr name;
            internal MarshalUtils.ffstr value;
        }
    }
}
