/*
 * Three plugin health levels, ordered from no problem to fatal.
 */
namespace ValbeTor.TrafInsp.Plugin
{
    public enum PluginState
    {
        Ok,
        Warning,
        Fatal
    }
}
