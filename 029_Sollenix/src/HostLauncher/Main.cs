namespace HostLauncher
{
    /// <summary>
    /// Start of the extension host, which browsers run as their native messaging host.
    /// </summary>
    static class EntryPoint
    {
        static void Main(string[] args)
        {
            HostProgram.Run(args);
        }
    }
}
