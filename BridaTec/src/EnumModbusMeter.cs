/*
 * Names each Modbus meter role: turbine fuel, HRM flow and temperature, and chiller flow and
 * temperature. Each role comes in a per-site variant and a per-unit variant.
 */
namespace BridaTec
{
    public enum EnumModbusMeter
    {
        TurbineSiteModbusFuelFlowMeter,
        TurbineModbusFuelMeter,
        HRMSiteModbusFlowMeter,
        HRMSiteModbusTempMeter,
        HRMModbusFlowMeter,
        HRMModbusTempMeter,
        ChillerSiteModbusFlowMeter,
        ChillerSiteModbusTempMeter,
        ChillerModbusFlowMeter,
        ChillerModbusTempMeter
    }
}
