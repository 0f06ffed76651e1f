/*
 * Flags for points in a document; powers of two combine.
 */
namespace Sollenix.Filter.Rules
{
    using System;

    [Flags]
    public enum DocumentLocation
    {
        DocumentHeadStart = 1,

        DocumentHeadEnd = 2,

        DocumentBodyEnd = 4
    }
}
