/*
 * Checks RegistrationAutomator.ToString: fields appear as "Name: value" pairs joined by <br>, an
 * unset description is empty, an unset installer shows NA, users appear by email, and the password
 * is left out.
 */
using BridaTec;
using Xunit;

namespace Libraries.Tests
{
    public class RegistrationAutomatorTests
    {
        [Fact]
        public void ToStringSummarisesTheControllerAndItsUsers()
        {
            var registration = new RegistrationAutomator
            {
                AutomatorId = "42",
                Name = "Plant room",
                Password = "hidden",
                Purchaser = new RegistrationUser { Email = "buyer@example.com" },
                Owner = new RegistrationUser { Email = "owner@example.com" },
            };

            var text = registration.ToString();

            Assert.StartsWith("AutomatorId: 42<br>Name: Plant room<br>Description: <br>", text);
            Assert.Contains("NewId: True<br>", text);
            Assert.EndsWith("Purchaser: buyer@example.com<br>Installer: NA<br>Owner: owner@example.com<br><br>", text);
            Assert.DoesNotContain("hidden", text);
        }
    }
}
