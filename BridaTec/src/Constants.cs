/*
 * Collects the client-side settings keys, timeouts, sizes and two-character message codes.
 * Timeouts are in milliseconds unless the name says seconds. Setting keys pair with SettingFormat
 * to form "key:value" lines for the settings file.
 */
using System;
using System.Net.Sockets;

namespace BridaTec
{
    public static class Constants
    {
        public const String BridaTecServerCertificateName = "bridatec.example";
        public const String BridaTec1FQDN = "bridatec.example";
        public const String BridaTec2FQDN = "bridatec2.example";
        public const String SettingBridaTecServer1 = "BridaTecServer1";
        public const String SettingBridaTecServer2 = "BridaTecServer2";
        public const String SettingBridaTecFolderName = "BridaTec";

        public const String LoopBackAddress = "127.0.0.1";

        /// <summary>
        /// This formats one "name:value," entry, and the trailing comma lets entries be joined end
        /// to end: {0}=a and {1}=1 give "a:1,".
        /// </summary>
        public const String FormatConnectionProperty = "{0}:{1},";

        public const Int32 PacketSize = 4096;
        public const Int32 TimeoutInSecsContactServer = 5;
        /// <summary>
        /// The following timeouts are in milliseconds: 60 * 1000 = 60000 ms (one minute),
        /// TimeoutExecute is 30 s and TimeoutReconnect is 10 s.
        /// </summary>
        public const Int32 TimeoutRead = 60 * 1000;
        public const Int32 TimeoutExecute = 30 * 1000;
        public const Int32 TimeoutReconnect = 10 * 1000;
        public const Int32 TimeoutPruningCache = 60 * 1000;
        public const Int32 PruningCacheInterval = 15 * 1000;
        /// <summary>
        /// A heartbeat every 15 * 1000 = 15000 ms, the same period as PruningCacheInterval.
        /// </summary>
        public const Int32 HeartbeatInterval = 15 * 1000;
        public const Int32 MinimumTcpPacketSize = 64;
        /// <summary>
        /// 300 * 1000 ms is five minutes, five times TimeoutRead above despite the similar name.
        /// </summary>
        public const Int32 ReadTimeout = 300 * 1000;

        public const String SettingBypassVersionCheck = "BypassVersionCheck";
        public const int MaxNumberLines = 1000;
        public const int RemoveLines = 100;

        public const String UnhandledMessage = "00";
        public const String PingMessage = "01";
        public const String HandshakeMessage = "02";
        public const String HeartbeatMessage = "03";
        public const String SpecialMessage = "04";
        /// <summary>
        /// Codes here are not unique: Capstone and Selectronic share 05, TurbineStatusUpdated and
        /// RetrieveOnlineSelectronicInverters share 06, and AutomatorDiagnostic and
        /// ConnectSelectronicInverter share 07. A received code matches every name that carries it.
        /// </summary>
        public const String CapstoneMessage = "05";
        public const String SelectronicMessage = "05";
        public const String TurbineStatusUpdatedMessage = "06";
        public const String RetrieveOnlineSelectronicInvertersMessage = "06";
        public const String AutomatorDiagnosticMessage = "07";
        public const String ConnectSelectronicInverterMessage = "07";
        public const String LiveUpdateMessage = "08";
        /// <summary>
        /// The codes jump from 08 to 73 and on to 83, but they stay two-character strings, so they
        /// compare as text, not as numbers.
        /// </summary>
        public const String CommandMessage = "73";
        public const String StatisticMessage = "77";
        public const String HmiMessage = "78";
        public const String CapstoneMessage_v1 = "79";
        public const String RegistrationMessage = "80";
        public const String TechnicianOnSiteMessage = "83";

		/// <summary>
		/// These are Int64 values in milliseconds: 1000 ms after a settings save, and 60000 ms (one
		/// minute) between logger runs.
		/// </summary>
		public const Int64 DefaultWaitInMsAfterSettingFileSaved = 1000;
		public const Int64 DefaultIntervalInMsProcessLoggersTask = 60000;

        public const String SettingFileName = "Settings.txt";
        public const String SettingWelrivikFolderName = "Welrivik";

        /// <summary>
        /// This builds one settings line, such as "LogLevel:info" from SettingLogLevel and
        /// SettingLogLevelDefault.
        /// </summary>
        public const String SettingFormat = "{0}:{1}";

        /// <summary>
        /// Booleans are written as these lowercase words in the settings text.
        /// </summary>
        public const String SettingTrue = "true";
        public const String SettingFalse = "false";
        public const String SettingShowWelcomePage = "ShowWelcomePage";
        public const String SettingSavePassword = "SavePassword";
        public const String SettingDownloadConfiguration = "DownloadConfiguration";
        public const String SettingLogLevel = "LogLevel";
        public const String SettingLogLevelDefault = "info";
        public const String SettingUsername = "Username";
        public const String SettingPassword = "Password";

        /// <summary>
        /// This is WMI query text, and its result column is named by ColumnProcessorId below.
        /// </summary>
        public const string CommandSelectProcessorId = @"Select ProcessorID From Win32_processor";
        public const string ColumnProcessorId = "ProcessorID";
    }
}
