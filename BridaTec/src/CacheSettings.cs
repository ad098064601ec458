/*
 * Keeps an in-memory copy of the key/value settings file in a data folder and reloads it whenever
 * that file changes on disk. Start loads the file once and then starts a FileSystemWatcher on the
 * folder. The watcher's events go through ProcessFile, which reloads only when the event's path is
 * the settings file. Every reader and the reload take the lock on the shared dictionary, so a
 * reader sees the contents from before or after a reload, never one half done. Each method is
 * timed through StatServer.Start and Finish.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace BridaTec
{
    public class CacheSettings
    {

        /// <summary>
        /// Set by SetupFolderWatcher; its events are raised on a separate thread, which is why
        /// every access to listSettings takes a lock.
        /// </summary>
        private FileSystemWatcher fileSystemWatcher;
        private string monitoredFolder;
        private string strSettingsFilename;
        /// <summary>
        /// Serves as both the data and the lock object for all readers and for SetupSettings; being
        /// readonly, the lock object never changes, and a reload clears and refills it in place.
        /// </summary>
        private readonly Dictionary<string, string> listSettings = new Dictionary<string, string>();

        /// <summary>
        /// With a null or empty folder nothing is loaded and no watcher starts, so every getter
        /// falls back to its default or null. The file is read before the watcher is set up.
        /// </summary>
        public void Start(string parApp_DataFolder)
        {

            PerfHolder oPerfHolder = StatServer.Start(EnumStat.CacheSettings_Start);
            
            if (!String.IsNullOrEmpty(parApp_DataFolder))
            {
                monitoredFolder = parApp_DataFolder;
                strSettingsFilename = Path.Combine(monitoredFolder, Constants.SettingFileName);
                SetupSettings();
                SetupFolderWatcher();
            }
             
            StatServer.Finish(oPerfHolder);

        }

        /// <summary>
        /// Returns the shared dictionary itself, not a copy; the lock is released on return, so a
        /// caller that enumerates it later does so outside the lock.
        /// </summary>
        public Dictionary<string, string> GetListSettings()
        {
            PerfHolder oPerfHolder = StatServer.Start(EnumStat.CacheSettings_GetListSettings);
            lock (listSettings)
            {
                StatServer.Finish(oPerfHolder);
                return listSettings;
            }
        }

        /// <summary>
        /// Returns null when the name is absent. GetListSettings takes the same lock again on the
        /// same thread, which C# locks allow, so this call also records a GetListSettings timing.
        /// </summary>
        public string GetSetting(string parSettingName)
        {
            PerfHolder oPerfHolder = StatServer.Start(EnumStat.CacheSettings_GetSetting);
            string strSettingValue;
            lock (listSettings)
                GetListSettings().TryGetValue(parSettingName, out strSettingValue);
            StatServer.Finish(oPerfHolder);
            return strSettingValue;
        }

        public bool SettingEnabled(string parSetting, bool parDefaultValue = false)
        {
            PerfHolder oPerfHolder = StatServer.Start(EnumStat.CacheSettings_SettingEnabled);
            bool bValue = parDefaultValue;
            string strValue = null;
            lock (listSettings)
            {
                listSettings.TryGetValue(parSetting, out strValue);
                // Only "true", in any case, turns the setting on; any other text turns it off, and
                // a missing or empty value keeps the default value.
                if (!string.IsNullOrEmpty(strValue))
                    bValue = strValue.Equals(Constants.SettingTrue, StringComparison.CurrentCultureIgnoreCase);
            }
            StatServer.Finish(oPerfHolder);
            return bValue;
        }

        /// <summary>
        /// Convert.ToInt64 throws on text that is not a whole number or does not fit in 64 bits,
        /// and the catch keeps the default. For example "42" gives 42, while "4.5" or "abc" give
        /// parDefaultValue.
        /// </summary>
        public Int64 GetSettingInt64(string parSetting, Int64 parDefaultValue = 0)
        {
            PerfHolder oPerfHolder = StatServer.Start(EnumStat.CacheSettings_GetSettingInt);
            Int64 iValue = parDefaultValue;
            string strValue = null;
            lock (listSettings)
            {
                listSettings.TryGetValue(parSetting, out strValue);
                if (!string.IsNullOrEmpty(strValue))
                {
                    try { iValue = System.Convert.ToInt64(strValue); }
                    catch { }
                }
            }
            StatServer.Finish(oPerfHolder);
            return iValue;
        }

        /// <summary>
        /// Returns the non-empty lines of the file that do not start with '#' and, when a separator
        /// is given, contain it; a missing file gives an empty list. For example "#a:b" and "note"
        /// are dropped and "Port:80" is kept.
        /// </summary>
        private List<string> GetListValidEntries(string parFileName, string parSeparator)
        {
            PerfHolder oPerfHolder = StatServer.Start(EnumStat.CacheSettings_GetListValidEntries);
            List<string> list = new List<string>();
            if (File.Exists(parFileName))
            {
                StreamReader streamReader = new StreamReader(File.OpenRead(parFileName));
                string strLine;
                while ((strLine = streamReader.ReadLine()) != null)
                {
                    if (!string.IsNullOrEmpty(strLine) && strLine.Substring(0, 1) != "#")
                    {
                        if (!string.IsNullOrEmpty(parSeparator))
                        {
                            if (strLine.IndexOf(parSeparator, StringComparison.CurrentCultureIgnoreCase) > -1)
                                list.Add(strLine);
                        }
                        else
                            list.Add(strLine);
                    }
                }
                streamReader.Close();
            }
            StatServer.Finish(oPerfHolder);
            return list;
        }

        private void SetupFolderWatcher()
        {
            PerfHolder oPerfHolder = StatServer.Start(EnumStat.CacheSettings_SetupFolderWatcher);
            // The filter and notify flags cover every file in the folder, not only the settings
            // file, so ProcessFile has to check the path itself.
            fileSystemWatcher = new FileSystemWatcher();
            fileSystemWatcher.Filter = "*.*";
            fileSystemWatcher.Path = monitoredFolder;
            fileSystemWatcher.NotifyFilter = (NotifyFilters.DirectoryName | NotifyFilters.FileName | NotifyFilters.LastAccess | NotifyFilters.LastWrite);
            fileSystemWatcher.Changed += new FileSystemEventHandler(OnChanged);
            fileSystemWatcher.Created += new FileSystemEventHandler(OnChanged);
            fileSystemWatcher.Deleted += new FileSystemEventHandler(OnChanged);
            fileSystemWatcher.Renamed += new RenamedEventHandler(OnRenamed);
            fileSystemWatcher.EnableRaisingEvents = true;
            StatServer.Finish(oPerfHolder);
        }

        private void OnChanged(object sender, FileSystemEventArgs e)
        {
            PerfHolder oPerfHolder = StatServer.Start(EnumStat.CacheSettings_OnChanged);
            ProcessFile(e.FullPath);
            StatServer.Finish(oPerfHolder);
        }

        /// <summary>
        /// Both paths are passed on. Renaming the settings file away reloads from a missing file
        /// and leaves the dictionary empty, and renaming another file onto its name loads the new
        /// contents.
        /// </summary>
        private void OnRenamed(object sender, RenamedEventArgs e)
        {
            PerfHolder oPerfHolder = StatServer.Start(EnumStat.CacheSettings_OnRenamed);
            ProcessFile(e.OldFullPath);
            ProcessFile(e.FullPath);
            StatServer.Finish(oPerfHolder);
        }

        private void ProcessFile(string parFileName)
        {
            PerfHolder oPerfHolder = StatServer.Start(EnumStat.CacheSettings_ProcessFile);
            // Utils.Sleep is called with a setting name and a default before the path check, so
            // every watched event goes through it, not only events for the settings file.
            Utils.Sleep("WaitInMsAfterSettingFileSaved", Constants.DefaultWaitInMsAfterSettingFileSaved);

            // The match ignores letter case, so an event path that differs from
            // strSettingsFilename only in case still triggers a reload.
            if (parFileName.Equals(strSettingsFilename, StringComparison.CurrentCultureIgnoreCase))
                SetupSettings();
            StatServer.Finish(oPerfHolder);
        }

        private void SetupSettings()
        {
            PerfHolder oPerfHolder = StatServer.Start(EnumStat.CacheSettings_SetupSettings);
            try
            {
                lock (listSettings)
                {
                    // Clearing first means a key removed from the file disappears from the cache;
                    // if reading fails partway, the entries added before the exception remain.
                    listSettings.Clear();
                    foreach (string strLine in GetListValidEntries(strSettingsFilename, ":"))
                    {
                        string[] splitted = strLine.Split(new char[] { ':' }, 2);
                        // Same format as Settings: the value is everything after the first ':',
                        // and a duplicate key throws and ends the reload.
                        listSettings.Add(splitted[0], splitted[1]);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures such as a duplicate key or a file that cannot be opened are logged and
                // not rethrown, so a bad file does not raise an exception to the caller.
                GeneralService.LogWriter.LogException(this, oPerfHolder, ex, "");
            }
            StatServer.Finish(oPerfHolder);
        }

    }
}
