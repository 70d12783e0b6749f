/*
 * Plain data class for the sign-in answer: result flag and message, the user's id, email, name,
 * skin, both balances, VIP title, image, lobby server and wallet. It has no checks or defaults:
 * numbers start at zero, flags false and strings null.
 */
namespace ZenraVel.Models
{
    // The server's answer to a sign-in.
    public class LoginData
    {
        public int ResultFlag { get; set; }
        public string Message { get; set; }
        public int UserId { get; set; }
        public string UserEmail { get; set; }
        public string UserName { get; set; }
        public int SkinID { get; set; }
        public double RealBalance { get; set; }
        public double PlayBalance { get; set; }
        public bool IsPlayMoneyUser { get; set; }
        public string VIPTitle { get; set; }
        public string ProfileImage { get; set; }
        public string LobbyServer { get; set; }
        public string UserWalletID { get; set; }
        public bool IsEmailVerified { get; set; }
    }
}
