/*
 * Event data holding only the incoming bytes; the string constructor encodes text as UTF-16, while
 * the byte constructor keeps the caller's array reference.
 */
using System;
using System.Text;

namespace MD5
{
    public class MD5ChangingEventArgs : EventArgs
    {
        #region Properties
        public readonly byte[] NewData;
        #endregion
        #region Constructors
        public MD5ChangingEventArgs(byte[] data)
        {
            NewData = data;
        }

        public MD5ChangingEventArgs(string data)
        {
            NewData = Encoding.Unicode.GetBytes(data);
        }
        #endregion
    }
}
