using System.Collections.Generic;

namespace ZenraVel.Models
{
    // The player's feedback records from the server.
    public class FeedBackData
    {
        public List<FeedBackRecord> ObjFeedBackList { get; set; }
    }

    public class FeedBackRecord
    {
        public string FeedbackTypeDetail { get; set; }
        public string Message { get; set; }
    }
}
