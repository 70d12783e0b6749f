using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;
using System.Threading.Tasks;
using ZenraVel.ModelClasses;
using ZenraVel.UtilityClasses;
using ZenraVel.ViewModels.GameTables;
using Xamarin.Forms;

namespace ZenraVel.Views.GameTables.SubViews
{
    /// <summary>
    /// No panel sets Grid.Row or Grid.Column, so all of them sit in row 0, column 0 and overlap.
    /// Only their bound visibility decides which one the user sees. IDisposable is implemented to
    /// release the handle field.
    /// </summary>
    public class CSTActionControl : Grid, IDisposable
    {
        #region Lazy event declarations

        /// <summary>
        /// Raised once per click of any button in any panel, with the two values that button's
        /// OnButtonClickClicked callback supplied.
        /// </summary>
        public event ButtonClickDelegate OnButtonClickEvent;

        #endregion

        #region Event handlers

        /// <summary>
        /// Shared target of every button lambda below; it forwards both arguments unchanged.
        /// </summary>
        private void btn_OnButtonClickClicked(string ActionType, double ActionValue)
        {
            // The event is invoked without a null check. A handler must be attached before any
            // button can be clicked, or the click throws NullReferenceException.
            OnButtonClickEvent.Invoke(ActionType, ActionValue);
        }

        #endregion

        #region Instance variable declaration

        /// <summary>
        /// One converter instance serves every panel's IsVisible binding; the bindings differ only
        /// in their converterParameter string.
        /// </summary>
        private readonly StringToBooleanConverter ObjStringToBoolConverter = new StringToBooleanConverter();
        /// <summary>
        /// Wraps IntPtr.Zero with ownsHandle set to true; Dispose(bool) releases it when disposing
        /// is true.
        /// </summary>
        private readonly SafeHandle handle = new SafeFileHandle(IntPtr.Zero, true);

        #endregion ///---End of instance variable declaration.

        #region Public designer variables

        /// <summary>
        /// Registered under the name "ControlPNLType", the path every panel binding uses. The
        /// default is HIDEPANEL. Every change, whether through the CLR setter or SetValue, runs
        /// OnPropertyChanged to start or cancel the auto-hide countdown.
        /// </summary>
        public static readonly BindableProperty ActionControlPNLType = BindableProperty.Create(
            propertyName: "ControlPNLType",
            returnType: typeof(GameActionPanel),
            declaringType: typeof(CSTActionControl),
            defaultValue: GameActionPanel.HIDEPANEL,
            propertyChanged: OnPropertyChanged);

        /// <summary>
        /// Selects which panel is visible. Writing one of the eight prompt values also schedules an
        /// automatic switch back to HIDEPANEL.
        /// </summary>
        public GameActionPanel ControlPNLType
        {
            get => (GameActionPanel)GetValue(ActionControlPNLType);
            set => SetValue(ActionControlPNLType, value);
        }

        /// <summary>
        /// Has no change callback. The button-hiding logic below therefore runs only when a value
        /// goes through the CLR setter.
        /// </summary>
        public static readonly BindableProperty IsTourneyProperty = BindableProperty.Create(
            propertyName: "IsTourney",
            returnType: typeof(bool),
            declaringType: typeof(CSTActionControl),
            defaultValue: false);

        public bool IsTourney
        {
            get => (bool)GetValue(IsTourneyProperty);
            set
            {
                // Stores the value first, so the IsTourney getter in the check below reads the new
                // value.
                SetValue(IsTourneyProperty, value);
                try
                {
                    // Only true acts here; setting false later does not make btnStandUP visible
                    // again. A binding or direct SetValue on IsTourneyProperty skips this setter
                    // and does not hide the button.
                    if (IsTourney)
                    {
                        // A single animation, 1 ms long and named HIDESTANDUPBUTTON, whose
                        // callback ignores its progress value and sets IsVisible to false.
                        btnStandUP.Animate("HIDESTANDUPBUTTON",
                            new Animation(v => btnStandUP.IsVisible = false, 0, 1),
                            rate: 1, length: 1);
                    }
                }
                catch (Exception ex)
                {
                    // Logs the message and stack trace without rethrowing, so the stored value
                    // stays set even if hiding fails.
                    ModCommon.TraceLog($@"CSTActionControl - IsTourney{ex.Message}{ex.StackTrace}");
                }
            }
        }

        /// <summary>
        /// Read by lblWiningText in WinningPanel; empty by default.
        /// </summary>
        public static readonly BindableProperty WinningTextType = BindableProperty.Create(propertyName: "WinningText",
            returnType: typeof(string),
            declaringType: typeof(CSTActionControl),
            defaultValue: "");

