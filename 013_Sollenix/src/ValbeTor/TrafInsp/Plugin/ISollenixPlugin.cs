namespace ValbeTor.TrafInsp.Plugin
{
    /// <summary>
    /// Marks the gateway plug-in of this product; no caller uses members of it.
    /// </summary>
    public interface ISollenixPlugin
    {
    }
}
