namespace ZenraVel.Theme
{
    // The theme images' keys (the app's scanbot image masks): which deck of face cards and which back card a choice stands for.
    public class MainPage
    {
        public static MainPage scanbot = new MainPage();

        public string GetFacecardImageKey(int Index) => "cdef"[Index] + "_";

        public string GetBackcardImageKey(int Index) => "backcard" + (Index + 1);
    }
}
