/*
 * Lists power units by number, from W as 0 up to gW as 3.
 */
namespace BridaTec
{
    public enum EnumElectricPowerUnits
    {
        W=0,
        kW=1,
        mW=2,
        gW=3
    }
}
