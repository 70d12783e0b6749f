// Namespaces that the app's files import (using lines) although the app uses none of their classes (packages Microcharts and ModernHttpClient included).
namespace ZenraVel.Views.Cashier.SubPages { }
namespace ZenraVel.Resources.Strings { }
namespace ZenraVel.SubPages.ClubPages { }
namespace ZenraVel.Models.Lobby { }
namespace ZenraVel.Services { }
namespace ZenraVel.Views.CommonPages { }
namespace ZenraVel.Views.Login { }
namespace ZenraVel.Views.Login.NoAccount { }
namespace ZenraVel.Views.Menu.SubViews { }
namespace ZenraVel.DependancyInterfaces { }
namespace ZenraVel.Multilingual1 { }
namespace ZenraVel.MVVM.Models { }
namespace ZenraVel.ServerInteractionHelper { }
namespace ZenraVel.ServicesInterface { }
namespace ZenraVel.ViewModels.LOGIN { }
namespace Microcharts { }
namespace ModernHttpClient { }
namespace ZenraVel.Resx { }
namespace ZenraVel.Interfaces { }
namespace ZenraVel.Interface { }
namespace ZenraVel.Localization { }
namespace ZenraVel.Views.PopupLayout { }
namespace Plugin.Share { }
namespace Plugin.Share.Abstractions { }
namespace TouchTracking { }
// Classes that the app's files import with "using static" although none of their members is used.
namespace ZenraVel { static class CommonClass { } static class GlobalResource { } }
namespace TouchEffect.Forms { }
