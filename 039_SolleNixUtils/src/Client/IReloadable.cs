/*
 * Single-method contract for objects that can be told to reload.
 */
namespace SolleNix.Utils.Client
{
    public interface IReloadable
    {
        void Reload();
    }
}
