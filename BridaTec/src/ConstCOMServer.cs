/*
 * Holds the constants for the COM server side: the text names of commands a remote peer can send,
 * two-character message-type codes, a configuration folder, a command line and a default control
 * width. Nothing here runs. Callers compare incoming text against these values, so changing a
 * string changes what is recognised on the wire and in stored data.
 */
using System;
using System.Net.Sockets;

namespace BridaTec
{
    public static class ConstCOMServer
    {
        /// <summary>
        /// This value is in seconds, not milliseconds: 30 * 60 gives 1800 s, or half an hour, to
        /// wait for a remote message.
        /// </summary>
        public const Int32 TimeoutInSecondsReceiveRemoteMessage = 30 * 60;

        public const String RemoteCmdUpdatesAvailable = "UpdatesAvailable";
        public const String RemoteCmdListOpenHABAddons = "ListOpenHABAddons";
        public const String RemoteCmdOpenHABRestarts = "OpenHABRestarts";
        public const String RemoteCmdUploadFile = "UploadFile";
        public const String RemoteCmdDownloadFile = "DownloadFile";
        public const String RemoteCmdExecuteScript = "ExecuteScript";
        public const String RemoteCmdRebootRequired = "RebootRequired";
        public const String RemoteCmdUpdatePackages = "UpdatePackages";
        public const String RemoteCmdSoftReboot = "SoftReboot";
        public const String RemoteCmdForcedReboot = "ForcedReboot";
        public const String RemoteCmdSendOSCommandWithTimeout = "SendOSCommandWithTimeout";
        /// <summary>
        /// String and string name the same type, System.String, so the mixed casing in this list
        /// has no effect.
        /// </summary>
        public const string RemoteCmdSendOSCommandWithHalfHourTimeout = "SendOSCommandWithHalfHourTimeout";
        public const string RemoteCmdSendAutomationCommand = "SendAutomationCommand";
        public const String RemoteCmdUpdateConfiguration = "UpdateConfiguration";
        public const string RemoteCmdListPersistenceDays = "ListPersistenceDays";
        public const string RemoteCmdGetPersistentDayZip = "GetPersistentDayZip";
        public const string RemoteCmdValidatedPersistentDay = "ValidatedPersistentDay";
        public const string RemoteCmdSpecialMessage = "SpecialMessage";
        public const string RemoteCmdLiveDataSubscribe = "LiveDataSubscribe";
        public const string RemoteCmdLiveDataUnsubscribe = "LiveDataUnsubscribe";
        public const string RemoteCmdDiagnosticDataMessage = "DiagnosticDataMessage";
        public const string RemoteCmdUploadConfiguration = "UploadConfiguration";

        /// <summary>
        /// This has the same text as RemoteCmdSpecialMessage, so either constant matches the same
        /// incoming command.
        /// </summary>
        public const String CmdSpecialMessage = "SpecialMessage";
        public const string CmdUploadListRelayEvents = "UploadListRelayEvents";

        /// <summary>
        /// These codes differ from the same-named ones in Constants: here handshake is 01 and
        /// heartbeat is 02, while there they are 02 and 03. The two classes therefore cannot stand
        /// in for each other.
        /// </summary>
        public const String UnhandledMessage = "00";
        public const String HandshakeMessage = "01";
        public const String HeartbeatMessage = "02";
        public const String CommandMessage = "03";
        public const String FileMessage = "04";
        public const String SetSetting = "05";
        public const String NotifyMessage = "06";
        public const String UpdateConfiguration = "07";
        public const String ConfigZipMessage = "08";
        public const String ListAlarmsMessage = "09";
        /// <summary>
        /// Unlike the two-digit codes above, this message type is a full word.
        /// </summary>
        public const String BindingMessage = "BindingMessage";
        public const string ConfigFolder = @"C:\Config";

        public const string CommandGetAllItems = @"curl -k https://localhost:8443/rest/items";

        public const int DefaultWidthControl = 108;
    }
}