        public string WinningText
        {
            get => (string)GetValue(WinningTextType);
            set => SetValue(WinningTextType, value);
        }

        //PostBBAmount
        public static readonly BindableProperty PostBBAmountType = BindableProperty.Create(propertyName: "PostBBAmount",
            returnType: typeof(double),
            declaringType: typeof(CSTActionControl),
            defaultValue: 00.0);

        /// <summary>
        /// Big-blind amount kept as a bindable double with a default of 0; none of the panels built
        /// here bind to it.
        /// </summary>
        public double PostBBAmount
        {
            get => (double)GetValue(PostBBAmountType);
            set => SetValue(PostBBAmountType, value);
        }

        /// <summary>
        /// Small-blind counterpart of PostBBAmount, also defaulting to 0 and not bound by any panel
        /// here.
        /// </summary>
        public static readonly BindableProperty PostSBAmountType = BindableProperty.Create(propertyName: "PostSBAmount",
            returnType: typeof(double),
            declaringType: typeof(CSTActionControl),
            defaultValue: 00.0);

        public double PostSBAmount
        {
            get => (double)GetValue(PostSBAmountType);
            set => SetValue(PostSBAmountType, value);
        }

        //JoinWaitListText
        public static readonly BindableProperty JoinWaitListTextType = BindableProperty.Create(
            propertyName: "JoinWaitListText",
            returnType: typeof(string),
            declaringType: typeof(CSTActionControl),
            defaultValue: "");

        /// <summary>
        /// Text shown by lblWaitRank next to the UnJoin button in WAITRANKPanel.
        /// </summary>
        public string JoinWaitListText
        {
            get => (string)GetValue(JoinWaitListTextType);
            set => SetValue(JoinWaitListTextType, value);
        }

        /// <summary>
        /// Plain CLR auto-property, not bindable, so setting it raises no change notification and
        /// changes no panel here.
        /// </summary>
        public bool IsPlayerSitout { get; set; }
        #endregion

        /// <summary>
        /// Static callback for ControlPNLType. It re-reads the current value from the bindable
        /// object instead of using newValue. It is async void, so the whole body sits in a
        /// catch-all, which also absorbs the TaskCanceledException thrown when a countdown is
        /// cancelled.
        /// </summary>
        private static async void OnPropertyChanged(BindableObject bindable, dynamic oldValue, dynamic newValue)
        {
            try
            {
                // These eight values start the auto-hide countdown; any other value, HIDEPANEL
                // included, only cancels. For example, POSTBBBLINDPANEL set at 0 s starts a
                // countdown. RITPANEL set at 4 s cancels it, so the first delay throws and its
                // hide is skipped, then starts a new one that hides the panel at 14 s.
                if (((CSTActionControl)bindable).ControlPNLType == GameActionPanel.ADDONPANEL ||
                ((CSTActionControl)bindable).ControlPNLType == GameActionPanel.REUBUYPANEL ||
                ((CSTActionControl)bindable).ControlPNLType == GameActionPanel.POSTBBBLINDPANEL ||
                ((CSTActionControl)bindable).ControlPNLType == GameActionPanel.POSTSBBLINDPANEL ||
                ((CSTActionControl)bindable).ControlPNLType == GameActionPanel.RITPANEL ||
                ((CSTActionControl)bindable).ControlPNLType == GameActionPanel.SHOWMUCKPANEL ||
                ((CSTActionControl)bindable).ControlPNLType == GameActionPanel.POSTMISBBLINDPANEL ||
                ((CSTActionControl)bindable).ControlPNLType == GameActionPanel.POSTMISSBLINDPANEL)
                {
                    // Cancels the previous countdown so an earlier prompt cannot hide the new one
                    // early. The source is static, so this also stops countdowns started by other
                    // instances of this control.
                    if (actionPanelCancel != null) actionPanelCancel.Cancel();
                    // A cancelled source cannot be reset, so each countdown gets a new one.
                    actionPanelCancel = new System.Threading.CancellationTokenSource();
                    // Waits 10000 ms. Setting HIDEPANEL on the next line re-enters this callback
                    // through the else branch, which cancels the already completed source with no
                    // further effect.
                    await Task.Delay(10000, actionPanelCancel.Token);
                    ((CSTActionControl)bindable).ControlPNLType = GameActionPanel.HIDEPANEL;
                }
                else
                {
                    // A non-prompt value stops any pending countdown, so a panel chosen afterwards
                    // is not replaced by HIDEPANEL a few seconds later.
                    if (actionPanelCancel != null) actionPanelCancel.Cancel();
                }
            }
            catch (Exception)
            {
                //do nothing
            }
        }

