/*
 * Runs the Upgrade class against a local Python download server that serves .msi files from a
 * temporary folder, and reads each outcome from the messages recorded by RecordingFormEvents. The
 * constructor gives every test a fresh server folder and a unique installer name, and points both
 * server settings at 127.0.0.1. Tests then add files named installerName_version and start an
 * Upgrade. Results arrive after the Upgrade constructor returns, so tests wait for an expected
 * message or event before asserting. Dispose stops the server and removes both folders.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Threading;
using System.Windows.Forms;
using BridaTec;
using Xunit;

namespace Libraries.Tests
{
    /// <summary>
    /// Upgrade against the download server's stand-in (stubs/download_server.py) on 127.0.0.1.
    /// No test lets the upgrade question reach a dialog.
    /// </summary>
    public sealed class UpgradeTests : IDisposable
    {
        /// <summary>
        /// Unique per test instance, so repeated or parallel runs never see each other's files.
        /// </summary>
        private readonly string serverFolder = Path.Combine(Path.GetTempPath(), "BridaTecTests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// A unique name also makes InstallerFolder unique, so no download from an earlier run is
        /// found there.
        /// </summary>
        private readonly string installerName = "Installer" + Guid.NewGuid().ToString("N");
        private readonly RecordingFormEvents formEvents = new RecordingFormEvents();
        private readonly Process server;
        private readonly Form form = new Form();

        public UpgradeTests()
        {
            Directory.CreateDirectory(serverFolder);
            server = Process.Start(new ProcessStartInfo("python3")
            {
                Arguments = $"download_server.py 0 \"{serverFolder}\"",
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
                UseShellExecute = false,
                RedirectStandardOutput = true,
            });
            // Port 0 lets the server choose a free port, which it prints on its first line.
            // ReadLine blocks until that line arrives. The port is the third colon-separated field
            // up to a space, e.g. "a:b:54321 rest" gives "54321".
            var port = server.StandardOutput.ReadLine().Split(':')[2].Split(' ')[0];
            formEvents.Settings.SetSetting("WebservicePort", port);
            formEvents.Settings.SetSetting(Constants.SettingBridaTecServer1, "127.0.0.1");
            formEvents.Settings.SetSetting(Constants.SettingBridaTecServer2, "127.0.0.1");
            // Set for the whole process: a certificate passes when it has no policy errors or when
            // its subject is "CN=" plus the expected certificate name.
            ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, errors) =>
                errors == SslPolicyErrors.None || certificate.Subject == "CN=" + Constants.BridaTecServerCertificateName;
        }

        /// <summary>
        /// The folder where Upgrade is expected to put a downloaded installer, under the temp path.
        /// </summary>
        private string InstallerFolder => Path.Combine(Path.GetTempPath(), "Welrivik", installerName);

        private byte[] AddInstaller(string parVersion)
        {
            // Each version gets distinct bytes, so comparing bytes shows which version was
            // downloaded. The file name carries the version the server reports.
            var content = System.Text.Encoding.UTF8.GetBytes("installer " + parVersion);
            File.WriteAllBytes(Path.Combine(serverFolder, $"{installerName}_{parVersion}.msi"), content);
            return content;
        }

        private void CheckVersion(Func<string, bool> parLastMessage)
        {
            new Upgrade(formEvents, installerName, "Configurator", "Upgrade to version {0}?");
            // On timeout, the failure text lists every message recorded so far.
            Assert.True(TestEnvironment.WaitFor(() => formEvents.Messages.Any(parLastMessage)), string.Join("\n", formEvents.Messages));
        }

        [Fact]
        public void NewerInstallerIsDownloadedCheckedAndOffered()
        {
            AddInstaller("2.0.0.0");
            var newest = AddInstaller("2.2.0.0");
            var asked = new ManualResetEventSlim();
            // A form whose thread pumps no messages: the question is handed to it and waits there.
            var handle = form.Handle;
            // Setting asked proves that Upgrade reached the point of asking for a form to show the
            // question, so the test can stop there.
            formEvents.FormRequested = () => { asked.Set(); return form; };

            new Upgrade(formEvents, installerName, "Configurator", "Upgrade to version {0}?");

            // If the question never comes within 30 seconds, the recorded messages explain why.
            Assert.True(asked.Wait(30000), string.Join("\n", formEvents.Messages));
            Assert.Equal(newest, File.ReadAllBytes(Path.Combine(InstallerFolder, $"{installerName}_2.2.0.0.msi")));
            // Exactly the start and finish debug messages may appear, each with the https URL
            // built from the port and the file name.
            Assert.Equal(new[] { "Start downloading: ", "Finish downloading: " }.Select(m =>
                    $"debug: {m}https://127.0.0.1:{formEvents.Settings.GetSetting("WebservicePort")}/Content/DownloadFiles/{installerName}_2.2.0.0.msi"),
                formEvents.Messages);
        }

        [Fact]
        public void InstallerThatIsNotNewerIsLeftAlone()
        {
            AddInstaller("2.1.0.0");

            // Neither server offers a newer one, so both are asked.
            CheckVersion(m => m.StartsWith("debug: Installed version") && formEvents.Messages.Count == 2);

            Assert.All(formEvents.Messages, m => Assert.Equal("debug: Installed version: 2.1.0.0, Latest available version: 2.1.0.0", m));
            // Nothing was downloaded, so the install folder was never created.
            Assert.False(Directory.Exists(InstallerFolder));
        }

        [Fact]
        public void InstallerWithAnotherCrc32IsDeleted()
        {
            // The copy placed in InstallerFolder has the same name but other bytes, so its CRC32
            // differs from the server's.
            AddInstaller("3.0.0.0");
            Directory.CreateDirectory(InstallerFolder);
            var installFile = Path.Combine(InstallerFolder, $"{installerName}_3.0.0.0.msi");
            File.WriteAllText(installFile, "a damaged download");
            // The second server does not answer, so it downloads no fresh copy.
            formEvents.Settings.SetSetting(Constants.SettingBridaTecServer2, "127.0.0.2");

            // The upgrade then ends with an error, which is the signal to stop waiting.
            CheckVersion(m => m.StartsWith("error: Error during upgrade process"));

            Assert.StartsWith("debug: CRC32 not the same", formEvents.Messages[0]);
            // The mismatching file was deleted rather than kept or offered.
            Assert.False(File.Exists(installFile));
        }

        [Fact]
        public void UnknownInstallerIsReportedByBothServers()
        {
            // No installer was added, so each server reports none. Waiting for two messages makes
            // sure both servers were asked.
            CheckVersion(m => m.StartsWith("error: No installer") && formEvents.Messages.Count == 2);

            Assert.All(formEvents.Messages, m => Assert.Equal("error: No installer available for " + installerName, m));
        }

        [Fact]
        public void SecondServerIsAskedWhenTheFirstDoesNotAnswer()
        {
            AddInstaller("1.9.0.0");
            formEvents.Settings.SetSetting(Constants.SettingBridaTecServer1, "127.0.0.2");

            CheckVersion(m => m.StartsWith("debug: Installed version"));

            Assert.StartsWith("error: Error during upgrade process of Configurator, error: ", formEvents.Messages[0]);
            Assert.Equal("debug: Installed version: 2.1.0.0, Latest available version: 1.9.0.0", formEvents.Messages[1]);
        }

        [Fact]
        public void CheckIsSkippedWhenTheSettingSaysSo()
        {
            AddInstaller("9.0.0.0");
            formEvents.Settings.SetSetting(Constants.SettingBypassVersionCheck, "true");

            CheckVersion(m => m.StartsWith("info: Version check skipped"));

            Assert.Single(formEvents.Messages);
            Assert.False(Directory.Exists(InstallerFolder));
        }

        public void Dispose()
        {
            form.Dispose();
            server.Kill();
            server.Dispose();
            formEvents.Dispose();
            Directory.Delete(serverFolder, true);
            // InstallerFolder exists only in tests that downloaded or created it, so its deletion
            // is guarded.
            if (Directory.Exists(InstallerFolder))
                Directory.Delete(InstallerFolder, true);
        }
    }
}
