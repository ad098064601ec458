/*
 * Loads key/value pairs from a per-name settings file when constructed, and writes the whole file
 * back whenever SetSetting adds or changes a value. Reading and saving lock on this object and
 * report any exception through FormEvents.HandleMessage instead of throwing it. The file's folder
 * is created if missing each time its path is built.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace BridaTec
{
    /// <summary>
    /// Key/value settings saved as "key:value" lines in Settings.txt under
    /// LocalApplicationData\Welrivik\&lt;name&gt;.
    /// </summary>
    public class Settings
    {

        private readonly Dictionary<string, string> ListSettings = new Dictionary<string, string>();
        private readonly IFormEvents FormEvents;
        private readonly string SettingsFileName;

        public Settings(IFormEvents parFormEvents, string parSettingsFileName)
        {
            FormEvents = parFormEvents;
            SettingsFileName = parSettingsFileName;
            ReadSettings();
        }

        /// <summary>
        /// A missing key and a key stored with an empty value both give parDefaultValue, so an
        /// empty setting cannot be told apart from an absent one.
        /// </summary>
        public string GetSetting(string parName, string parDefaultValue = "")
        {
            ListSettings.TryGetValue(parName, out string strValue);
            if (string.IsNullOrEmpty(strValue))
                return parDefaultValue;
            return strValue;
        }

        /// <summary>
        /// An unchanged value causes no write. For example, setting "Port" to "80" twice saves the
        /// file once.
        /// </summary>
        public void SetSetting(string parName, string parValue)
        {
            if (AddOrUpdate(parName, parValue))
                SaveSettings();
        }

        /// <summary>
        /// Returns true only when the key is new or its value differs. The comparison is ordinal
        /// and case-sensitive, so "On" and "on" count as a change.
        /// </summary>
        private bool AddOrUpdate(string parKey, string parNewValue)
        {
            bool bNewOrChanged = false;
            if (ListSettings.TryGetValue(parKey, out string strValue))
            {
                if (strValue != null)
                    if (strValue.Equals(parNewValue) == false)
                    {
                        ListSettings[parKey] = parNewValue;
                        bNewOrChanged = true;
                    }
            }
            else
            {
                ListSettings.Add(parKey, parNewValue);
                bNewOrChanged = true;
            }
            return bNewOrChanged;
        }

        private void ReadSettings()
        {
            lock (this)
            {
                try
                {
                    string strFileName = GetWelrivikSettingFileName();
                    if (File.Exists(strFileName) == true)
                    {
                        // File.ReadLines reads lazily, so the file stays open until the loop ends.
                        foreach (string aLine in File.ReadLines(strFileName))
                            AddSetting(aLine);
                    }
                }catch (Exception e) {FormEvents.HandleMessage($"Error in Setting.ReadSettings(), error: {e.Message}");}
            }
        }
        private void SaveSettings()
        {
            lock (this)
            {
                try
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (KeyValuePair<string, string> kvp in ListSettings)
                    {
                        // Every entry is written on each save, so after a successful write the
                        // file holds the whole dictionary.
                        sb.AppendLine(string.Format(Constants.SettingFormat, kvp.Key, kvp.Value));
                    }

                    // WriteAllText replaces the file's contents rather than appending to them.
                    File.WriteAllText(GetWelrivikSettingFileName(), sb.ToString());
                }catch (Exception e) {FormEvents.HandleMessage($"Error in Setting.SaveSettings(), error: {e.Message}");}
            }
        }

        /// <summary>
        /// Splits on the first ':', so a value may itself contain ':'; duplicate keys or lines with
        /// no colon are reported and skipped.
        /// </summary>
        private void AddSetting(string parLine)
        {
            string[] strKeyValue;
            try
            {
                strKeyValue = parLine.Split(new char[] { ':' }, 2);
                ListSettings.Add(strKeyValue[0], strKeyValue[1]);
            }catch (Exception e) {FormEvents.HandleMessage($"Error in Setting.AddSetting(), error: {e.Message}");}
        }

        private string GetWelrivikSettingFileName()
        {
            return Path.Combine(GetWelrivikSettingFolder(), Constants.SettingFileName);
        }

        /// <summary>
        /// SettingsFileName is used here as a subfolder name under LocalApplicationData and the
        /// Constants.SettingWelrivikFolderName folder. CreateDirectory makes any missing folders
        /// and does nothing when they already exist.
        /// </summary>
        private string GetWelrivikSettingFolder()
        {
            string appData = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
            appData = Path.Combine(appData, Constants.SettingWelrivikFolderName, SettingsFileName);
            Directory.CreateDirectory(appData);
            return appData;
        }

    }
}