        /// <summary>
        /// Builds the panels in a fixed order, and each adds itself to Children. The order only
        /// affects which panel is drawn on top in the shared cell; visibility still comes from each
        /// panel's own converter result.
        /// </summary>
        public CSTActionControl()
        {
            // Set before any panel is added, so each child inherits this control as its binding
            // context. This lets the "ControlPNLType", "WinningText" and "JoinWaitListText" paths
            // resolve to this control's own properties.
            this.BindingContext = this;
            //IAMBACKPanel
                IAmWaitingPanel();
            //SITBACKPanel
            SITBACKPanel();
            //WinningPanel
            WinningPanel();
            //SHOWMUCKPanel
            SHOWMUCKPanel();
            //RITPanel
            RITPanel();
            //POSTSBBLINDPanel
            POSTSBBLINDPanel();
            //POSTBBBLINDPanel
            POSTBBBLINDPanel();
            ///----POSTMISSBLINDPanel
            POSTMISSBLINDPanel();
            //POSTMISBBLINDPanel
            POSTMISBBLINDPanel();
            //JOINWAITLISTPanel
            JOINWAITLISTPanel();
            //INVITEFRNDPanel
            INVITEFRNDPanel();
            //WAITRANKPanel
            WAITRANKPanel();
            
            // Centres the whole control horizontally with 10-unit margins left and right.
            this.HorizontalOptions = LayoutOptions.CenterAndExpand;
            this.Margin = new Thickness(10, 0, 10, 0);
        }

        #region UI panel
        /// <summary>
        /// btnStandUP is kept as a field because the IsTourney setter hides it after construction.
        /// </summary>
        private StackLayout IMGBACKPNL;
        private CSTCustomButton btnIamBack;
        private CSTCustomButton btnStandUP;

