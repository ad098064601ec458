/*
 * Screen layout choice, where Default is 0 and Landscape4K is 1.
 */
namespace BridaTec
{
    public enum EnumScreenOrientation
    {
        Default = 0,
        Landscape4K = 1
    }
}
