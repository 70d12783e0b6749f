using Newtonsoft.Json;
using ZenraVel.Models;

namespace ZenraVel.UtilityClasses
{
    // The JSON bodies of the web calls that take the app's current state.
    public static class JsonStringConverter
    {
        // The cash table the player is joining.
        public static RingGameTable ObjJoinTableData;

        public static string JoinTableObject => JsonConvert.SerializeObject(new
        {
            UserId = App.objMainUserViewModel.UserId,
            TableId = ObjJoinTableData.tableid,
            Latitude = ModCommon.MYLATITUDE,
            Longitude = ModCommon.MYLONGITUDE
        });
    }

    // The app's join options: FIDO (the location provider's sign-in) on Android, with the client id the server gives.
    public static class Configurations
    {
        public static bool IsFIDOEnableAndroid;
        public static int POTClientID;
    }
}
