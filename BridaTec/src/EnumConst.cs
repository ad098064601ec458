/*
 * Supplies default values: the meter source for each measured quantity, the measurement system,
 * and a set of numeric defaults that are all the text "0". The fields are static but not readonly,
 * so code can reassign them at run time.
 */
namespace BridaTec
{
    public static class EnumConst
    {
        public static EnumTurbineFuelFlowMeter DefaultEnumTurbineFuelFlowMeter = EnumTurbineFuelFlowMeter.WENERGY;
        public static EnumHRMTempMeter DefaultEnumHRMTempMeter = EnumHRMTempMeter.SERIAL;
        public static EnumHRMFlowMeter DefaultEnumHRMFlowMeter = EnumHRMFlowMeter.NONE;
        public static EnumChillerTempMeter DefaultEnumChillerTempMeter = EnumChillerTempMeter.MODBUSPERCHILLER;
        public static EnumChillerFlowMeter DefaultEnumChillerFlowMeter = EnumChillerFlowMeter.NONE;
        public static EnumMeasurement DefaultEnumMeasurement = EnumMeasurement.METRIC;

        /// <summary>
        /// These defaults are strings rather than numbers, so a caller must parse them before using
        /// them in arithmetic.
        /// </summary>
        public static string DefaultChillerMeanCoP = "0";
        public static string DefaultHRMMeanCoP = "0";
        public static string DefaultFixedDemand = "0";
        public static string DefaultGasCO2Rate = "0";
        public static string DefaultElectricCO2Rate = "0";
        public static string DefaultHRMAlternativeBoilerEfficiency = "0";
        public static string DefaultChillerAlternativeBoilerEfficiency = "0";
        public static string DefaultMaintenanceCost = "0";
        public static string DefaultGasPriceWithTurbines = "0";
        public static string DefaultGasPriceWithoutTurbines = "0";

    }

}
