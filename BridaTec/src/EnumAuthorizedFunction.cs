/*
 * Numbers each function a user can be permitted to perform, from turbine connection control
 * through Capstone and DRM views, configuration and data export. The values are explicit and run
 * without gaps from 0 to 27, so a stored number keeps its meaning if members are reordered.
 * Unknown is the zero default.
 */
namespace BridaTec
{
    public enum EnumAuthorizedFunction
    {
        Unknown = 0,
        ResetTurbineConnection = 1,
        PauseTurbineConnection = 2,
        StopTurbineConnection = 3,
        StartTurbineConnection = 4,
        ChangeModeTurbineConnection = 5,
        CRMS = 6,
        ManageTurbines = 7,
        TestModbusSettings = 8,
        ManageModbusDevices = 9,
        ManageCapstoneDevices = 10,
        ViewCapstoneSite = 11,
        ViewCapstoneExecSummary = 12,
        ViewInverterSummary = 13,
        RequestForDiagnosticData = 14,
        UploadCapstoneConfiguration = 15,
        RequestCapstoneSiteData = 16,
        ViewUCBSummary = 17,
        RequestCapstoneMaintenanceSiteData = 18,
        ManageSubscriptions = 19,
        ConfigureGraphs = 20,
        ManageDRMDevices = 21,
        ViewDRMSites = 22,
        ConfigureDRMSites = 23,
        ManageDRMSites = 24,
        ExportDRMData = 25,
        ExportDRMEvents = 26,
        DiagnosticDataDRM = 27
    }
}
