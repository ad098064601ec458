/*
 * Identifies the kind of device, using explicit values with Unknown as 0.
 */
namespace BridaTec
{
    public enum EnumDevice
    {
        Unknown=0,
        Arvioucb = 1,
        Capstone = 2,
        InternalStatistics = 3,
        Selectronic = 4,
        SuperCap = 5,
        DRM=6
    }
}
