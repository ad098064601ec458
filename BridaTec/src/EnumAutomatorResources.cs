/*
 * Declares upgrade progress states and a success, error or unhandled result.
 */
namespace BridaTec
{
    public enum EnumUpgradeStatus
    {
        idle,
        running,
        finished,
        error
    }

    public enum EnumStatus
    {
        Success,
        Error,
        NotHandled
    }
}
