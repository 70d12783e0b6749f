using System.Collections.Generic;

namespace ZenraVel.Models
{
    // The server's answer: the player's sessions of one game type.
    public class CareerData
    {
        public List<CareerSessionData> SessionList { get; set; }
    }

    // One of the player's sessions in the career report (StartDate in UTC).
    public class CareerSessionData
    {
        public string StartDate { get; set; }
        public string Sessionid { get; set; }
        public int HandsCount { get; set; }
        public double Balance { get; set; }
    }
}
