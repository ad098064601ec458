/*
 * Tests the per-application Settings class through RecordingFormEvents, which supplies a folder, a
 * name and a list of reported messages and is disposed after each test. SetSetting writes
 * Settings.txt as key:value lines in first-insertion order, and only when a value changes. A new
 * Settings on the same folder reads the values back. Bad lines and save failures are reported as
 * messages rather than thrown.
 */
using System.IO;
using BridaTec;
using Xunit;

namespace Libraries.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void SettingsAreKeptInTheApplicationsSettingsFile()
        {
            using (var formEvents = new RecordingFormEvents())
            {
                formEvents.Settings.SetSetting("Colour", "red");
                formEvents.Settings.SetSetting("Size", "10");
                // Setting Colour again replaces its value in place, so the file still lists Colour
                // before Size.
                formEvents.Settings.SetSetting("Colour", "blue");

                var file = Path.Combine(formEvents.Folder, "Settings.txt");
                Assert.Equal("Colour:blue\nSize:10\n", File.ReadAllText(file).Replace("\r", ""));
                var reread = new Settings(formEvents, formEvents.Name);
                Assert.Equal("blue", reread.GetSetting("Colour"));
                Assert.Equal("none", reread.GetSetting("Missing", "none"));
                Assert.Empty(formEvents.Messages);
            }
        }

        [Fact]
        public void FileIsWrittenOnlyWhenAValueChanges()
        {
            using (var formEvents = new RecordingFormEvents())
            {
                var file = Path.Combine(formEvents.Folder, "Settings.txt");
                formEvents.Settings.SetSetting("Colour", "red");
                // With the file deleted, an unchanged value must not recreate it, while a changed
                // value does.
                File.Delete(file);

                formEvents.Settings.SetSetting("Colour", "red");
                Assert.False(File.Exists(file));
                formEvents.Settings.SetSetting("Colour", "green");
                Assert.True(File.Exists(file));
            }
        }

        [Fact]
        public void BadLinesAreReportedAndSkipped()
        {
            using (var formEvents = new RecordingFormEvents())
            {
                Directory.CreateDirectory(formEvents.Folder);
                // The line without a separator and the repeated Colour line are each reported,
                // giving two messages. The first Colour wins, an empty value reads as missing, and
                // the URL stays whole after the first colon.
                File.WriteAllText(Path.Combine(formEvents.Folder, "Settings.txt"),
                    "Colour:red\nno separator\nColour:blue\nEmpty:\nUrl:http://host\n");

                var settings = new Settings(formEvents, formEvents.Name);

                Assert.Equal("red", settings.GetSetting("Colour"));
                Assert.Equal("default", settings.GetSetting("Empty", "default"));
                Assert.Equal("http://host", settings.GetSetting("Url"));
                Assert.Equal(2, formEvents.Messages.Count);
                Assert.All(formEvents.Messages, m => Assert.StartsWith("Error in Setting.AddSetting(), error: ", m));
            }
        }

        [Fact]
        public void SaveErrorIsReported()
        {
            using (var formEvents = new RecordingFormEvents())
            {
                // A directory standing in place of Settings.txt makes the save fail, which must
                // produce exactly one message.
                Directory.CreateDirectory(Path.Combine(formEvents.Folder, "Settings.txt"));

                formEvents.Settings.SetSetting("Colour", "red");

                Assert.StartsWith("Error in Setting.SaveSettings(), error: ", Assert.Single(formEvents.Messages));
            }
        }
    }
}
