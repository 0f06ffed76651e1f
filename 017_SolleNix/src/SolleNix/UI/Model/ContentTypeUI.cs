/*
 * Flag enum of request content types with one bit per type, from 1 to 1024; Any ORs all eleven
 * bits, giving 2047.
 */
using System;

namespace Sollenix.UI.Model
{
    [Flags]
    public enum ContentTypeUI
    {
        None = 0,
        Other = 1 << 0,   // 1
        HTML = 1 << 1,   // 2
        CSS = 1 << 2,   // 4
        Javascript = 1 << 3,   // 8
        Ajax = 1 << 4,   // 16
        Image = 1 << 5,   // 32
        Media = 1 << 6,   // 64
        Connection = 1 << 7,   // 128
        HttpsTunnel = 1 << 8,   // 256
        Cookie = 1 << 9,    // 512
        DNS = 1 << 10,   // 1024
        Any = Other | HTML | CSS | Javascript | Connection | Ajax | Image | Media | Connection | HttpsTunnel | Cookie | DNS
    }
}
