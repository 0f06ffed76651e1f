/*
 * Mirrors the native HTTP header library's structures so headers can cross the interop boundary. A
 * parsed message is held in http_headers: an array of fields plus the request line parts (method,
 * scheme, authority, path) and the response status parts. Each http_header_field is a name/value
 * pair of ffstr.
 */
using SolleNix.Utils.Interop;

namespace Sollenix.Core
{
    /// <summary>
    /// HTTP header processing library interaction classes
    /// </summary>
    public static class http_header {
        /// <summary>
        /// HTTP version
        /// </summary>
        public enum HttpVersion {

            /// <summary>
            /// HTTP 0.9
            /// </summary>
            HTTP_VER_0_9 = 9,

            /// <summary>
            /// HTTP 1.0
            /// </summary>
            HTTP_VER_1_0 = 256,

            /// <summary>
            /// HTTP 1.1
            /// </summary>
            HTTP_VER_1_1 = 257,

            /// <summary>
            /// HTTP 2.0
            /// </summary>
            HTTP_VER_2_0 = 512
        }
        
        /// <summary>
        /// One header entry, holding the field name and its value.
        /// </summary>
        internal struct http_header_field
        {
            internal MarshalUtils.ffstr name;
            internal MarshalUtils.ffstr value;
        }

        /// <summary>
        /// main C struct of library platform/common/http-header.h,
        /// </summary>
        internal struct http_headers {
            /// <summary>
            /// Fields are marshaled in declaration order, so this order must match the native
            /// layout; reordering or inserting members would shift every later offset.
            /// </summary>
            internal MarshalUtils.FFARR fields;
            internal MarshalUtils.ffstr path;
            /// <summary>
            /// The enum is passed as a 4-byte integer, so HTTP 1.1 crosses as 257.
            /// </summary>
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
            [NativeName("version")]
            internal HttpVersion HttpVersion;
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
            [NativeName("status_code")]
            internal int StatusCode;
            internal MarshalUtils.ffstr status_string;
            internal MarshalUtils.ffstr method;
            internal MarshalUtils.ffstr scheme;
            internal MarshalUtils.ffstr authority;
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
            [NativeName("has_body")]
            internal int HasBody;
            /// <summary>
            /// Fixed inline 16-character buffer; the marshaler keeps at most 15 characters plus the
            /// terminator.
            /// </summary>
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 16)]
            internal string status_code_as_string;
        }
    }
}
