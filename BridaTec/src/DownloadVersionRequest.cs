namespace BridaTec
{
    /// <summary>
    /// Sent as JSON to the download server's /Download/LatestVersion: the installer asked for.
    /// </summary>
    public class DownloadVersionRequest
    {
        public string Name { get; set; }
    }
}
