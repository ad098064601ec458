/*
 * Holds folder names, relative paths, file names and defaults for installer code, plus an enum
 * that picks a turbine fuel flow meter source.
 */
namespace BridaTec
{
    public static class InstallerConstants
    {
        public const string OpenHABFolderName = "OpenHAB";
        /// <summary>
        /// Verbatim strings keep the backslash as a Windows path separator, so each of these three
        /// folders sits one level below configurations.
        /// </summary>
        public const string SelectronicConfigurationFolderName = @"configurations\Selectronic";
        public const string ComfoAirConfigurationFolderName = @"configurations\ComfoAir";
        public const string CapstoneConfigurationFolderName = @"configurations\Capstone";
        public const string OpenHABSetupFolder = @"setup\register";
        public const string OpenHABRuntimeFolder = "Runtime";
        public const string OpenHABWebappsFolder = "webapps";
        public const string ConfigureSettingsItems = @"settings.items";
        public const string ConfigureSettingsSitemap = @"settings.sitemap";
        public const string ConfigureWelrivikPersist = @"welrivik.persist";

        public const string OpenHABBaseVersion = "1.7.1";

        public const string DefaultHostNameAutomator = "EMaxx";
    }

    /// <summary>
    /// Explicit values fix the numeric code of each meter option.
    /// </summary>
    public enum EnumTurbineFuelFlowMeter
    {
        WENERGY = 0,
        MODBUSPERTURBINE = 1,
        MODBUSPERSITE = 2
    }
}
