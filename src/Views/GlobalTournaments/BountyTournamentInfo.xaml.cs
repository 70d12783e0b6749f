/*
 * Popup page with no behavior of its own; all its content and layout come from the paired XAML
 * markup.
 */
using ZenraVel.Interface;
using ZenraVel.LanguageHelpers;
using ZenraVel.UtilityClasses;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using TouchTracking;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenraVel.Views.GlobalTournaments
{
    public partial class BountyTournamentInfo : PopupPage
    {
        public BountyTournamentInfo()
        {
            // Builds the controls declared in XAML; any named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
