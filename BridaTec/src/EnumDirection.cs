/*
 * Marks whether a message was sent (1) or received (2), and no member has the value 0.
 */
namespace BridaTec
{
    public enum EnumDirection
    {
        Send = 0x01,
        Received = 0x02
    }
}
