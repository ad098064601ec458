/*
 * Chooses metric or imperial units, where METRIC is 0 and so the default.
 */
namespace BridaTec
{
    public enum EnumMeasurement
    {
        METRIC,
        IMPERIAL
    }
}
