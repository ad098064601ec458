/*
 * Types for Ocean configuration entries: whether an entry is a meter or a relay, what it is used
 * for, and which dashboard columns show.
 */
using System;

namespace BridaTec
{
    public enum EnumOceanConfigType
    {
        Meter = 1,
        Relay = 2,
    }

    /// <summary>
    /// Each flag is a single bit, so showing both columns combines them as 0x03, and None (0) shows
    /// neither.
    /// </summary>
    [Flags]
    public enum EnumOceanDisplayFlags
    {
        None = 0x00,
        DisplayDashboardMeterColumn = 0x01,
        DisplayDashboardRelayColumn = 0x02
    }

    public enum EnumOceanMeterPurpose
    {
        Unknown = 0,
        ElectricityPowerAndEnergy = 1
    }

    public enum EnumOceanRelayPurpose
    {
        Unknown = 0,
        StartStopGenerator = 1
    }
}
