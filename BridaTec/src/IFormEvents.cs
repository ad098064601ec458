using System.Windows.Forms;

namespace BridaTec
{
    public interface IFormEvents
    {
        // Log manager stops using Winforms and logs via events
        void HandleMessage(string parMessage);
        /// <summary>
        /// Overload that carries a severity; the single-argument form above has none, so the
        /// implementer picks the level.
        /// </summary>
        void HandleMessage(EnumLogLevel parEnumLogLevel, string parMessage);

        //Gets the current settings of the app
        Settings Settings { get; }

        //Reference to the Main Form of either Configurator or Updater
        Form Form { get; }

        //Gets the Server addresses
        string GetBridaTecServer1();
        /// <summary>
        /// Two server getters allow a fallback address: Upgrade asks server 1 first, then server 2.
        /// </summary>
        string GetBridaTecServer2();
    }
}
