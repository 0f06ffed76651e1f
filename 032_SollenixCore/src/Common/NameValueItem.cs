/*
 * Internal name and value pair, usable only inside this assembly.
 */
namespace Sollenix.Core.Common
{
    internal class NameValueItem
    {
        internal string Name { get; set; }

        internal string Value { get; set; }
    }
}
