using System;
using System.Diagnostics;
using System.IO;
using System.IO.Hashing;
using System.Threading;

namespace BridaTec
{
    public static class Utils
    {
        /// <summary>
        /// Sleeps for the milliseconds held in GeneralService.Settings under the setting's name, or
        /// for the default when the setting is missing or not a number.
        /// </summary>
        public static void Sleep(string parSettingName, Int64 parDefaultInMs)
        {
            Thread.Sleep(TimeSpan.FromMilliseconds(GeneralService.Settings.GetSettingInt64(parSettingName, parDefaultInMs)));
        }

        /// <summary>
        /// Used where handling an error failed in its turn: the text goes only to the trace
        /// listeners, and nothing is thrown.
        /// </summary>
        public static void HideError(string parText)
        {
            Trace.WriteLine(parText);
        }

        /// <summary>
        /// The CRC-32 of the file's bytes as 8 upper-case hex digits.
        /// </summary>
        public static string GetCRC32(string parFileName)
        {
            return Crc32.HashToUInt32(File.ReadAllBytes(parFileName)).ToString("X8");
        }
    }
}
