using System.Threading.Tasks;
using ZenraVel.UtilityClasses;

namespace ZenraVel.WebCall
{
    // The web API: POST {BaseURL}/api/{method} with the filter as JSON; the answer's JSON text.
    public static class WebServiceCall
    {
        public static Task<string> GetDataFromAPI(string method, object filter)
        {
            return ModCommon.PostWithJson(ModCommon.BaseURL + "/api/" + method, filter);
        }
    }
}
