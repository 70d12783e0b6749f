/*
 * Command strings that CSTImageFrame's handler matches as switch literals. The fields are
 * writable, so changing one would stop it matching its case there.
 */
namespace ZenraVel.Views.GameTables
{

    public static class GameCardValues
    {
        public static string PARTIALIMAGE = "PARTIALIMAGE";
        public static string HIGHLIGHTIMAGE = "HIGHLIGHTIMAGE";
        public static string CLEARIMAGE = "CLEARIMAGE";

        public static string SETFACECARDPOS = "SETFACECARDPOS";

        public static string SETBACKCARD = "SETBACKCARD";
        public static string SHOWBACKCARD = "SHOWBACKCARD";
        public static string HIDEBACKCARD = "HIDEBACKCARD";


    }
}
