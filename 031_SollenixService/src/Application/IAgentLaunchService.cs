namespace Sollenix.Service.Application
{
    /// <summary>
    /// Provide method to start Agent if needed(especially after installation or reboot)
    /// </summary>
    public interface IAgentLaunchService
    {
        /// <summary>
        /// Start the agent only if Service has bee rebooted after we schedule this run before (on installation for example)
        /// </summary>
        void ScheduleAgentRunIfNeeded();
        
        /// <summary>
        /// Creates or updates scheduled task to launch agent on each login
        /// </summary>
        void ScheduleAgentRun();

        /// <summary>
        /// Detect if reboot occurred after we scheduled to start the agent and clean up marker and task if yes
        /// </summary>
        void DetectAndCleanupRebootBeforeUpdate();
    }
}
