/*
 * Says where HRM flow and temperature readings come from, and only temperature also allows a
 * serial source.
 */
namespace BridaTec
{
    public enum EnumHRMFlowMeter
    {
        NONE,
        MODBUSPERTURBINE,
        MODBUSPERSITE
    }
    public enum EnumHRMTempMeter
    {
        NONE,
        SERIAL,
        MODBUSPERTURBINE,
        MODBUSPERSITE
    }
}
