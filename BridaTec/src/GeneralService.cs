namespace BridaTec
{
    public static class GeneralService
    {

        public static LogWriter LogWriter = new LogWriter();
        public static CacheSettings Settings = new CacheSettings();

        private static ulong LoadTime;

        /// <summary>
        /// Runs only once; LoadTime ends up holding the start-up time in ms, at least 1, so a later
        /// call finds it set.
        /// </summary>
        public static void Start(string parApp_DataFolder)
        {
            if (LoadTime == 0)
            {
                LoadTime = StatServer.GetTickCount64();
                PerfHolder oPerfHolder = StatServer.Start(EnumStat.CacheServer_Start);
                Settings.Start(parApp_DataFolder);
                StatServer.Finish(oPerfHolder);
                LoadTime = System.Math.Max(1, StatServer.GetTickCount64() - LoadTime);
            }
        }

    }
}
