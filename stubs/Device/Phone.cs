// Stand-in for the phone itself: its main thread, its screen and its touches, as text.
using System;
using System.Collections.Generic;
using Stopwatch = System.Diagnostics.Stopwatch;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Phone
{
    public sealed class Phone : IDisposable
    {
        /// <summary>
        /// Every page that has not yet been sized is laid out once to this fixed 360 by 640
        /// rectangle and never again. On a device, the platform gives pages the screen's own size
        /// and lays them out anew when that size changes, as on rotation.
        /// </summary>
        static readonly Rectangle ScreenBounds = new Rectangle(0, 0, 360, 640);
        readonly List<Exception> errors = new List<Exception>();
        readonly Stopwatch clock = Stopwatch.StartNew();
        Thread thread;
        volatile bool stopping;
        int runs;        // odd while the loop runs a batch of work
        long lastWorkMs; // when the last batch ended
        int reported;    // errors already printed by Run

        Phone() { }

        public IReadOnlyList<Exception> Errors { get { lock (errors) return errors.ToList(); } }

        // Starts the main thread, creates the app on it and waits until it has settled.
        public static Phone Start(Func<Application> createApp)
        {
            var phone = new Phone();
            Exception startError = null;
            var ready = new ManualResetEventSlim();
            phone.thread = new Thread(() =>
            {
                try
                {
                    MainLoop.Reset();
                    MainLoop.BecomeMainThread();
                    MainLoop.UnhandledException += phone.OnError;
                    Alerts.Open.Clear();
                    lock (Android.Widget.Toast.Shown) Android.Widget.Toast.Shown.Clear();
                    Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity = new Android.App.Activity();
                    foreach (var left in PopupNavigation.Instance.PopupStack.Reverse())
                        try { PopupNavigation.Instance.RemovePageAsync(left, false); } catch (Exception) { }
                    createApp();
                    phone.SizePages();
                }
                catch (Exception ex) { startError = ex; }
                ready.Set();
                if (startError == null) phone.Loop();
                MainLoop.UnhandledException -= phone.OnError;
            }) { IsBackground = true, Name = "phone main thread" };
            phone.thread.Start();
            ready.Wait();
            if (startError != null) { phone.Dispose(); ExceptionDispatchInfo.Capture(startError).Throw(); }
            phone.WaitIdle();
            return phone;
        }

        void Loop()
        {
            while (!stopping)
            {
                if (!MainLoop.HasWorkWithin(0)) { Thread.Sleep(1); continue; }
                Interlocked.Increment(ref runs);
                try { MainLoop.RunOnce(0); SizePages(); }
                catch (Exception ex) { OnError(ex); }
                finally { Volatile.Write(ref lastWorkMs, clock.ElapsedMilliseconds); Interlocked.Increment(ref runs); }
            }
        }

        void OnError(Exception ex) { lock (errors) errors.Add(ex); }

        // A page that shows gets the screen's size once, as the platform gives it.
        void SizePages()
        {
            var app = Application.Current;
            if (app == null) return;
            foreach (var p in app.LogicalChildren.OfType<Page>().Concat(PopupNavigation.Instance.PopupStack).ToList()) Size(p);
        }

        static void Size(Page p)
        {
            if ((double)p.GetValue(VisualElement.WidthProperty) < 0) p.Layout(ScreenBounds);
            if (p is NavigationPage n && n.CurrentPage != null) Size(n.CurrentPage);
            else if (p is MultiPage<Page> m && m.CurrentPage != null) Size(m.CurrentPage);
        }

        public void Dispose()
        {
            stopping = true;
            if (thread != null && thread != Thread.CurrentThread) thread.Join(5000);
        }

        // Runs f on the main thread and waits for it; settle: then waits until the loop is idle.
        T OnMain<T>(Func<T> f, bool settle)
        {
            if (MainLoop.IsMainThread) return f();
            if (stopping) throw new ObjectDisposedException(nameof(Phone));
            T result = default;
            ExceptionDispatchInfo error = null;
            var done = new ManualResetEventSlim();
            MainLoop.Post(() => { try { result = f(); } catch (Exception ex) { error = ExceptionDispatchInfo.Capture(ex); } finally { done.Set(); } });
            if (!done.Wait(30000)) throw new TimeoutException("the phone's main thread did not answer within 30 s");
            if (settle) WaitIdle();
            error?.Throw();
            return result;
        }

        public T Invoke<T>(Func<T> f) => OnMain(f, true);
        public void Invoke(Action a) => OnMain<object>(() => { a(); return null; }, true);

        // Returns once the loop has had no work for quietMs (or after timeoutMs).
        public void WaitIdle(int quietMs = 100, int timeoutMs = 10000)
        {
            if (MainLoop.IsMainThread || stopping) return;
            var start = clock.ElapsedMilliseconds;
            while (clock.ElapsedMilliseconds - start < timeoutMs)
            {
                int r = Volatile.Read(ref runs);
                if ((r & 1) == 0 && !MainLoop.HasWorkWithin(quietMs) && clock.ElapsedMilliseconds - Volatile.Read(ref lastWorkMs) >= quietMs
                    && Volatile.Read(ref runs) == r) return;
                Thread.Sleep(5);
            }
        }

        public bool Until(Func<bool> condition, int timeoutMs = 10000)
        {
            var start = clock.ElapsedMilliseconds;
            do
            {
                bool ok;
                try { ok = OnMain(condition, false); } catch (ObjectDisposedException) { throw; } catch (Exception) { ok = false; }
                if (ok) { WaitIdle(); return true; }
                Thread.Sleep(20);
            } while (clock.ElapsedMilliseconds - start < timeoutMs);
            return false;
        }

        // ---- the screen ----

        sealed class Line
        {
            public Element E;
            public string Text;
            public Action Tap;
            public Action<string> Type;
            public Action<int> Pick;
            public Action<double> Slide;
        }

        sealed class Shot
        {
            public string Header;
            public Line Background;
            public readonly List<Line> Lines = new List<Line>();
        }

        public IReadOnlyList<string> Screen() { WaitIdle(); return OnMain(() => Render(Build()), false); }

        // The elements behind the numbered lines (index 0 is line 1); null for an alert's lines.
        public IReadOnlyList<Element> Elements() { WaitIdle(); return OnMain(() => Build().Lines.Select(l => l.E).ToList(), false); }

        static List<string> Render(Shot s)
        {
            var text = new List<string> { s.Header };
            if (s.Background != null) text.Add("0. " + s.Background.Text);
            for (int i = 0; i < s.Lines.Count; i++) text.Add($"{i + 1}. {s.Lines[i].Text}");
            return text;
        }

        Shot Build()
        {
            var s = new Shot();
            if (Closed) { s.Header = "(app closed)"; return s; }
            var app = Application.Current;
            var alert = Alerts.Open.LastOrDefault();
            var popup = PopupNavigation.Instance.PopupStack.LastOrDefault();
            var modal = app?.MainPage?.Navigation.ModalStack.LastOrDefault();
            Page top = popup ?? modal ?? app?.MainPage;
            s.Header = top == null ? "(no page)" : Chain(top) + (popup != null ? " popup" : modal != null ? " modal" : "");
            if (alert != null)
            {
                s.Header = "alert over " + s.Header;
                if (!string.IsNullOrEmpty(alert.Title)) s.Lines.Add(new Line { Text = "Alert " + Quote(alert.Title) });
                if (!string.IsNullOrEmpty(alert.Message)) s.Lines.Add(new Line { Text = "Alert " + Quote(alert.Message) });
                foreach (var b in alert.Buttons) { var button = b; s.Lines.Add(new Line { Text = "AlertButton " + Quote(b) + " *", Tap = () => alert.Pick(button) }); }
                return s;
            }
            if (popup != null) s.Background = new Line { E = popup, Text = "background *", Tap = () => Done(popup.SendBackgroundClick()) };
            if (top != null) WalkPage(s, top, false);
            lock (Android.Widget.Toast.Shown)
                foreach (var toast in Android.Widget.Toast.Shown.Where(t => t.Until > DateTime.UtcNow))
                    s.Lines.Add(new Line { Text = "Toast " + Quote(toast.Text) });
            return s;
        }

        // The app has closed itself (its activity finished).
        public bool Closed => Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.IsFinishing;

        static string Chain(Page p)
        {
            var inner = p is NavigationPage n ? n.CurrentPage : p is MultiPage<Page> m ? m.CurrentPage : null;
            if (inner != null) return TypeName(p) + " > " + Chain(inner);
            return TypeName(p) + (string.IsNullOrEmpty(p.Title) ? "" : " " + Quote(p.Title));
        }

        void WalkPage(Shot s, Page page, bool blocked)
        {
            if (!page.IsVisible) return;
            blocked |= !page.IsEnabled || page.InputTransparent;
            if (page is NavigationPage nav)
            {
                if (nav.CurrentPage != null) WalkPage(s, nav.CurrentPage, blocked);
                return;
            }
            if (page is MultiPage<Page> multi)
            {
                foreach (var tab in multi.Children.ToList())
                {
                    var t = tab;
                    Add(s, t, Quote(t.Title), Source(t.IconImageSource), t == multi.CurrentPage ? "selected" : null, blocked ? null : new Line { Tap = () => multi.CurrentPage = t });
                }
                if (multi.CurrentPage != null) WalkPage(s, multi.CurrentPage, blocked);
                return;
            }
            foreach (var item in page.ToolbarItems.ToList())
            {
                var t = item;
                Add(s, t, Quote(t.Text), Source(t.IconImageSource), null, blocked ? null : new Line { Tap = t.Activate });
            }
            foreach (var c in page.LogicalChildren.ToList()) Walk(s, c, blocked);
        }

        void Walk(Shot s, Element e, bool blocked)
        {
            if (e is Page p) { WalkPage(s, p, blocked); return; }
            bool self;
            if (e is VisualElement ve)
            {
                if (!ve.IsVisible) return;
                self = blocked || !ve.IsEnabled || ve.InputTransparent;
                blocked = blocked || !ve.IsEnabled || (ve.InputTransparent && (!(e is Layout l) || l.CascadeInputTransparent));
            }
            else if (e is Cell cell) self = blocked = blocked || !cell.IsEnabled;
            else return; // gesture recognizers, spans, image sources: nothing of their own to show
            Describe(s, e, self);
            foreach (var c in e.LogicalChildren.ToList()) Walk(s, c, blocked);
        }

        // One line for what the element shows and how it takes a touch, if it does either.
        void Describe(Shot s, Element e, bool blocked)
        {
            string text = null, image = null, value = null;
            Line touch = null;
            switch (e)
            {
                case Label l:
                    text = Quote(l.FormattedText != null ? l.FormattedText.ToString() : l.Text);
                    var spanTaps = l.FormattedText?.Spans.SelectMany(sp => sp.GestureRecognizers.OfType<TapGestureRecognizer>()).ToList();
                    if (spanTaps?.Count > 0) touch = new Line { Tap = () => spanTaps.ForEach(g => g.SendTapped(l)) };
                    break;
                case Button b:
                    text = Quote(b.Text); image = Source(b.ImageSource);
                    touch = new Line { Tap = b.SendClicked };
                    break;
                case InputView iv:
                    text = !string.IsNullOrEmpty(iv.Text) ? Quote(iv is Entry en && en.IsPassword ? new string('•', iv.Text.Length) : iv.Text)
                        : iv.Placeholder != null ? "(" + iv.Placeholder + ")" : "\"\"";
                    if (!iv.IsReadOnly) touch = new Line { Tap = () => iv.Focus(), Type = iv.SendCompleted };
                    break;
                case Picker pk:
                    text = pk.SelectedIndex >= 0 && pk.SelectedIndex < pk.Items.Count ? Quote(pk.Items[pk.SelectedIndex]) : "(" + pk.Title + ")";
                    touch = new Line { Tap = () => pk.Focus(), Pick = i => pk.SelectedIndex = i >= 0 && i < pk.Items.Count ? i : throw new ArgumentException($"the picker has no item {i}") };
                    break;
                case Image im: image = Source(im.Source); break;
                case Slider sl:
                    value = Number(sl.Value);
                    touch = new Line { Slide = v => sl.Value = v };
                    break;
                case Xamarin.RangeSlider.Forms.RangeSlider rs:
                    value = Number(rs.MinThumbHidden ? rs.UpperValue : rs.LowerValue); // the thumb the user can move
                    touch = new Line { Slide = rs.MinThumbHidden ? rs.DragUpperThumb : rs.DragLowerThumb };
                    break;
                case ListView lv when lv.IsPullToRefreshEnabled: touch = new Line { Slide = v => lv.BeginRefresh() }; break; // a pull down the list
                case MR.Gestures.RelativeLayout gl: touch = new Line { Slide = gl.SendRotated }; break; // a turn of two fingers, in degrees
                case View pv when pv.GestureRecognizers.OfType<PanGestureRecognizer>().Any(): touch = new Line { Slide = dy => pv.GestureRecognizers.OfType<PanGestureRecognizer>().ToList().ForEach(g => g.SendPan(pv, dy)) }; break; // a swipe, down the screen in points
                case Switch sw:
                    value = sw.IsToggled ? "on" : "off";
                    touch = new Line { Tap = () => sw.IsToggled = !sw.IsToggled };
                    break;
                case ActivityIndicator ai: value = ai.IsRunning ? "running" : null; break;
                case WebView wv: value = wv.Source?.ToString(); break;
                case ProgressBar pb: value = Number(pb.Progress); break;
                case TextCell tc: text = Quote(tc.Text); break;
            }
            if (e is View v && !(e is Button) && v.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
            {
                var taps = v.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
                var before = touch?.Tap;
                touch = touch ?? new Line();
                touch.Tap = () => { before?.Invoke(); taps.ForEach(g => g.SendTapped(v)); };
            }
            if (e is Cell c && c.Parent is ListView list)
            {
                int index = list.LogicalChildren.OfType<Cell>().ToList().IndexOf(c);
                touch = new Line { Tap = () => list.NotifyRowTapped(index) };
            }
            if (touch == null && e is View shown) touch = Cover(shown) ?? ((text ?? image ?? value) != null ? RowTap(shown) : null);
            Add(s, e, text, image, value, blocked ? null : touch);
        }

        // A touch on a view lands on what lies over it: a later view in the same grid cells that takes touches.
        static Line Cover(View v)
        {
            if (!(v.Parent is Grid g)) return null;
            var kids = g.Children.ToList();
            foreach (var o in kids.Skip(kids.IndexOf(v) + 1).Reverse())
                if (o.IsVisible && o.IsEnabled && !o.InputTransparent && Overlap(v, o) && (o is Button || o.GestureRecognizers.OfType<TapGestureRecognizer>().Any()))
                    return new Line { Tap = () => { if (o is Button b) b.SendClicked(); else o.GestureRecognizers.OfType<TapGestureRecognizer>().ToList().ForEach(t => t.SendTapped(o)); } };
            return null;
        }

        // A touch on a view inside a list row taps the row.
        static Line RowTap(View v)
        {
            for (var p = v.Parent; p != null; p = p.Parent)
                if (p is Cell c && c.Parent is ListView list)
                    return new Line { Tap = () => list.NotifyRowTapped(list.LogicalChildren.OfType<Cell>().ToList().IndexOf(c)) };
            return null;
        }

        static bool Overlap(View a, View b) =>
            Grid.GetRow(a) < Grid.GetRow(b) + Grid.GetRowSpan(b) && Grid.GetRow(b) < Grid.GetRow(a) + Grid.GetRowSpan(a) &&
            Grid.GetColumn(a) < Grid.GetColumn(b) + Grid.GetColumnSpan(b) && Grid.GetColumn(b) < Grid.GetColumn(a) + Grid.GetColumnSpan(a);

        // text comes quoted (or as "(placeholder)"); "" counts as no text.
        static void Add(Shot s, Element e, string text, string image, string value, Line touch)
        {
            if (text == "\"\"" && !(e is InputView)) text = null;
            if (text == null && image == null && value == null && touch == null) return;
            var line = touch ?? new Line();
            line.E = e;
            line.Text = TypeName(e) + (string.IsNullOrEmpty(e.StyleId) ? "" : " " + e.StyleId) + (text == null ? "" : " " + text)
                + (image == null ? "" : " [" + image + "]") + (value == null ? "" : " = " + value) + (touch == null ? "" : " *");
            s.Lines.Add(line);
        }

        static string TypeName(object o) { var n = o.GetType().Name; int i = n.IndexOf('`'); return i < 0 ? n : n.Substring(0, i); }
        static string Quote(string t) => t == null ? null : "\"" + t.Replace("\r", "").Replace("\n", "\\n") + "\"";
        static string Number(double d) => d.ToString("0.###", CultureInfo.InvariantCulture);

        static string Source(ImageSource src) => src switch
        {
            null => null,
            FileImageSource f => string.IsNullOrEmpty(f.File) ? null : f.File,
            UriImageSource u => u.Uri?.ToString(),
            StreamImageSource _ => "stream",
            _ => src.ToString(),
        };

        // A task the device started: its failure goes to the caller when already known, else to Errors.
        void Done(Task t)
        {
            if (t.IsCompleted) t.GetAwaiter().GetResult();
            else t.ContinueWith(x => OnError(x.Exception.GetBaseException()), TaskContinuationOptions.OnlyOnFaulted);
        }

        // ---- touches ----

        Line LineAt(Shot s, int n)
        {
            var line = n == 0 ? s.Background : n >= 1 && n <= s.Lines.Count ? s.Lines[n - 1] : null;
            if (line == null) throw new ArgumentException($"there is no line {n} on the screen");
            return line;
        }

        static ArgumentException Cannot(int n, string what) => new ArgumentException($"line {n} does not take {what}");

        public void Tap(int n) => Invoke(() => (LineAt(Build(), n).Tap ?? throw Cannot(n, "a tap"))());
        public void Type(int n, string text) => Invoke(() => (LineAt(Build(), n).Type ?? throw Cannot(n, "text"))(text));
        public void Pick(int n, int index) => Invoke(() => (LineAt(Build(), n).Pick ?? throw Cannot(n, "a pick"))(index));
        public void Slide(int n, double value) => Invoke(() => (LineAt(Build(), n).Slide ?? throw Cannot(n, "a slide"))(value));

        public void Back() => Invoke(() =>
        {
            var alert = Alerts.Open.LastOrDefault();
            if (alert != null) { alert.Pick(alert.Buttons.LastOrDefault()); return; }
            var popup = PopupNavigation.Instance.PopupStack.LastOrDefault();
            if (popup != null) { if (!popup.SendBackButtonPressed() && PopupNavigation.Instance.PopupStack.Contains(popup)) Done(PopupNavigation.Instance.RemovePageAsync(popup)); return; }
            var main = Application.Current?.MainPage;
            var modal = main?.Navigation.ModalStack.LastOrDefault();
            if (modal != null) { if (!modal.SendBackButtonPressed()) Done(main.Navigation.PopModalAsync()); return; }
            // A back press that the main page leaves unhandled ends here. On Android, the
            // activity's default back handling would then run and could finish the app.
            main?.SendBackButtonPressed();
        });

        // ---- typed commands ----

        public string Run(string command)
        {
            var rest = command ?? "";
            var verb = Next(ref rest);
            try
            {
                switch (verb)
                {
                    case "tap": Tap(Int(Next(ref rest))); break;
                    case "type": Type(Int(Next(ref rest)), rest); break;
                    case "pick": Pick(Int(Next(ref rest)), Int(Next(ref rest))); break;
                    case "slide": Slide(Int(Next(ref rest)), double.Parse(Next(ref rest), CultureInfo.InvariantCulture)); break;
                    case "back": Back(); break;
                    case "screen": break;
                    case "quit": Dispose(); return "";
                    default: throw new ArgumentException($"unknown command '{verb}' (tap N, type N TEXT, pick N INDEX, slide N VALUE, back, screen, quit)");
                }
                return string.Join("\n", NewErrors().Concat(Screen()));
            }
            catch (Exception ex) { return string.Join("\n", NewErrors().Append("error: " + Describe(ex))); }
        }

        IEnumerable<string> NewErrors()
        {
            lock (errors) { var fresh = errors.Skip(reported).ToList(); reported = errors.Count; return fresh.Select(e => "error: " + Describe(e)).ToList(); }
        }

        static string Describe(Exception ex)
        {
            while ((ex is TargetInvocationException || ex is AggregateException) && ex.InnerException != null) ex = ex.InnerException;
            var type = ex.TargetSite?.DeclaringType;
            while (type?.DeclaringType != null && type.Name.StartsWith("<")) type = type.DeclaringType; // out of async state machines and lambdas
            var at = type == null ? "" : $" (in {type.Name})";
            return ex is ArgumentException || ex is FormatException ? ex.Message : $"{ex.GetType().Name}: {ex.Message}{at}";
        }

        static string Next(ref string rest)
        {
            rest = rest.TrimStart();
            int i = rest.IndexOf(' ');
            var word = i < 0 ? rest : rest.Substring(0, i);
            rest = i < 0 ? "" : rest.Substring(i + 1);
            return word;
        }

        static int Int(string s) => int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out var n) ? n : throw new ArgumentException($"'{s}' is not a number");

        // The phone at a console: prints the screen, then runs one command a line until quit or the end of the input.
        public static void RunConsole(Func<Application> createApp, TextReader input, TextWriter output)
        {
            Phone phone;
            try { phone = Start(createApp); }
            catch (Exception ex) { output.WriteLine("error: " + Describe(ex)); return; }
            using (phone)
            {
                bool echo = input != Console.In || Console.IsInputRedirected;
                output.WriteLine(phone.Run("screen"));
                string line;
                while ((line = input.ReadLine()) != null)
                {
                    if (line.Trim().Length == 0) continue;
                    output.WriteLine();
                    if (echo) output.WriteLine("> " + line.Trim());
                    if (line.Trim() == "quit") break;
                    output.WriteLine(phone.Run(line));
                    if (phone.Closed) break;
                }
            }
        }
    }
}
