/*
 * Ranks log levels from 1 (error) to 5 (trace), with lowercase names like the default text "info".
 */
namespace BridaTec
{
    public enum EnumLogLevel
    {
        error=1,
        warn=2,
        info=3,
        debug=4,
        trace=5
    }
}
