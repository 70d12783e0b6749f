namespace ZenraVel.UtilityClasses
{
    // The table server's game types (the lobby's GameID).
    public enum GameType
    {
        TexasHoldem = 1,
        Omaha = 2,
        OmahaHiLo = 3,
        TexasHoldemRIT = 13,
        OmahaRIT = 14,
        Omaha5 = 18,
        Omaha6 = 23,
        Omaha7 = 25
    }

    // What a seat shows: nothing, an empty seat to take, or a player.
    public enum PlayerState
    {
        HIDE,
        SEATHERE,
        PLAYER
    }

    // The action panel CSTActionControl shows.
    public enum GameActionPanel
    {
        HIDEPANEL,
        IAMBACKPANEL,
        SITBACKPANEL,
        WININGPANEL,
        SHOWMUCKPANEL,
        RITPANEL,
        POSTSBBLINDPANEL,
        POSTBBBLINDPANEL,
        POSTMISSBLINDPANEL,
        POSTMISBBLINDPANEL,
        JOINWAITLISTPANEL,
        INVITEFRIENDPANEL,
        WAITRANKPANEL,
        ADDONPANEL,
        REUBUYPANEL
    }
}
