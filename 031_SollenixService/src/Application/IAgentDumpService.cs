namespace Sollenix.Service.Application
{
    /// <summary>
    /// Writes a dump of the agent process, as the API server calls it (CreateAgentDump). No
    /// first-commit class implements it and the locator registers none.
    /// </summary>
    public interface IAgentDumpService
    {
        bool CreateAgentDump(string minidumpPath);
    }
}
