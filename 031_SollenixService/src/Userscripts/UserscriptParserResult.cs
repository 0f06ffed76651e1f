/*
 * Pairs a userscript's metadata with its resources in one settable object.
 */
namespace Sollenix.Service.Userscripts
{
    using Sollenix.Domain.Userscripts;

    public class UserscriptParserResult
    {
        public UserscriptMeta Meta { get; set; }

        public UserscriptResources Resources { get; set; }
    }
}
