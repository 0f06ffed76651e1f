/*
 * Holds one multipart form field: its kind, name, optional file name and text value.
 */
using System;

namespace SolleNix.Utils.Rest
{
    public class MultipartField
    {
        public MultipartFieldType Type { get; set; }
        public string Name { get; set; }
        public string FileName { get; set; }
        public string Value { get; set; }
    }
}
