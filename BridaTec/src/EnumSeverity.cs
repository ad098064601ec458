/*
 * Severity and state of a site or device, from Offline at 0 to NormalConnected at 19.
 */
namespace BridaTec
{
    public enum EnumSeverity
    {
        Offline = 0,
        Online = 1,
        Disabled = 2,
        Normal = 3,
        Information = 4,
        Low = 5,
        Medium = 6,
        High = 7,
        Start = 8,
        Pause = 9,
        Stop = 10,
        Diagnostics = 11,
        DiagnosticData = 12,
        TechnicianOnSite = 13,
        /// <summary>
        /// Values 14 to 19 repeat Disabled, High, Medium, Low, Information and Normal, in that
        /// order, each with a Connected suffix.
        /// </summary>
        DisabledConnected = 14,
        HighConnected = 15,
        MediumConnected = 16,
        LowConnected = 17,
        InformationConnected = 18,
        NormalConnected = 19
    }
}
