/*
 * Declares log priorities numbered from one, so zero matches no member.
 */
namespace BridaTec
{
    public enum LogPriority
    {
        ErrorMessage = 1,
        Information = 2,
        Trace = 3
    }
}
