/*
 * Names the kinds of automator, with implicit values from 0 for Selectronic up to 4 for DRM.
 */
namespace BridaTec
{
    public enum EnumAutomator
    {
        Selectronic,
        ComfoAir,
        Capstone,
        Envirogroup,
        DRM
    }
}
