/*
 * Int-backed enum whose only defined member, None, is zero.
 */
namespace App.LoadOptions
{
    internal enum LoadOptions2 : int
    {
        None = 0
    }
}
