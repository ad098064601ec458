/*
 * Checks on a background task whether either of two download servers offers a newer installer for
 * the application, fetches and verifies it, and asks the user whether to run it. The constructor
 * starts CheckVersionTask, which may skip the check; otherwise it asks server 1 and, if that
 * yields nothing, server 2. Each server query posts a JSON request and compares the returned
 * version with this assembly's. When the file is absent it downloads it into a temp folder, and it
 * keeps the file only if its CRC32 matches. A found answer is handed to the UI thread, where a
 * confirmation dialog runs msiexec on the file and ends the current process. Errors are reported
 * through IFormEvents rather than thrown to the caller.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BridaTec
{
    public class Upgrade
    {
        private readonly Assembly Assembly;
        private readonly Version CurrentVersion;
        private readonly IFormEvents FormEvents;
        private readonly string NameOfInstaller;
        private readonly string ApplicationName;
        private readonly string UpgradeApplication;

        public Upgrade(IFormEvents parFormEvents, string parNameOfInstaller, string parApplicationName, string parUpgradeApplication)
        {
            this.FormEvents = parFormEvents;
            this.NameOfInstaller = parNameOfInstaller;
            this.ApplicationName = parApplicationName;
            this.UpgradeApplication = parUpgradeApplication;

            Assembly = Assembly.GetExecutingAssembly();
            // The version compared with the server is that of the assembly holding this class,
            // which GetExecutingAssembly returns, not that of the host executable.
            CurrentVersion = Assembly.GetName().Version;
            // The task starts inside the constructor, so the check begins as soon as the object
            // exists; every field it reads is assigned above this line.
            new Task(CheckVersionTask).Start();
        }

        public Version GetVersion()
        {
            return CurrentVersion;
        }

        private void CheckVersionTask()
        {
            try
            {
                if (this.CurrentVersion == new Version("1.0.0.0"))
                {
                    FormEvents.HandleMessage(EnumLogLevel.info, "Version check skipped");
                    return;
                }
                // The marker file is looked for in the folder of the assembly's location, not in
                // the working directory.
                if (File.Exists(Path.Combine(Path.GetDirectoryName(Assembly.Location), "BypassVersionCheck.txt")))
                {
                    FormEvents.HandleMessage(EnumLogLevel.info, "Version check skipped, because BypassVersionCheck.txt exists");
                    return;
                }
                // The default is SettingFalse, and Equals compares exactly, so the check is
                // skipped only when the stored value is SettingTrue.
                if (FormEvents.Settings.GetSetting(Constants.SettingBypassVersionCheck, Constants.SettingFalse).Equals(Constants.SettingTrue))
                {
                    FormEvents.HandleMessage(EnumLogLevel.info, "Version check skipped, because setting BypassVersionCheck.txt is true");
                    return;
                }

                // This is null when neither server offers a verified newer installer; per-server
                // errors are logged inside and do not reach the catch below.
                DownloadVersionAnswer downloadVersionAnswer = NewVersionAvailable();
                if (downloadVersionAnswer != null)
                {
                    HandleNewInstallerAvailable(downloadVersionAnswer);
                }
            }
            catch (Exception e)
            {
                // Anything else thrown, for example by the settings lookup, is reported as an
                // error and the task ends without rethrowing.
                FormEvents.HandleMessage(EnumLogLevel.error, "Error checking " + ApplicationName + " version, error: " + e.Message);
            }
        }

        public void HandleNewInstallerAvailable(DownloadVersionAnswer parDownloadVersionAnswer)
        {
            // The dialog must be shown on the form's UI thread, so a call from any other thread
            // queues itself there and returns.
            if (FormEvents.Form.InvokeRequired)
            {
                FormEvents.Form.BeginInvoke(new Action(() => HandleNewInstallerAvailable(parDownloadVersionAnswer)));
                return;
            }
            ConfirmUpgrade(parDownloadVersionAnswer);
        }

        private void ConfirmUpgrade(DownloadVersionAnswer parDownloadVersionAnswer)
        {
            try
            {
                // UpgradeApplication is a format text whose {0} receives the offered version. Only
                // OK goes on; Cancel leaves the application running and the downloaded installer
                // in the temp folder.
                if (MessageBox.Show(null, String.Format(UpgradeApplication, parDownloadVersionAnswer.Version), "Upgrade " + ApplicationName + "?", MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.OK)
                {
                    // The name is checked again here because HandleNewInstallerAvailable is public
                    // and can pass in an answer that never went through
                    // NewVersionAvailableForServer.
                    if (!IsPlainFileName(parDownloadVersionAnswer.FileName))
                    {
                        throw new InvalidDataException("Invalid installer file name: " + parDownloadVersionAnswer.FileName);
                    }
                    using (Process process = new Process())
                    {
                        process.StartInfo.FileName = "msiexec";
                        // msiexec gets only the bare file name, so it is the working directory set
                        // to the installer's folder that lets it find the file.
                        process.StartInfo.WorkingDirectory = Path.GetDirectoryName(parDownloadVersionAnswer.InstallFile);
                        process.StartInfo.Arguments = "/i \"" + parDownloadVersionAnswer.FileName + "\"";
                        process.StartInfo.UseShellExecute = true;
                        process.Start();
                        System.Threading.Thread.Sleep(100);
                        // After a pause of 100 ms the current process is killed outright, so
                        // nothing after this line runs, including the Dispose of the using block.
                        Process.GetCurrentProcess().Kill();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(null, "An error has occured during the installation of the new " + ApplicationName + " program, error: " + ex.Message, "Error upgrading " + ApplicationName + " program", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
        }

        private DownloadVersionAnswer NewVersionAvailable()
        {
            // Server 2 is asked only when server 1 yields nothing: after an error, a failed
            // answer, a version that is not newer, or a CRC32 mismatch.
            DownloadVersionAnswer result = NewVersionAvailableForServer(FormEvents.GetBridaTecServer1());
            if (result == null)
            {
                result = NewVersionAvailableForServer(FormEvents.GetBridaTecServer2());
            }
            return result;
        }

        private DownloadVersionAnswer NewVersionAvailableForServer(string parServerHostName)
        {
            DownloadVersionAnswer found = null;

            try
            {
                // Both the version query and the download use the port from the WebservicePort
                // setting, 443 by default. A value that is not a number throws here and is logged
                // as an error for this server.
                int port = Convert.ToInt32(FormEvents.Settings.GetSetting("WebservicePort", "443"));
                DownloadVersionRequest downloadVersionRequest = new DownloadVersionRequest();
                downloadVersionRequest.Name = NameOfInstaller;

                var httpWebRequest = (HttpWebRequest)WebRequest.Create(string.Format("https://{0}:{1}/Download/LatestVersion", parServerHostName, port));
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Method = "POST";
                using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                {
                    string json = new BridaTecJsonSerializer().Serialize(downloadVersionRequest);
                    streamWriter.Write(json);
                    streamWriter.Flush();
                    streamWriter.Close();
                    // The writer is closed before GetResponse, so the whole JSON body has been
                    // sent when the response is requested.
                    var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                    using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                    {
                        var result = streamReader.ReadToEnd();
                        DownloadVersionAnswer downloadVersionAnswer = new BridaTecJsonSerializer().Deserialize<DownloadVersionAnswer>(result);

                        // A failed answer has its Message logged as an error and leaves the result
                        // null.
                        if (downloadVersionAnswer.Success)
                        {
                            if (new Version(downloadVersionAnswer.Version.Major, downloadVersionAnswer.Version.Minor, downloadVersionAnswer.Version.Build, downloadVersionAnswer.Version.Revision) > this.CurrentVersion)
                            {
                                // The installer was greater then the current version
                                string InstallerFolder = Path.Combine(Path.GetTempPath(), "Welrivik", NameOfInstaller);
                                // The server's file name is refused unless it is a bare name, so
                                // the install path always lies directly inside the temp installer
                                // folder named after NameOfInstaller.
                                if (!IsPlainFileName(downloadVersionAnswer.FileName))
                                {
                                    throw new InvalidDataException("Invalid installer file name: " + downloadVersionAnswer.FileName);
                                }
                                Directory.CreateDirectory(InstallerFolder);
                                downloadVersionAnswer.InstallFile = Path.Combine(InstallerFolder, downloadVersionAnswer.FileName);
                                // An installer already in the folder from an earlier check is
                                // reused without downloading, but it still goes through the CRC32
                                // check below.
                                if (!File.Exists(downloadVersionAnswer.InstallFile))
                                {
                                    using (var webClient = new System.Net.WebClient())
                                    {
                                        string address = string.Format("https://{0}:{1}/Content/DownloadFiles/{2}", parServerHostName, port, downloadVersionAnswer.FileName);
                                        FormEvents.HandleMessage(EnumLogLevel.debug, "Start downloading: " + address);
                                        webClient.DownloadFile(address, downloadVersionAnswer.InstallFile);
                                        FormEvents.HandleMessage(EnumLogLevel.debug, "Finish downloading: " + address);
                                    }
                                }
                                // string Equals is ordinal, so the text from Utils.GetCRC32 must
                                // match the server's CRC32 text exactly, letter case included.
                                string CalculatedCRC32 = Utils.GetCRC32(downloadVersionAnswer.InstallFile);
                                if (downloadVersionAnswer.CRC32.Equals(CalculatedCRC32))
                                {
                                    found = downloadVersionAnswer;
                                }
                                else
                                {
                                    FormEvents.HandleMessage(EnumLogLevel.debug, "CRC32 not the same, delete file: " + downloadVersionAnswer.FileName);
                                    // On a mismatch the file is deleted, so the next check
                                    // downloads it again, and this server gives null so the other
                                    // one can be tried.
                                    File.Delete(downloadVersionAnswer.InstallFile);
                                }
                            }
                            else
                            {
                                // The installed version IS the latest
                                FormEvents.HandleMessage(EnumLogLevel.debug, string.Format("Installed version: {0}, Latest available version: {1}", this.CurrentVersion, downloadVersionAnswer.Version));
                            }
                        }
                        else
                        {
                            FormEvents.HandleMessage(EnumLogLevel.error, downloadVersionAnswer.Message);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any network, parse or file error is logged and turns this server's result into
                // null, which lets NewVersionAvailable fall back to server 2.
                FormEvents.HandleMessage(EnumLogLevel.error, "Error during upgrade process of " + this.ApplicationName + ", error: " + ex.Message);
            }

            return found;
        }

        /// <summary>
        /// A name passes only if it is non-empty, has no directory part, is not made of dots alone
        /// and contains no invalid file name character. For example, "a.msi" passes, while "", ".."
        /// and "x\a.msi" fail.
        /// </summary>
        private static bool IsPlainFileName(string parFileName)
        {
            return !string.IsNullOrEmpty(parFileName)
                && parFileName == Path.GetFileName(parFileName)
                && parFileName.Trim('.').Length > 0
                && parFileName.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
        }
    }
}