        /// <summary>
        /// Two 100×42 buttons side by side, typed BACK and STANDUP. The panel is visible when the
        /// converter returns true for ControlPNLType with "IAMBACKPANEL".
        /// </summary>
        public void IAmWaitingPanel()
        {
            IMGBACKPNL = new StackLayout { Spacing = 2, Orientation = global::Xamarin.Forms.StackOrientation.Horizontal };
            IMGBACKPNL.HorizontalOptions = LayoutOptions.CenterAndExpand;
            IMGBACKPNL.VerticalOptions = LayoutOptions.CenterAndExpand;
            
            btnIamBack = new CSTCustomButton() { ImageSource = "ActionBtn_Blue.png", ButtonText = "I am back", ButtonType = "BACK",  WidthRequest = 100, HeightRequest = 42, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
            // Forwards the button's two callback arguments to the shared handler; every button
            // below is wired the same way.
            btnIamBack.OnButtonClickClicked += ((obj, obj2) => btn_OnButtonClickClicked(obj, obj2));
            IMGBACKPNL.Children.Add(btnIamBack);
            btnStandUP = new CSTCustomButton { ImageSource = "ActionBtn_Blue.png", ButtonText = "Standup", ButtonType = "STANDUP", WidthRequest = 100, HeightRequest = 42, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
           
            btnStandUP.OnButtonClickClicked += ((obj, obj2) => btn_OnButtonClickClicked(obj, obj2));
            IMGBACKPNL.Children.Add(btnStandUP);
            // The Binding names no source, so it uses the inherited BindingContext, which is this
            // control.
            IMGBACKPNL.SetBinding(IsVisibleProperty, new Binding("ControlPNLType", converter: ObjStringToBoolConverter, converterParameter: "IAMBACKPANEL"));
            this.Children.Add(IMGBACKPNL);
        }

        private StackLayout SITBACK;
        private CSTCustomButton btnSitBack;

        /// <summary>
        /// A single Sit Back button typed SITBACK, shown for converter parameter "SITBACKPANEL". It
        /// is not one of the auto-hidden values.
        /// </summary>
        public void SITBACKPanel()
        {
            SITBACK = new StackLayout { Spacing = 2, Orientation = global::Xamarin.Forms.StackOrientation.Horizontal };
            SITBACK.HorizontalOptions = LayoutOptions.CenterAndExpand;
            SITBACK.VerticalOptions = LayoutOptions.CenterAndExpand;
            btnSitBack = new CSTCustomButton() { ImageSource = "ActionBtn_Blue.png", ButtonText = "Sit Back", ButtonType = "SITBACK", WidthRequest = 100, HeightRequest = 42, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
            btnSitBack.OnButtonClickClicked += ((obj, obj2) => btn_OnButtonClickClicked(obj, obj2));
            SITBACK.Children.Add(btnSitBack);
            SITBACK.SetBinding(IsVisibleProperty, new Binding("ControlPNLType", converter: ObjStringToBoolConverter, converterParameter: "SITBACKPANEL"));
            this.Children.Add(SITBACK);
        }

        private StackLayout WINNINGPNL;
        private Label lblWiningText;

        /// <summary>
        /// A centred label with no buttons, showing WinningText, visible for converter parameter
        /// "WININGPANEL".
        /// </summary>
        public void WinningPanel()
        {
            WINNINGPNL = new StackLayout { Spacing = 2, Orientation = global::Xamarin.Forms.StackOrientation.Horizontal };

            WINNINGPNL.HorizontalOptions = LayoutOptions.CenterAndExpand;
            WINNINGPNL.VerticalOptions = LayoutOptions.CenterAndExpand;            
            lblWiningText = new Label { TextColor = Color.WhiteSmoke, HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalTextAlignment = TextAlignment.Center };
            // A path-only binding, so the label text follows every change of WinningText.
            lblWiningText.SetBinding(Label.TextProperty, "WinningText");
            WINNINGPNL.Children.Add(lblWiningText);
            WINNINGPNL.SetBinding(IsVisibleProperty, new Binding("ControlPNLType", converter: ObjStringToBoolConverter, converterParameter: "WININGPANEL"));
            this.Children.Add(WINNINGPNL);
        }

        private StackLayout SHOWMUCKPNL;
        private CSTCustomButton btnShow, btnMuck;

        /// <summary>
        /// Show and Muck buttons typed SHOW and MUCK. SHOWMUCKPANEL is one of the eight values that
        /// return to HIDEPANEL after 10 s.
        /// </summary>
        public void SHOWMUCKPanel()
        {
            SHOWMUCKPNL = new StackLayout { Spacing = 2, Orientation = global::Xamarin.Forms.StackOrientation.Horizontal };

            SHOWMUCKPNL.HorizontalOptions = LayoutOptions.CenterAndExpand;
            SHOWMUCKPNL.VerticalOptions = LayoutOptions.CenterAndExpand;
            btnShow = new CSTCustomButton() { ImageSource = "ActionBtn_Blue.png", ButtonText = "Show", ButtonType = "SHOW", WidthRequest = 100, HeightRequest = 42, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
            btnShow.OnButtonClickClicked += ((obj, obj2) => btn_OnButtonClickClicked(obj, obj2));
            SHOWMUCKPNL.Children.Add(btnShow);
            btnMuck = new CSTCustomButton() { ImageSource = "ActionBtn_Blue.png", ButtonText = "Muck", ButtonType = "MUCK", WidthRequest = 100, HeightRequest = 42, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
            btnMuck.OnButtonClickClicked += ((obj, obj2) => btn_OnButtonClickClicked(obj, obj2));
            SHOWMUCKPNL.Children.Add(btnMuck);
            SHOWMUCKPNL.SetBinding(IsVisibleProperty, new Binding("ControlPNLType", converter: ObjStringToBoolConverter, converterParameter: "SHOWMUCKPANEL"));
            this.Children.Add(SHOWMUCKPNL);
        }

        private StackLayout RITPANEL;
        private CSTCustomButton btnRuntwiceAccept, btnRuntwiceReject;
        private Label lblRunItTwice;

        /// <summary>
        /// Yes (ACCEPT) and No (REJECT) buttons on either side of a fixed prompt label. These
        /// buttons set no HorizontalOptions or VerticalOptions, so they keep the defaults.
        /// </summary>
        public void RITPanel()
        {
            RITPANEL = new StackLayout { Spacing = 2, Orientation = Xamarin.Forms.StackOrientation.Horizontal };
            RITPANEL.HorizontalOptions = LayoutOptions.CenterAndExpand;
            RITPANEL.VerticalOptions = LayoutOptions.CenterAndExpand;
            btnRuntwiceAccept = new CSTCustomButton() { ImageSource = "ActionBtn_Blue.png", ButtonText = "Yes", ButtonType = "ACCEPT",  WidthRequest = 100, HeightRequest = 42 };
            btnRuntwiceAccept.OnButtonClickClicked += ((obj, obj2) => btn_OnButtonClickClicked(obj, obj2));
            RITPANEL.Children.Add(btnRuntwiceAccept);
            // Fixed text, not bound to any property.
            lblRunItTwice = new Label { TextColor = Color.White, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, HorizontalTextAlignment = TextAlignment.Center, Text = "Wants run it twice", FontSize = 12 };
            RITPANEL.Children.Add(lblRunItTwice);
            btnRuntwiceReject = new CSTCustomButton() { ImageSource = "ActionBtn_Blue.png", ButtonText = "No", ButtonType = "REJECT", WidthRequest = 100, HeightRequest = 42 };
            btnRuntwiceReject.OnButtonClickClicked += ((obj, obj2) => btn_OnButtonClickClicked(obj, obj2));
            RITPANEL.Children.Add(btnRuntwiceReject);
            RITPANEL.SetBinding(IsVisibleProperty, new Binding("ControlPNLType", converter: ObjStringToBoolConverter, converterParameter: "RITPANEL"));
            this.Children.Add(RITPANEL);
        }

        private StackLayout POSTSBBLINDPANEL;
        private CSTCustomButton btnPostSmallBlind, btnSitoutSB;
        private Label lblPostSmallBlind;

        /// <summary>
        /// Post SB button, fixed label and Sitout button, shown for "POSTSBBLINDPANEL". It
        /// auto-hides after 10 s like the other three blind panels.
        /// </summary>
        public void POSTSBBLINDPanel()
        {
            POSTSBBLINDPANEL = new StackLayout { Spacing = 2, Orientation = Xamarin.Forms.StackOrientation.Horizontal };
            POSTSBBLINDPANEL.HorizontalOptions = LayoutOptions.CenterAndExpand;
            POSTSBBLINDPANEL.VerticalOptions = LayoutOptions.CenterAndExpand;
            btnPostSmallBlind = new CSTCustomButton() { ImageSource = "ActionBtn_Blue.png", ButtonText = "Post SB", ButtonType = "POSTSB", WidthRequest = 100, HeightRequest = 42 };
            btnPostSmallBlind.OnButtonClickClicked += ((obj, obj2) => btn_OnButtonClickClicked(obj, obj2));
            POSTSBBLINDPANEL.Children.Add(btnPostSmallBlind);
            lblPostSmallBlind = new Label { TextColor = Color.White, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, HorizontalTextAlignment = TextAlignment.Center, Text = "Post small blind", FontSize = 12 };
            POSTSBBLINDPANEL.Children.Add(lblPostSmallBlind);
            // The Sitout buttons in all four blind panels use ButtonType SITOUT.
            btnSitoutSB = new CSTCustomButton() { ImageSource = "ActionBtn_Blue.png", ButtonText = "Sitout", ButtonType = "SITOUT", WidthRequest = 100, HeightRequest = 42 };
            btnSitoutSB.OnButtonClickClicked += ((obj, obj2) => btn_OnButtonClickClicked(obj, obj2));
            POSTSBBLINDPANEL.Children.Add(btnSitoutSB);
            POSTSBBLINDPANEL.SetBinding(IsVisibleProperty, new Binding("ControlPNLType", converter: ObjStringToBoolConverter, converterParameter: "POSTSBBLINDPANEL"));
            this.Children.Add(POSTSBBLINDPANEL);
        }

        private StackLayout POSTBBBLINDPANEL;
        private CSTCustomButton btnPostBigBlind, btnSitoutBB;
        private Label lblPostBigBlind;

        /// <summary>
        /// Same layout as the small-blind panel, with a Post BB button typed POSTBB, shown for
        /// "POSTBBBLINDPANEL".
        /// </summary>
        public void POSTBBBLINDPanel()
        {
            POSTBBBLINDPANEL = new StackLayout { Spacing = 2, Orientation = Xamarin.Forms.StackOrientation.Horizontal };
            POSTBBBLINDPANEL.HorizontalOptions = LayoutOptions.CenterAndExpand;
            POSTBBBLINDPANEL.VerticalOptions = LayoutOptions.CenterAndExpand;
            btnPostBigBlind = new CSTCustomButton() { ImageSource = "ActionBtn_Blue.png", ButtonText = "Post BB", ButtonType = "POSTBB", WidthRequest = 100, HeightRequest = 42 };
            btnPostBigBlind.OnButtonClickClicked += ((obj, obj2) => btn_OnButtonClickClicked(obj, obj2));
            POSTBBBLINDPANEL.Children.Add(btnPostBigBlind);
            lblPostBigBlind = new Label { TextColor = Color.White, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, HorizontalTextAlignment = TextAlignment.Center, Text = "Post big blind", FontSize = 12 };
            POSTBBBLINDPANEL.Children.Add(lblPostBigBlind);
            btnSitoutBB = new CSTCustomButton() { ImageSource = "ActionBtn_Blue.png", ButtonText = "Sitout", ButtonType = "SITOUT", WidthRequest = 100, HeightRequest = 42 };
            btnSitoutBB.OnButtonClickClicked += ((obj, obj2) => btn_OnButtonClickClicked(obj, obj2));
            POSTBBBLINDPANEL.Children.Add(btnSitoutBB);
            POSTBBBLINDPANEL.SetBinding(IsVisibleProperty, new Binding("ControlPNLType", converter: ObjStringToBoolConverter, converterParameter: "POSTBBBLINDPANEL"));
            this.Children.Add(POSTBBBLINDPANEL);
        }

        private StackLayout POSTMISSBLINDPANEL;
        private CSTCustomButton btnPostMissedBlind, btnSitoutMSBB;
        private Label lblPostMissedBlind;

        /// <summary>
        /// Post blind button typed POSTMSBB with a "Post missed blind" label, shown for
        /// "POSTMISSBLINDPANEL".
        /// </summary>
        public void POSTMISSBLINDPanel()
        {
            POSTMISSBLINDPANEL = new StackLayout { Spacing = 2, Orientation = Xamarin.Forms.StackOrientation.Horizontal };
            POSTMISSBLINDPANEL.HorizontalOptions = LayoutOptions.CenterAndExpand;
            POSTMISSBLINDPANEL.VerticalOptions = LayoutOptions.CenterAndExpand;
            btnPostMissedBlind = new CSTCustomButton() { ImageSource = "ActionBtn_Blue.png", ButtonText = "Post blind", ButtonType = "POSTMSBB", WidthRequest = 100, HeightRequest = 42 };
            btnPostMissedBlind.OnButtonClickClicked += ((obj, obj2) => btn_OnButtonClickClicked(obj, obj2));
            POSTMISSBLINDPANEL.Children.Add(btnPostMissedBlind);
            lblPostMissedBlind = new Label { TextColor = Color.White, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, HorizontalTextAlignment = TextAlignment.Center, Text = "Post missed blind", FontSize = 12 };
            POSTMISSBLINDPANEL.Children.Add(lblPostMissedBlind);
            btnSitoutMSBB = new CSTCustomButton() { ImageSource = "ActionBtn_Blue.png", ButtonText = "Sitout", ButtonType = "SITOUT", WidthRequest = 100, HeightRequest = 42 };
            btnSitoutMSBB.OnButtonClickClicked += ((obj, obj2) => btn_OnButtonClickClicked(obj, obj2));
            POSTMISSBLINDPANEL.Children.Add(btnSitoutMSBB);
            POSTMISSBLINDPANEL.SetBinding(IsVisibleProperty, new Binding("ControlPNLType", converter: ObjStringToBoolConverter, converterParameter: "POSTMISSBLINDPANEL"));
            this.Children.Add(POSTMISSBLINDPANEL);
        }

        private StackLayout POSTMISBBLINDPANEL;
        private CSTCustomButton btnPostMissedBBlind, btnSitoutMSBBB;
        private Label lblPostMissedBBlind;

        /// <summary>
        /// Shows the same texts as POSTMISSBLINDPanel. It differs only in ButtonType POSTMBBB and
        /// converter parameter "POSTMISBBLINDPANEL".
        /// </summary>
        public void POSTMISBBLINDPanel()
        {
            POSTMISBBLINDPANEL = new StackLayout { Spacing = 2, Orientation = Xamarin.Forms.StackOrientation.Horizontal };
            POSTMISBBLINDPANEL.HorizontalOptions = LayoutOptions.CenterAndExpand;
            POSTMISBBLINDPANEL.VerticalOptions = LayoutOptions.CenterAndExpand;
            btnPostMissedBBlind = new CSTCustomButton() { ImageSource = "ActionBtn_Blue.png", ButtonText = "Post blind", ButtonType = "POSTMBBB", WidthRequest = 100, HeightRequest = 42 };
            btnPostMissedBBlind.OnButtonClickClicked += ((obj, obj2) => btn_OnButtonClickClicked(obj, obj2));
            POSTMISBBLINDPANEL.Children.Add(btnPostMissedBBlind);
            lblPostMissedBBlind = new Label { TextColor = Color.White, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, HorizontalTextAlignment = TextAlignment.Center, Text = "Post missed blind", FontSize = 12 };
            POSTMISBBLINDPANEL.Children.Add(lblPostMissedBBlind);
            btnSitoutMSBBB = new CSTCustomButton() { ImageSource = "ActionBtn_Blue.png", ButtonText = "Sitout", ButtonType = "SITOUT", WidthRequest = 100, HeightRequest = 42 };
            btnSitoutMSBBB.OnButtonClickClicked += ((obj, obj2) => btn_OnButtonClickClicked(obj, obj2));
            POSTMISBBLINDPANEL.Children.Add(btnSitoutMSBBB);
            POSTMISBBLINDPANEL.SetBinding(IsVisibleProperty, new Binding("ControlPNLType", converter: ObjStringToBoolConverter, converterParameter: "POSTMISBBLINDPANEL"));
            this.Children.Add(POSTMISBBLINDPANEL);
        }

        private StackLayout JOINWAITLISTPANEL;
        private CSTCustomButton btnJoinWaitList;

        /// <summary>
        /// A single Join waitList button typed JOINWAITLIST. This panel is not auto-hidden.
        /// </summary>
        public void JOINWAITLISTPanel()
        {
            JOINWAITLISTPANEL = new StackLayout { Spacing = 2, Orientation = Xamarin.Forms.StackOrientation.Horizontal };
            JOINWAITLISTPANEL.HorizontalOptions = LayoutOptions.CenterAndExpand;
            JOINWAITLISTPANEL.VerticalOptions = LayoutOptions.CenterAndExpand;
            btnJoinWaitList = new CSTCustomButton() { ImageSource = "ActionBtn_Blue.png", ButtonText = "Join waitList", ButtonType = "JOINWAITLIST", WidthRequest = 100, HeightRequest = 42, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
            btnJoinWaitList.OnButtonClickClicked += ((obj, obj2) => btn_OnButtonClickClicked(obj, obj2));
            JOINWAITLISTPANEL.Children.Add(btnJoinWaitList);
            JOINWAITLISTPANEL.SetBinding(IsVisibleProperty, new Binding("ControlPNLType", converter: ObjStringToBoolConverter, converterParameter: "JOINWAITLISTPANEL"));
            this.Children.Add(JOINWAITLISTPANEL);
        }

        private StackLayout INVITEFRNDPANEL;
        private CSTCustomButton btnInviteFriend;

        /// <summary>
        /// A single Invite friend button typed INVITEFRIEND, shown for "INVITEFRIENDPANEL".
        /// OnDisableInviteFriendPanel and SetInviteAll also change this panel's opacity and enabled
        /// state.
        /// </summary>
        public void INVITEFRNDPanel()
        {
            INVITEFRNDPANEL = new StackLayout { Spacing = 2, Orientation = Xamarin.Forms.StackOrientation.Horizontal };
            INVITEFRNDPANEL.HorizontalOptions = LayoutOptions.CenterAndExpand;
            INVITEFRNDPANEL.VerticalOptions = LayoutOptions.CenterAndExpand;
            btnInviteFriend = new CSTCustomButton() { ImageSource = "ActionBtn_Blue.png", ButtonText = "Invite friend", ButtonType = "INVITEFRIEND", WidthRequest = 100, HeightRequest = 42, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
            btnInviteFriend.OnButtonClickClicked += ((obj, obj2) => btn_OnButtonClickClicked(obj, obj2));
            INVITEFRNDPANEL.Children.Add(btnInviteFriend);
            INVITEFRNDPANEL.SetBinding(IsVisibleProperty, new Binding("ControlPNLType", converter: ObjStringToBoolConverter, converterParameter: "INVITEFRIENDPANEL"));
            this.Children.Add(INVITEFRNDPANEL);
        }

        private StackLayout WAITRANKPANEL;
        private CSTCustomButton btnUnJoinWaitList;
        private Label lblWaitRank;

        /// <summary>
        /// UnJoin button typed UNJOINWAITLIST beside a label bound to JoinWaitListText, shown for
        /// "WAITRANKPANEL".
        /// </summary>
        public void WAITRANKPanel()
        {
            WAITRANKPANEL = new StackLayout { Spacing = 2, Orientation = Xamarin.Forms.StackOrientation.Horizontal };
            WAITRANKPANEL.HorizontalOptions = LayoutOptions.CenterAndExpand;
            WAITRANKPANEL.VerticalOptions = LayoutOptions.CenterAndExpand;
            btnUnJoinWaitList = new CSTCustomButton() { ImageSource = "ActionBtn_Blue.png", ButtonText = "UnJoin", ButtonType = "UNJOINWAITLIST", WidthRequest = 100, HeightRequest = 42, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
            btnUnJoinWaitList.OnButtonClickClicked += ((obj, obj2) => btn_OnButtonClickClicked(obj, obj2));
            WAITRANKPANEL.Children.Add(btnUnJoinWaitList);
            lblWaitRank = new Label { TextColor = Color.White, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, HorizontalTextAlignment = TextAlignment.Center, FontSize = 12 };
            lblWaitRank.SetBinding(Label.TextProperty, new Binding("JoinWaitListText"));
            WAITRANKPANEL.Children.Add(lblWaitRank);
            WAITRANKPANEL.SetBinding(IsVisibleProperty, new Binding("ControlPNLType", converter: ObjStringToBoolConverter, converterParameter: "WAITRANKPANEL"));
            this.Children.Add(WAITRANKPANEL);
        }
        #endregion //--End of [UI panel]

        /// <summary>
        /// Controls the invite panel's enabled state. It reads INVITEFRNDPANEL, so it only works
        /// after the constructor has built that panel.
        /// </summary>
        public void OnDisableInviteFriendPanel(bool IsDisable)
        {
            try
            {
                // true dims the panel to 0.6 opacity, disables it and schedules a re-enable after
                // 60 s; false restores it at once.
                if (IsDisable)
                {
                    // Each change is applied inside a 1 ms animation callback that ignores its
                    // progress value; opacity and enabled state use separate animation names.
                    INVITEFRNDPANEL.Animate("INVITEALLOPACITY",
                        new Animation(v => INVITEFRNDPANEL.Opacity = 0.6, 0, 1),
                        rate: 1, length: 1, easing: Easing.Linear);
                    INVITEFRNDPANEL.Animate("DISABLEINVITEALL",
                        new Animation(v => INVITEFRNDPANEL.IsEnabled = false, 0, 1),
                        rate: 1, length: 1, easing: Easing.Linear);
                    // Every disabling call starts its own delay, and nothing cancels it. A second
                    // disable 50 s after the first is lifted by the first timer only 10 s later,
                    // and a later false call does not stop a pending re-enable.
                    Task.Delay(60000).ContinueWith(t =>  SetInviteAll());
                }
                else
                {
                    // Immediate re-enable, using the same animation names and values as
                    // SetInviteAll.
                    INVITEFRNDPANEL.Animate("INVITEALLOPACITY",
                        new Animation(v => INVITEFRNDPANEL.Opacity = 1, 0, 1),
                        rate: 1, length: 1, easing: Easing.Linear);
                    INVITEFRNDPANEL.Animate("ENABLEINVITEALL",
                        new Animation(v => INVITEFRNDPANEL.IsEnabled = true, 0, 1),
                        rate: 1, length: 1, easing: Easing.Linear);
                }

            }
            catch (Exception ex)
            {
                // Logs the failure with its stack trace and does not rethrow.
                ModCommon.TraceLog("Error CSTActionControl OnDisableInviteFriendPanel " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Restores full opacity and the enabled state. It is called from the 60-second
        /// continuation above, and outside code can also call it because it is public.
        /// </summary>
        public void SetInviteAll()
        {
            try
            {

                // Reuses the opacity animation name from OnDisableInviteFriendPanel.
                INVITEFRNDPANEL.Animate("INVITEALLOPACITY",
                       new Animation(v => INVITEFRNDPANEL.Opacity = 1, 0, 1),
                       rate: 1, length: 1, easing: Easing.Linear);
                INVITEFRNDPANEL.Animate("ENABLEINVITEALL",
                    new Animation(v => INVITEFRNDPANEL.IsEnabled = true, 0, 1),
                    rate: 1, length: 1, easing: Easing.Linear);
            }
            catch (Exception) { }
        }

        #region Dispose block

        /// <summary>
        /// Static, so one countdown is shared by every instance: the latest prompt-value change on
        /// any control cancels the others' countdowns. It is null until the first prompt value is
        /// set.
        /// </summary>
        private static System.Threading.CancellationTokenSource actionPanelCancel;
        /// <summary>
        /// Lets Dispose(bool) run its body only once, however often it is called.
        /// </summary>
        private bool disposed = false;

        /// <summary>
        /// The finalizer calls the public Dispose, so this path also runs Dispose(true).
        /// </summary>
        ~CSTActionControl()
        {
            Dispose();
        }

        public void Dispose()
        {
            Dispose(true);
            // Dispose has already run, so the finalizer is no longer needed.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // A repeated call returns at once, so the handle is never released twice.
            if (this.disposed)
            {
                return;
            }

            // The handle is released only when disposing is true.
            if (disposing)
            {
                // Dispose any managed objects
                handle.Dispose();
            }
            
            // Set on both paths, so no later call repeats the release.
            this.disposed = true;
        }
        #endregion
    }
}
