/*
 * Holds shared constant values: sizes and intervals used for sockets and statistics, .NET date and
 * time format strings, status words, file and folder names, line breaks for SMS and HTML, and the
 * placeholder tokens that notification text can contain. NotificationVariables gathers the
 * placeholders into one array.
 */
namespace BridaTec
{
    public static class Const
    {
             
        public const int PacketSize = 4096;
        public const int SocketTimeout = 300000;
        public const int ReadTimeout = 300000;
        public const int SocketPingInterval = 30000;
        public const int IntervalSaveListMessageStats = 270000;
        public const string StatisticMessage = "77";

        public const string DateTimeFormatInDays = "yyyyMMdd";
        public const string DateTimeFormatIn_dd_MM_yyyy = "dd/MM/yyyy";

        public const string DateTimeFormatInMinutes = "yyyyMMddHHmm";

        public const string DateTimeFormatInSeconds = "yyyyMMddHHmmss";
        public const string DateTimeFormatInSecondsDisplay = "yyyy/MM/dd HH:mm:ss";
        /// <summary>
        /// HH is the 24-hour hour, while hh together with tt gives a 12-hour hour followed by the
        /// AM or PM designator.
        /// </summary>
        public const string DateTimeFormatInDefaultDisplay = "dd/MM/yyyy hh:mm:ss tt";
        public const string DateTimeFormatInMinutesDisplay = "MM/dd HH:mm";

        /// <summary>
        /// Fields run from year down to milliseconds and are zero-padded, so strings in this format
        /// sort alphabetically in time order. FileLogger writes this format at the top of each
        /// buffer.
        /// </summary>
        public const string DateTimeFormatInTimeSortable = "yyyyMMdd_HHmmss_fff";
        public const string DateTimeFormatForLogging = "dd/MM/yyyy HH:mm:ss";
        public const string DateTimeFormatForReports = "dd/MM/yyyy HH:mm";
        public const string UninitializedValue = "Uninitialized";
        public const string UndefinedValue = "Undefined";
        public const string NotAvailableType = "na";
        public const string Offline = "offline";
        public const string Online = "online";

        public const string BridaTecCertificate = "BridaTec2020-2021.pfx";
        public const string InstallerOutputFolder = "C:\\Install";

        public const string SMSNewLine = "\n";
        public const string HtmlNewLine = "<br>";

        // Placeholders for notifications
        public const string AlarmDetailDisplayValue = "{DisplayValue}";
        /// <summary>
        /// Each token ends with a closing brace, so replacing {Value} leaves {Value0} and {Value1}
        /// intact.
        /// </summary>
        public const string AlarmDetailValue = "{Value}";
        public const string AlarmDetailValue0 = "{Value0}";
        public const string AlarmDetailValue1 = "{Value1}";
        public const string AlarmDetailOperator = "{Operator}";
        public const string AlarmDetailThreshold = "{Threshold}";
        public const string AlarmDetailAutomatorName = "{AutomatorName}";
        public const string AlarmDetailNewLine = "{NewLine}";
        public const string AlarmDetailTime = "{Time}";

        /// <summary>
        /// Lists all nine placeholder constants above in declaration order. It is a static field,
        /// not readonly, so the array reference can be reassigned.
        /// </summary>
        public static string[] NotificationVariables = new string[] 
        {
            AlarmDetailDisplayValue,
            AlarmDetailValue,
            AlarmDetailValue0,
            AlarmDetailValue1,
            AlarmDetailOperator,
            AlarmDetailThreshold,
            AlarmDetailAutomatorName,
            AlarmDetailNewLine,
            AlarmDetailTime
        };

    }
}
