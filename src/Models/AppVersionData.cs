namespace ZenraVel.Models
{
    // The server's answer at sign-in: is this app version still served, or is the server under maintenance.
    public class AppVersionData
    {
        public bool IsUpdate { get; set; }
        public bool IsMaintenance { get; set; }
        public string UpdateURL { get; set; }
        public string IOSDownloadLink { get; set; }
        public bool IsIOSApproved { get; set; }
    }
}
