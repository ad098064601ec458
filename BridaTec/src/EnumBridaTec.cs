/*
 * Selects which of the two BridaTec servers is meant, the first as 0 and the second as 1.
 */
namespace BridaTec
{
    public enum EnumBridaTec
    {
        BridaTec1 = 0,
        BridaTec2 = 1
    }
}
