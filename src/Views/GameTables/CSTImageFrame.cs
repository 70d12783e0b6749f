/*
 * A card image driven by string commands. Callers raise OnImageChanged through SetCardValue or
 * SetTableCardValue, and the handler either applies a named command (clear, dim, highlight,
 * back-card placement, theme reload) or treats the string as a card code. A card code becomes
 * CardSource as ModCommon.PlayerCardDeck plus the code plus ".png". CardSource is bound to the
 * image Source, with the control as its own binding context. IsTableCardSet, set by whichever
 * caller method is used, decides whether a newly set face card is shown or kept hidden.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;
using ZenraVel.Models;
using ZenraVel.UtilityClasses;
using Xamarin.Forms;
using System.Threading.Tasks;



namespace ZenraVel.Views.GameTables
{
    public class CSTImageFrame : Image, IDisposable
    {
        /// <summary>
        /// The constructor binds Source to this property, so assigning a file name here changes the
        /// displayed image.
        /// </summary>
        public static readonly BindableProperty CardSourceProperty = BindableProperty.Create(
          propertyName: "CardSource", // exact name of property follows the 'Property' suffix on the field name.
          returnType: typeof(String),
          declaringType: typeof(CSTImageFrame),
          defaultValue: GameTableCard.BLANKIMAGE,
          defaultBindingMode: BindingMode.TwoWay);

        public string CardSource
        {
            get { return (string)GetValue(CardSourceProperty); }
            set { SetValue(CardSourceProperty, value); }
        }


        public double DefaultX { get; set; }
        public double DefaultY { get; set; }
        /// <summary>
        /// The home position and rotation that the clear and back-card commands restore.
        /// </summary>
        public double DefaultRotation { get; set; }

        public bool IsTableCardSet { get; set; }

        /// <summary>
        /// The last card code set through the default case. CHANGETHEME rebuilds the file name from
        /// it, and CLEARIMAGE and "blank" empty it.
        /// </summary>
        public string CardNo { get; set; }


        public event ImageChanged OnImageChanged;

        // Flag: Has Dispose already been called?
        private bool disposed = false;
        // Instantiate a SafeHandle instance.
        private SafeHandle handle = new SafeFileHandle(IntPtr.Zero, true);


        public CSTImageFrame()
        {
            try
            {

                Aspect = Aspect.Fill;
                // The requested size scales a 30 by 41 base by the app's display factors.
                WidthRequest = App.DisplayScaleX * 30;
                HeightRequest = App.DisplayScaleY * 41;
                HorizontalOptions = LayoutOptions.FillAndExpand;
                VerticalOptions = LayoutOptions.FillAndExpand;

                // The handler finishes synchronously because it returns an already completed task.
                // Every state change is therefore done before the raising call returns.
                OnImageChanged += async obj =>
                {
                    //Set Card Image
                    await CSTImageFrame_OnImageChanged(obj);
                };

                SetBinding(SourceProperty, new Binding("CardSource"));
                BindingContext = this;
            }
            catch (Exception fail)
            {
            }

        }

        public void SetCardValue(string cardValue)
        {

            // False makes a card code show the image. SetTableCardValue sets it to true, so the
            // same code loads the image but keeps it hidden.
            IsTableCardSet = false;

            // Invoke is skipped when there is no subscriber, which happens only if the constructor
            // failed before adding its handler.
            OnImageChanged?.Invoke(cardValue);

        }

        public void SetTableCardValue(string cardValue)
        {
            IsTableCardSet = true;

            OnImageChanged?.Invoke(cardValue);

        }

        private Task CSTImageFrame_OnImageChanged(string ObjCard)
        {
            try
            {
                // Commands are compared as literals and must match the values in GameCardValues.
                // Any other string falls to the default case as a card code, and an empty or null
                // string there yields PlayerCardDeck + ".png".
                switch (ObjCard)
                {

                    case "CLEARIMAGE":

                        CardNo = "";

                        // Opacity and scale are reset before hiding, so the next card shown starts
                        // fully opaque at normal size. Each one-millisecond animation applies its
                        // single assignment through the animation system.
                        this.Animate("CARDIMAGEOPACITY", new Animation((v) =>
                        {
                            this.Opacity = 1;
                        }, 0, 1), 1, 1);

                        this.Animate("CARDIMAGEVISIBILITY", new Animation((v) =>
                        {
                            this.IsVisible = false;
                        }, 0, 1), 1, 1);

                        this.Animate("CARDIMAGESCALE", new Animation((v) =>
                        {
                            this.Scale = 1;
                        }, 0, 1), 1, 1);


                        CardSource = GameTableCard.BLANKIMAGE;

                        this.Animate("CSTIMAGEANIMATEX", new Animation((v) =>
                        {
                            this.TranslationX = DefaultX;
                        }, 0, 1), 1, 1);

                        this.Animate("CSTIMAGEANIMATEY", new Animation((v) =>
                        {
                            this.TranslationY = DefaultY;
                        }, 0, 1), 1, 1);

                        IsTableCardSet = false;

                        break;

                    case "PARTIALIMAGE":

                        // The callback ignores the progress value, so opacity is 0.8 from the
                        // first tick. The 100 ms length only sets how long the assignment repeats.
                        this.Animate("CARDPARTIALIMAGE", new Animation((v) =>
                        {
                            this.Opacity = 0.8;
                        }, 0, 1), 16, 100, Easing.CubicOut);
                        break;


                    case "HIGHLIGHTIMAGE":

                        this.Animate("CSTIMAGEHIGHLIGHTY", new Animation((v) =>
                        {
                            this.Opacity = 0.5;
                        }, 0, 1), 16, 100, Easing.CubicOut);
                        break;


                    case "SETBACKCARD":

                        CardSource = SettingsImplementationChanges.BACKCARDNAME;


                        this.Animate("CSTIMAGEANIMATEBACKX", new Animation((v) =>
                        {
                            this.TranslationX = DefaultX;
                        }, 0, 1), 1, 1);

                        this.Animate("CSTIMAGEANIMATEBACKY", new Animation((v) =>
                        {
                            this.TranslationY = DefaultY;
                        }, 0, 1), 1, 1);

                        this.Animate("CSTIMAGEANIMATEBACKDR", new Animation((v) =>
                        {
                            this.Rotation = 0;
                        }, 0, 1), 1, 1);

                        this.Animate("CSTIMAGEANIMATEBACKR", new Animation((v) =>
                        {
                            this.Rotation = DefaultRotation;
                        }, 0, 1), 1, 1);

                        break;

                    case "SHOWBACKCARD":

                        this.Animate("SHOWBACKCARDIMAGE", new Animation((v) =>
                        {
                            this.Opacity = 1;
                        }, 0, 1), 1, 1);

                        break;

                    case "HIDEBACKCARD":

                        this.Animate("HIDEBACKCARDIMAGE", new Animation((v) =>
                        {
                            // Opacity 0 hides the back card while it stays in layout, unlike
                            // setting IsVisible.
                            this.Opacity = 0;
                        }, 0, 1), 1, 1);

                        this.Animate("CSTIMAGEANIMATEBACKHDX", new Animation((v) =>
                        {
                            this.TranslationX = DefaultX;
                        }, 0, 1), 1, 1);

                        this.Animate("CSTIMAGEANIMATEBACKHDY", new Animation((v) =>
                        {
                            this.TranslationY = DefaultY;
                        }, 0, 1), 1, 1);

                        this.Animate("CSTIMAGEANIMATEBACKHDR", new Animation((v) =>
                        {
                            this.Rotation = 0;
                        }, 0, 1), 1, 1);

                        this.Animate("CSTIMAGEANIMATEBACKHDR", new Animation((v) =>
                        {
                            this.Rotation = DefaultRotation;
                        }, 0, 1), 1, 1);

                        break;

                    case "blank":

                        CardNo = "";

                        // Sets the literal "blank" as the source, not GameTableCard.BLANKIMAGE,
                        // and leaves visibility unchanged.
                        CardSource = ObjCard; //Blank image
                        break;


                    case "SETFACECARDPOS":

                        this.Animate("CSTIMAGEANIMATEFACEX", new Animation((v) =>
                        {
                            this.TranslationX = DefaultX;
                        }, 0, 1), 1, 1);

                        this.Animate("CSTIMAGEANIMATEFACEY", new Animation((v) =>
                        {
                            this.TranslationY = DefaultY;
                        }, 0, 1), 1, 1);

                        break;

                    case "CHANGETHEME":

                        // Reloads the current card from the deck now set in
                        // ModCommon.PlayerCardDeck. After a clear, CardNo is empty, so this yields
                        // the deck prefix plus ".png".
                        CardSource = ModCommon.PlayerCardDeck + CardNo + ".png";
                        break;


                    default:

                        if (!IsTableCardSet)
                        {
                            this.Animate("CARDIMAGEVISIBLE1", new Animation((v) =>
                            {
                                this.IsVisible = true;
                            }, 0, 1), 1, 1);
                        }
                        else
                        {
                            this.Animate("CARDIMAGEVISIBLE2", new Animation((v) =>
                            {
                                this.IsVisible = false;
                            }, 0, 1), 1, 1);

                        }

                        CardNo = ObjCard;


                        // For example, a code of "12" gives PlayerCardDeck + "12.png".
                        CardSource = ModCommon.PlayerCardDeck + CardNo + ".png";
                        break;


                }

            }
            catch (Exception fail)
            {
                // The error is logged with its message and stack trace and then swallowed, and the
                // method still returns a completed task.
                ModCommon.TraceLog("Error CSTImageFrame CSTImageFrame_OnImageChanged " + fail.Message.ToString() + fail.StackTrace);
            }

            return Task.CompletedTask;
        }

        // The bulk of the clean-up code is implemented in Dispose(bool)
        protected virtual void Dispose(bool disposing)
        {
            // Repeat calls return at once, so only the first call disposes the handle.
            if (disposed)
                return;

            if (disposing)
            {
                handle.Dispose();
                // Free any other managed objects here.
            }

            disposed = true;
        }


        ~CSTImageFrame()
        {
            Dispose();
        }

        public void Dispose()
        {

            Dispose(true);

            GC.SuppressFinalize(this);
        }


    }
}
