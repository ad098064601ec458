/*
 * Says where chiller flow and temperature readings come from: no meter, a Modbus meter per
 * chiller, or one per site.
 */
namespace BridaTec
{
    public enum EnumChillerFlowMeter
    {
        NONE,
        MODBUSPERCHILLER,
        MODBUSPERSITE
    }
    public enum EnumChillerTempMeter
    {
        NONE,
        MODBUSPERCHILLER,
        MODBUSPERSITE
    }
}
