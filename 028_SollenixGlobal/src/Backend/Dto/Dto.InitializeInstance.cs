namespace Sollenix.Global.Backend.Dto
{
    // The per-instance hooks the DTO constructors call; the first commit gives them no body, so they are
    // partial methods without an implementation (the calls compile to nothing), as 038's BootstrapTrigger's.
    public partial class FilterVersionDto
    {
        static partial void InitializeInstance(FilterVersionDto instance);
    }

    public partial class FilterVersionList
    {
        static partial void InitializeInstance(FilterVersionList instance);
    }

    public partial class GroupListInfoDto
    {
        static partial void InitializeInstance(GroupListInfoDto instance);
    }
}
