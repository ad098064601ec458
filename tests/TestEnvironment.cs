using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using BridaTec;

namespace Libraries.Tests
{
    /// <summary>
    /// Starts the process-wide services once, as a calling program does: StatServer, then
    /// GeneralService on a data folder whose Settings.txt the tests share.
    /// </summary>
    public static class TestEnvironment
    {
        public static readonly string DataFolder =
            Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GeneralServiceData");

        public const string SettingsText =
            "# settings of the tests\n" +
            "IntervalInMsProcessLoggersTask:100\n" +
            "WaitInMsAfterSettingFileSaved:100\n" +
            "\n" +
            "Answer:42\n" +
            "NotANumber:forty\n" +
            "Enabled:TRUE\n" +
            "QuietLog:no\n" +
            "Url:http://host\n" +
            "a line without a separator\n";

        static TestEnvironment()
        {
            if (Directory.Exists(DataFolder))
                Directory.Delete(DataFolder, true);
            Directory.CreateDirectory(DataFolder);
            File.WriteAllText(Path.Combine(DataFolder, "Settings.txt"), SettingsText);
            // FileLogger's folder; under MONO_IOMAP=all it is C:/Temp below the working folder.
            if (Directory.Exists("C:/Temp"))
                Directory.Delete("C:/Temp", true);
            Directory.CreateDirectory("C:/Temp");
            StatServer.Setup();
            GeneralService.Start(DataFolder);
        }

        public static void Start() { }

        /// <summary>
        /// The file FileLogger writes for a name.
        /// </summary>
        public static string LogFile(string parName)
        {
            return "C:/Temp/" + Process.GetCurrentProcess().ProcessName + "_" + parName + ".txt";
        }

        /// <summary>
        /// The log file for a name, once it holds parText: a flush on another thread may have
        /// taken the text and still be writing it.
        /// </summary>
        public static string ReadLog(string parName, string parText)
        {
            var text = "";
            WaitFor(() =>
            {
                try { text = File.ReadAllText(LogFile(parName)); }
                catch (IOException) { }
                return text.Contains(parText);
            });
            return text;
        }

        public static bool WaitFor(Func<bool> parCondition, int parMilliseconds = 30000)
        {
            var stopwatch = Stopwatch.StartNew();
            while (!parCondition())
            {
                if (stopwatch.ElapsedMilliseconds > parMilliseconds)
                    return false;
                Thread.Sleep(20);
            }
            return true;
        }
    }

    /// <summary>
    /// The calling program's part: a main form that records every message it is handed.
    /// </summary>
    public sealed class RecordingFormEvents : IFormEvents, IDisposable
    {
        private readonly List<string> messages = new List<string>();
        public readonly string Name = "BridaTecTests-" + Guid.NewGuid().ToString("N");
        public Func<Form> FormRequested = () => null;

        public RecordingFormEvents()
        {
            Settings = new Settings(this, Name);
        }

        public Settings Settings { get; }
        public Form Form => FormRequested();
        public string Folder => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Welrivik", Name);

        public List<string> Messages
        {
            get { lock (messages) return messages.ToList(); }
        }

        public void HandleMessage(string parMessage)
        {
            lock (messages) messages.Add(parMessage);
        }

        public void HandleMessage(EnumLogLevel parEnumLogLevel, string parMessage)
        {
            HandleMessage(parEnumLogLevel + ": " + parMessage);
        }

        public string GetBridaTecServer1()
        {
            return Settings.GetSetting(Constants.SettingBridaTecServer1, Constants.BridaTec1FQDN);
        }

        public string GetBridaTecServer2()
        {
            return Settings.GetSetting(Constants.SettingBridaTecServer2, Constants.BridaTec2FQDN);
        }

        public void Dispose()
        {
            if (Directory.Exists(Folder))
                Directory.Delete(Folder, true);
        }
    }
}
