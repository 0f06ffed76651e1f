namespace Sollenix.Global.Model.Protobuf
{
    /// <summary>
    /// A domains list made switched on or off (an empty list saved over a whole list, a fresh state's list)
    /// </summary>
    public sealed partial class DomainsList
    {
        public DomainsList(bool enabled) : this()
        {
            Enabled = enabled;
        }
    }
}
