/*
 * Two-member enum that marks a multipart field as file or text.
 */
using System.Net.Http;

namespace SolleNix.Utils.Rest
{
    public enum MultipartFieldType
    {
        File,
        Text
    }
}
