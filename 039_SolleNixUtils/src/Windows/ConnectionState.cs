/*
 * Ten connection states, numbered from zero in declared order, Active first and Initializing last.
 */
namespace SolleNix.Utils.Windows
{
    public enum ConnectionState
    {
        Active,
        Connected,
        ConnectQuery,
        Shadowing,
        Disconnected,
        Idle,
        Listening,
        Reset,
        Down,
        Initializing
    }
}
