using System;

namespace SolleNix.Utils.Network
{
    /// <summary> Content types </summary>
    [Flags]
    public enum ContentType
    {
        None = 0,

        /// <summary>
        /// Each member is a single bit so kinds combine with bitwise OR; a new kind needs the next
        /// unused shift.
        /// </summary>
        Other = 1 << 0,
        Image = 1 << 1,
        Script = 1 << 2,
        Style = 1 << 3,
        Object = 1 << 4,
        XmlHttpRequest = 1 << 5,
        Document = 1 << 6,
        Font = 1 << 7,
        WebSocket = 1 << 8,
        Subdocument = 1 << 9,
        Media = 1 << 10,
        Connection = 1 << 11,
        Cookie = 1 << 12,
        Dns = 1 << 13,

        // Appended: 031's filtering-log constructor names them; their values are not in the first commit.
        Ping = 1 << 14,
        LightHouse = 1 << 15,
        
        /// <summary>
        /// WebSocket, Subdocument and Dns are kept out of this set, so testing against it excludes
        /// them.
        /// </summary>
        AnyWebRequest = Other | Image | Script | Style | Object | XmlHttpRequest |
                        Document | Font | Media | Connection | Cookie,

        /// <summary>
        /// Any is the union of every defined bit; add new kinds here too.
        /// </summary>
        Any = AnyWebRequest | WebSocket | Subdocument | Dns
    }

}
