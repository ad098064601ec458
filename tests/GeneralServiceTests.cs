/*
 * Tests for GeneralService's settings cache and log writer. They run against a shared environment
 * that TestEnvironment.Start prepares, with a Settings.txt in its data folder. The settings tests
 * read values, defaults and key order, see the cache reload after the file changes, and see a load
 * stop at a duplicate key. The log tests write through LogWriter, call SetMaintenanceMode, then
 * read the files back with TestEnvironment.ReadLog to check file naming per class or name, the
 * entry format and the exception details.
 */
using System;
using System.IO;
using System.Linq;
using BridaTec;
using Xunit;

namespace Libraries.Tests
{
    public class GeneralServiceTests
    {
        public GeneralServiceTests()
        {
            // xUnit makes a new instance for every test, so this runs before each one; the shared
            // state lives in static services such as GeneralService.
            TestEnvironment.Start();
        }

        [Fact]
        public void SettingsCacheAnswersFromSettingsFile()
        {
            var settings = GeneralService.Settings;

            Assert.Equal("42", settings.GetSetting("Answer"));
            Assert.Null(settings.GetSetting("Missing"));
            Assert.True(settings.SettingEnabled("Enabled"));
            // The text "42" stored under Answer is read back here as a number.
            Assert.Equal(42, settings.GetSettingInt64("Answer"));
            Assert.Equal("http://host", settings.GetSetting("Url"));
            // The first keys come back in the order listed, starting with the two timing settings.
            // Take(7) ignores keys added afterwards, such as the one the reload test appends.
            Assert.Equal(
                new[] { "IntervalInMsProcessLoggersTask", "WaitInMsAfterSettingFileSaved", "Answer", "NotANumber", "Enabled", "QuietLog", "Url" },
                settings.GetListSettings().Keys.Take(7));
        }

        [Fact]
        public void SettingsCacheFallsBackToDefaults()
        {
            var settings = GeneralService.Settings;

            // QuietLog holds a value other than true, so the result is false despite a default of
            // true; the default only applies to a missing key.
            Assert.False(settings.SettingEnabled("QuietLog", true));
            Assert.True(settings.SettingEnabled("Missing", true));
            // A value that does not parse as a number falls back to the default, just as a missing
            // key does.
            Assert.Equal(7, settings.GetSettingInt64("NotANumber", 7));
            Assert.Equal(7, settings.GetSettingInt64("Missing", 7));

            var empty = new CacheSettings();
            // Starting with a null folder gives an empty cache rather than an exception.
            empty.Start(null);
            Assert.Empty(empty.GetListSettings());
        }

        [Fact]
        public void SettingsCacheReloadsWhenTheFileChanges()
        {
            // The line is appended to the shared file, and WaitFor polls until the cache has
            // reloaded; keys already present must still read the same afterwards.
            File.AppendAllText(Path.Combine(TestEnvironment.DataFolder, "Settings.txt"), "Reloaded:yes\n");

            Assert.True(TestEnvironment.WaitFor(() => GeneralService.Settings.GetSetting("Reloaded") == "yes"));
            Assert.Equal("42", GeneralService.Settings.GetSetting("Answer"));
        }

        [Fact]
        public void DuplicateKeyEndsTheLoadAndIsLogged()
        {
            var folder = Path.Combine(TestEnvironment.DataFolder, "duplicate");
            Directory.CreateDirectory(folder);
            // The second First line stops the load: the first value stays, Last after it is never
            // read, and a CacheSettingsException log mentioning the same key is written.
            File.WriteAllText(Path.Combine(folder, "Settings.txt"), "First:1\nFirst:2\nLast:3\n");

            var settings = new CacheSettings();
            settings.Start(folder);

            Assert.Equal("1", settings.GetSetting("First"));
            Assert.Null(settings.GetSetting("Last"));
            // The log is read only after SetMaintenanceMode, the same order every log check in
            // these tests follows.
            GeneralService.LogWriter.SetMaintenanceMode();
            Assert.Contains("same key", TestEnvironment.ReadLog("CacheSettingsException", "same key"));
        }

