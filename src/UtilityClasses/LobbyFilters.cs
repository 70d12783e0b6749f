namespace ZenraVel.UtilityClasses
{
    // The cash lobby's game-type tab: its code and the GameIDs of its games (null: every game).
    public static class LobbyFilters
    {
        public static string GameType = "AT";
        public static string[] GameIDs;

        public static void SetGameType() { GameIDs = null; }
        public static void SetTexasTab() { GameIDs = new[] { "1", "13" }; }
        public static void SetOmahaTab() { GameIDs = new[] { "2", "14" }; }
        public static void SetOmahaHILOTab() { GameIDs = new[] { "3" }; }
        public static void SetOmaha5CardTab() { GameIDs = new[] { "18", "19", "21" }; }
        public static void SetOmaha6CardTab() { GameIDs = new[] { "23", "24" }; }
        public static void SetOmaha7CardTab() { GameIDs = new[] { "25", "26" }; }
    }
}
