/*
 * Collects display text for status, alarms, comparison operators, roles, subscriptions and
 * payments, and a second class with updater command names, message type codes and timeouts. Every
 * value is a compile-time constant, so it is copied into each calling assembly at build time, and
 * changing one needs those callers rebuilt.
 */
namespace BridaTec
{
    public static class Resources
    {
        public const string AutomatorName = "E-Maxx";
        public const string AutomatorNames = "E-Maxx's";
        public const string StatusOnline = "online";
        public const string StatusDisabled = "disabled";
        public const string StatusUnchecked = "unchecked";
        /// <summary>
        /// Holds a non-ASCII character, so the source file must be saved in an encoding that keeps
        /// it.
        /// </summary>
        public const string VerifiedSign = "√";
        public const string OnSite = "On Site";
        public const string OffSite = "Off Site";
        public const string UnableToRunWithElevatedPermission = "Unable to run this program with elevated admin permission!";
        public const string ErrorLengthIPAddressWrong = "IP address and subnet mask do not match.";
        public const string Alarm = "Alarm";
        public const string Raised = "Raised";
        public const string Cleared = "Cleared";
        /// <summary>
        /// Display text for comparison operators, with unknown as the label for any other operator.
        /// </summary>
        public const string EnumOperatorEquals = "equals";
        public const string EnumOperatorLessThen = "less then";
        public const string EnumOperatorGreaterThen = "greater then";
        public const string EnumOperatorUnknown = "unknown";
        public const string NotAvailable = "NA";

        public const string ROLE_USER = "User";

        /// <summary>
        /// Role values cannot be derived from constant names: Principal Installer has a space while
        /// PowerUser has none.
        /// </summary>
        public const string ROLE_INSTALLER = "Installer";
        public const string ROLE_OWNER = "Owner";
        public const string ROLE_PRINCIPALINSTALLER = "Principal Installer";

        public const string ROLE_PURCHASER = "Purchaser";
        public const string ROLE_ADMIN = "Admin";
        public const string ROLE_MASTER = "Master";
        public const string ROLE_GUEST = "Guest";
        public const string ROLE_POWERUSER = "PowerUser";
        public const string ROLE_ROOT = "Root";
        public const string ROLE_SUPPORT = "Support";

        /// <summary>
        /// All is the only graph access value not taken from a role.
        /// </summary>
        public const string GRAPH_ACCESS_ALL = "All";
        /// <summary>
        /// These reuse role constants, so editing a role string also changes the matching graph
        /// access value.
        /// </summary>
        public const string GRAPH_ACCESS_OWNER = ROLE_OWNER;
        public const string GRAPH_ACCESS_INSTALLER = ROLE_INSTALLER;
        public const string GRAPH_ACCESS_ADMIN = ROLE_ADMIN;

        /// <summary>
        /// The subject line contains an en dash, not a plain hyphen.
        /// </summary>
        public const string SUBJECT_NEW_USER = "Registration to BridaTec – Account setup";

        /// <summary>
        /// Display names for EnumSubscriptionType members; nothing here links the two, so a new
        /// enum member needs its string added by hand.
        /// </summary>
        public const string SubscriptionTypeDefault = "Default";
        public const string SubscriptionTypeStandardSubscription = "Standard";
        public const string SubscriptionTypeLifetimeWarrantySubscription = "Lifetime Warranty";
        public const string SubscriptionTypeUnsubscribed = "Unsubscribed";

        /// <summary>
        /// Display names for EnumSubscriptionMode members, kept in step by hand like the type names
        /// above.
        /// </summary>
        public const string SubscriptionModeDefault = "Default mode";
        public const string SubscriptionModeUnsubscribed = "Unsubscribed mode";
        public const string SubscriptionModeSubscription = "Subscription mode";
        public const string SubscriptionModeExpired = "Expired mode";

        public const string PaymentTypeDirectDeposit = "Direct Deposit";
        public const string PaymentTypeCreditCard = "Credit Card";
    }

    public static class UpdaterConstants
    {
        /// <summary>
        /// 1800 seconds is thirty minutes.
        /// </summary>
        public const int TimeoutInSecondsReceiveRemoteMessage = 1800;
        /// <summary>
        /// Each command string equals its constant name without the Cmd prefix, for example
        /// CmdSoftReboot holds SoftReboot.
        /// </summary>
        public const string CmdUpdatesAvailable = "UpdatesAvailable";
        public const string CmdListOpenHABAddons = "ListOpenHABAddons";
        public const string CmdOpenHABRestarts = "OpenHABRestarts";
        public const string CmdUploadFile = "UploadFile";
        public const string CmdDownloadFile = "DownloadFile";
        public const string CmdExecuteScript = "ExecuteScript";
        public const string CmdRebootRequired = "RebootRequired";
        public const string CmdUpdatePackages = "UpdatePackages";
        public const string CmdRestartOpenHABService = "RestartOpenHABService";
        public const string CmdSoftReboot = "SoftReboot";
        public const string CmdForcedReboot = "ForcedReboot";
        public const string CmdSendOSCommandWithTimeout = "SendOSCommandWithTimeout";
        public const string CmdSendOSCommandWithHalfHourTimeout = "SendOSCommandWithHalfHourTimeout";
        public const string CmdSendOSCommandWithTimeoutNoShell = "SendOSCommandWithTimeoutNoShell";
        public const string CmdSendOSCommandWithHalfHourTimeoutNoShell = "SendOSCommandWithHalfHourTimeoutNoShell";
        public const string CmdListInstalledFiles = "ListInstalledFiles";
        public const string CmdSpecialMessage = "SpecialMessage";

        /// <summary>
        /// Message type codes are two-digit strings, not numbers, so 03 keeps its leading zero;
        /// they run from 00 to 04.
        /// </summary>
        public const string UnhandledMessage = "00";
        public const string HandshakeMessage = "01";
        public const string HeartbeatMessage = "02";
        public const string CommandMessage = "03";
        public const string FileMessage = "04";

        /// <summary>
        /// Counted in milliseconds, 300000 / 1000 = 300 seconds, unlike the seconds-based receive
        /// timeout above.
        /// </summary>
        public const int TimeoutExecute = 300000;       //Five minute timeout, for the system to perform maintenance

        /// <summary>
        /// These hold whole shell listing commands rather than bare paths, each listing a directory
        /// under /opt.
        /// </summary>
        public const string updaterFiles = "ls /opt/updater";             //Where the actual files are
        public const string stewardFiles = "ls /opt/steward";             //Where the actual files are
    }
}
