/*
 * Base for wizard steps that each persist their own edits on demand.
 */
namespace Sollenix.ViewModel.InnerDialogs
{
    public abstract class AppInitViewModelBase : ViewModelBase
    {
        public abstract void SaveChanges();
    }
}
