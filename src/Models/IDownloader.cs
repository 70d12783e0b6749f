using System;

namespace ZenraVel.Models
{
    // Downloads the app's new version (the platform project implements it) and reports its progress.
    public interface IDownloader
    {
    }

    public class DownloadEventArgs : EventArgs
    {
        public bool FileSaved { get; set; }
    }

    public class ProgressEventArgs : EventArgs
    {
        public double ProgressP { get; set; }
    }
}
