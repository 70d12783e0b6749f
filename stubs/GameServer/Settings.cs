// Stand-in for the poker company's account settings API: change password and bind an e-mail address.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public sealed partial class Server
    {
        void AddSettingsMethods()
        {
            api["ChangePassword"] = ChangePassword;
            api["BindEmail"] = BindEmail;
        }

        static JObject SettingsAnswer(bool ok, string message) => new JObject { ["ResultFlag"] = ok ? 1 : 0, ["Message"] = message };

        User SettingsUser(JObject args) => data.Users.FirstOrDefault(u => u.UserId.ToString() == Str(args, "UserId"));

        JObject ChangePassword(JObject args)
        {
            var u = SettingsUser(args);
            string newPassword = Str(args, "NewPassword") ?? "";
            if (u == null) return SettingsAnswer(false, "User not found");
            if (u.Password != Str(args, "OldPassword")) return SettingsAnswer(false, "Old password is incorrect");
            if (newPassword.Length < 6) return SettingsAnswer(false, "The new password needs at least 6 characters");
            u.Password = newPassword;
            return SettingsAnswer(true, "Password changed successfully");
        }

        JObject BindEmail(JObject args)
        {
            var u = SettingsUser(args);
            string email = (Str(args, "Email") ?? "").Trim();
            if (u == null) return SettingsAnswer(false, "User not found");
            if (!Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$")) return SettingsAnswer(false, "Please enter a valid email");
            if (data.Users.Any(o => o != u && (string.Equals(o.UserEmail, email, StringComparison.OrdinalIgnoreCase) || string.Equals(o.BindEmail, email, StringComparison.OrdinalIgnoreCase))))
                return SettingsAnswer(false, "This email is already in use");
            u.BindEmail = email;
            return SettingsAnswer(true, "Email bound successfully");
        }
    }
}
