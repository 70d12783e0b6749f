namespace ZenraVel.Models
{
    // The rewards page the home screen's gift opens.
    public class RewardDetails
    {
        public string Title { get; set; }
        public string PageLink { get; set; }
        public int Version { get; set; }
    }

    public class MTTTables
    {
    }

    // Closes the app (the platform project implements it).
    public interface ICloseApplication
    {
        void closeApplication();
    }
}
