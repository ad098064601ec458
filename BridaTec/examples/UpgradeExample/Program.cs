/*
 * Hosts a small Windows Forms window that implements IFormEvents so that Upgrade can run against
 * it: it supplies the settings, the two server names and a place for messages. On load it sets up
 * StatServer, creates an App_Data folder beside the executable, starts GeneralService there and
 * logs a start line. It then builds an Upgrade, whose constructor starts the version check on a
 * background task. Messages from that task arrive on other threads and are passed back to the UI
 * thread before they touch the list box.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Windows.Forms;
using BridaTec;

namespace UpgradeExample
{
    /// <summary>
    /// The main form that BridaTec's IFormEvents expects of a configurator or updater: it shows
    /// every message, keeps the application's settings and names the download servers.
    /// </summary>
    public class MainForm : Form, IFormEvents
    {
        private const string ApplicationName = "UpgradeExample";
        private readonly ListBox ListMessages = new ListBox { Dock = DockStyle.Fill, HorizontalScrollbar = true };

        public MainForm()
        {
            Text = "BridaTec upgrade example";
            Width = 800;
            Height = 300;
            Controls.Add(ListMessages);
            // Settings is given this form and can report messages through it while loading, so it
            // is built after the list box has been added.
            Settings = new Settings(this, ApplicationName);
        }

        public Settings Settings { get; }

        public Form Form => this;

        public void HandleMessage(string parMessage)
        {
            HandleMessage(EnumLogLevel.info, parMessage);
        }

        public void HandleMessage(EnumLogLevel parEnumLogLevel, string parMessage)
        {
            if (InvokeRequired)
            {
                // A call from a worker thread, such as the Upgrade check task, must not touch the
                // list box directly. The same call is therefore queued onto the UI thread, and
                // this one returns at once.
                BeginInvoke(new Action(() => HandleMessage(parEnumLogLevel, parMessage)));
                return;
            }
            ListMessages.Items.Add(parEnumLogLevel + ": " + parMessage);
        }

        public string GetBridaTecServer1()
        {
            // A saved setting wins over the built-in name; the constant is used only when nothing
            // is stored under the key.
            return Settings.GetSetting(Constants.SettingBridaTecServer1, Constants.BridaTec1FQDN);
        }

        public string GetBridaTecServer2()
        {
            return Settings.GetSetting(Constants.SettingBridaTecServer2, Constants.BridaTec2FQDN);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            StatServer.Setup();
            var dataFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data");
            Directory.CreateDirectory(dataFolder);
            GeneralService.Start(dataFolder);
            GeneralService.LogWriter.LogText(this, EnumStat.LogWriter_LogText, ApplicationName + " started");
            // The instance is not kept, because its constructor starts the check task itself. The
            // last argument is a format text whose {0} receives the offered version.
            new Upgrade(this, ApplicationName, "upgrade example", "Version {0} of the upgrade example is available. Upgrade now?");
        }

        [STAThread]
        public static void Main()
        {
            // The download server's certificate is made for BridaTec's certificate name.
            ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, errors) =>
                errors == SslPolicyErrors.None || certificate.Subject == "CN=" + Constants.BridaTecServerCertificateName;
            Application.Run(new MainForm());
        }
    }
}
