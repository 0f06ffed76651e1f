// Stand-in for the obfuscator's runtime initializer (not in the first commit, not served), which
// 028's FilterVersionDto, FilterVersionList and GroupListInfoDto call from EnsureRuntimeInitialized:
// the member they call, with nothing to do.
namespace dCQdWRxH3Xjxt0m5Xd
{
    public static class mgGm6fMkvBYL6ZhUVY
    {
        public static void oyQuwTvzavAnC()
        {
        }
    }
}
