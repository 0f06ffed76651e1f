/*
 * Event data carrying the changed bytes plus a fingerprint string; text input is stored as its
 * UTF-16 (Encoding.Unicode) bytes.
 */
using System;
using System.Text;

namespace MD5
{
    public class MD5ChangedEventArgs : EventArgs
    {
        #region Properties
        public readonly byte[] NewData;

        public readonly string FingerPrint;
        #endregion
        #region Constructors
        public MD5ChangedEventArgs(byte[] data, string HashedValue)
        {
            NewData = data;
            FingerPrint = HashedValue;
        }

        public MD5ChangedEventArgs(string data, string HashedValue)
        {
            // Encoding.Unicode gives two bytes per character, so "ab" becomes four bytes.
            NewData = Encoding.Unicode.GetBytes(data);
            FingerPrint = HashedValue;
        }
        #endregion
    }
}
