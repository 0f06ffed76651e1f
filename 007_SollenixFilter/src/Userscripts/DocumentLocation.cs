/*
 * Places in an HTML document: head start, head end or body end.
 */
namespace Sollenix.Filter.Userscripts
{
    public enum DocumentLocation
    {
        DocumentHeadStart = 0,
        DocumentHeadEnd = 1,
        DocumentBodyEnd = 2
    }
}
