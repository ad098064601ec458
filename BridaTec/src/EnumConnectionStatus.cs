/*
 * States of a listening server connection, with separate error values for start, listen and socket
 * failures.
 */
namespace BridaTec
{
    public enum EnumConnectionStatus
    {
        Closed,
        Starting,
        Started,
        Listening,
        ErrorStarting,
        ErrorListening,
        SocketError
    }
}