        [Fact]
        public void LogWriterWritesOneFilePerClassOrName()
        {
            var logWriter = GeneralService.LogWriter;
            // One perf holder is shared by the three calls that pass this test object. Their
            // entries go to files named after the class, with no suffix, with LogicError and with
            // Exception.
            var perfHolder = StatServer.Start(EnumStat.LogWriter_LogText);

            logWriter.LogText(this, perfHolder, "plain entry");
            logWriter.LogicError(this, perfHolder, "logic entry");
            var logged = logWriter.LogException(this, perfHolder,
                new InvalidOperationException("outer", new ArgumentException("inner")), "extra");
            // With a null perf holder, the logged text names LogWriter_PerfHolderNull as the
            // method.
            logWriter.LogConnectionException("ConnectionLog", null, new TimeoutException("no answer"));
            logWriter.LogText("NamedLog", EnumStat.LogWriter_LogText, "named entry");
            logWriter.SetMaintenanceMode();

            var plain = TestEnvironment.ReadLog("GeneralServiceTests", "plain entry");
            Assert.Contains("Name File: ", plain);
            // An entry line holds a date_time_milliseconds stamp, a token without spaces, the
            // assembly name and version, and then the text.
            Assert.Matches(@"\d{8}_\d{6}_\d{3} \S+ BridaTec 2\.1\.0\.0 plain entry" + Environment.NewLine, plain);
            Assert.Contains("logic entry", TestEnvironment.ReadLog("GeneralServiceTestsLogicError", "logic entry"));
            // LogException returns the text it writes: the extra text, the outer message, the
            // inner message and the exception type, in that order.
            Assert.StartsWith("Exception in LogWriter_LogText, AdditionalText: extra, Message: outer, InnerException: inner, " +
                "TypeofException: System.InvalidOperationException", logged);
            Assert.Contains(logged, TestEnvironment.ReadLog("GeneralServiceTestsException", logged));
            Assert.Contains("Exception in LogWriter_PerfHolderNull, Message: no answer",
                TestEnvironment.ReadLog("ConnectionLog", "no answer"));
            Assert.Contains("named entry", TestEnvironment.ReadLog("NamedLog", "named entry"));
        }

        [Fact]
        public void LogFileIsOffWhenItsSettingIsNotTrue()
        {
            GeneralService.LogWriter.LogText("QuietLog", EnumStat.LogWriter_LogText, "not written");
            GeneralService.LogWriter.SetMaintenanceMode();

            // Because QuietLog's setting is not true, the entry is dropped and no file is created.
            Assert.False(File.Exists(TestEnvironment.LogFile("QuietLog")));
        }

        [Fact]
        public void BackgroundTaskFlushesEveryInterval()
        {
            var logWriter = new LogWriter();
            StatServer.Setup();

            // No SetMaintenanceMode call comes before the read, so the text that reaches the file
            // shows the writer's own background flush at work.
            logWriter.LogText("BackgroundLog", EnumStat.LogWriter_LogText, "flushed by the task");

            Assert.Contains("flushed by the task", TestEnvironment.ReadLog("BackgroundLog", "flushed by the task"));
            logWriter.SetMaintenanceMode();
            var flushes = StatServer.GetStats().Single(s => s.EnumStat == EnumStat.LogWriter_FlushLoggers);
            // After SetMaintenanceMode, the flush stat's ReferenceCount must reach zero, meaning
            // no flush is still running.
            Assert.True(TestEnvironment.WaitFor(() => flushes.ReferenceCount == 0));
        }

        [Fact]
        public void ExceptionDetailsNameMethodServerClassAndInnermostMessage()
        {
            var logWriter = GeneralService.LogWriter;
            var perfHolder = StatServer.Start(EnumStat.Logging_GetDetailInfoException);
            // Three nested exceptions: the details name the outer message A and the innermost C,
            // while the type part shows the direct inner exception B.
            var exception = new Exception("A", new Exception("B", new Exception("C")));

            // The extra text " note " appears trimmed, as AdditionalText: note.
            var text = logWriter.GetDetailInfoException(perfHolder, exception, this, " note ");

            Assert.Contains("Method: Logging_GetDetailInfoException, Server: " + logWriter.GetServer(), text);
            // The server name begins with the machine name up to its first dot, compared without
            // regard to case.
            Assert.StartsWith(Environment.MachineName.Split('.')[0], logWriter.GetServer(), StringComparison.OrdinalIgnoreCase);
            Assert.Contains("ClassName: Libraries.Tests.GeneralServiceTests, AdditionalText: note, ErrorMessage: A, InnerException: C, ", text);
            Assert.Contains("TypeofException:System.Exception, innerException:System.Exception: B", text);
            Assert.Equal("null", logWriter.GetClassName(null));
            Assert.Equal("BridaTec 2.1.0.0", logWriter.GetVersionAssembly());
        }
    }
}
