/*
 * The two social network sign-in options, Google as 0 and Facebook as 1.
 */
namespace Sollenix.Global.Model.Enums
{
    public enum AuthSocialNetworkType
    {
        Google,
        Facebook
    }
}
