namespace BridaTec
{
    /// <summary>
    /// A user attached to a RegistrationAutomator as its purchaser, installer or owner.
    /// </summary>
    public class RegistrationUser
    {
        public string Email { get; set; }
    }
}
