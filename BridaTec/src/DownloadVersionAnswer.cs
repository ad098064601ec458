using System;

namespace BridaTec
{
    /// <summary>
    /// The download server's JSON answer to a DownloadVersionRequest: the latest installer's version,
    /// file name and CRC-32. InstallFile is not sent; Upgrade sets it to the local download path.
    /// </summary>
    public class DownloadVersionAnswer
    {
        public bool Success { get; set; }
        public string Message { get; set; }
        public Version Version { get; set; }
        public string FileName { get; set; }
        public string CRC32 { get; set; }
        public string InstallFile { get; set; }
    }
}
