/*
 * Tracks a client connection from Closed through Connecting to Connected, with Error as the fault
 * state.
 */
namespace BridaTec
{
    public enum EnumClientConnectionStatus
    {
        Closed,
        Connecting,
        Connected,
        Error
    }
}
