/*
 * Classifies Capstone equipment by device type and by system type.
 */
namespace BridaTec
{
    public enum EnumCapstoneDeviceType
    {
        MOXA,
        HMI
    }

    public enum EnumCapstoneSystemType
    {
        /// <summary>
        /// Unknown is -1, which keeps 0 for CPS.
        /// </summary>
        Unknown = -1,
        CPS = 0,
        C330 = 1,
        C60 = 2,
        C200_OldSpec = 3,
        C200 = 4
    }
}
