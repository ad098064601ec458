/*
 * User roles numbered 1 to 11, and the actions that can be taken on a user's role.
 */
namespace BridaTec
{
    /// <summary>
    /// No role has the value 0, so a default-initialised field holds no named member.
    /// </summary>
    public enum EnumRole
    {
        Root= 0x01,
        Admin=0x02,
        Support=0x03,
        Master = 0x04,
        PowerUser = 0x05,
        User = 0x06,
        Purchaser = 0x07,
        PrincipalInstaller = 0x08,
        Installer = 0x09,
        Owner =0x0A,
        Guest=0x0B
    }

    public enum EnumRoleAction
    {
        Added = 0x00,
        Reinvited = 0x01,
        Removed = 0x02,
        Changed = 0x03,
        Assigned = 0x04,
        Locked = 0x05,
        Unlocked =0x06
    }
}
