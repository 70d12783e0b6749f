// Namespaces the profile popups' files name in using-directives; nothing of theirs is used.
namespace ZenraVel.Controls.Screens { }
namespace ZenraVel.Models.Tables { }
namespace ZenraVel.DelegatesPackage { }
