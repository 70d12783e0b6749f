// Namespaces the game table's files name in using-directives; nothing of theirs is used.
namespace ZenraVel.ExtendedControl.Class { }
namespace ZenraVel.TableAction { }
namespace ZenraVel.ViewModels.GameTable { }
namespace ZenraVel.ViewModels.GameTableAction { }
namespace ZenraVel.Effects { }
namespace ZenraVel.Helpers { }
namespace ZenraVel.Popup.GameOver { }
namespace ZenraVel.Popup.Result { }
namespace ZenraVel.PreloadingTask { }
namespace ZenraVel.ViewModels.MessageBox { }
namespace ZenraVel.Views.Store { }
namespace Android.OS { }
namespace Android.Content.Res { }
namespace ZenraVel.ClientModal { }
namespace ZenraVel.ModelClasses { }
