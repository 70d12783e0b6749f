// Namespaces the profile popups' first-commit files name in using-directives; nothing of theirs is used.
namespace ZenraVel.Controls.Screens { }
namespace ZenraVel.Models.Tables { }
namespace ZenraVel.DelegatesPackage { }
