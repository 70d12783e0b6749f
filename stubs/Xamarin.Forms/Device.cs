// Stand-in for Xamarin.Forms: Device, the one main loop (BeginInvokeOnMainThread, StartTimer, async continuations) and animations that end at once.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public enum NamedSize { Default, Micro, Small, Medium, Large, Body, Header, Title, Subtitle, Caption }

    public static class Device
    {
        public const string iOS = "iOS";
        public const string Android = "Android";
        /// <summary>
        /// Fixed to Android here; Xamarin.Forms reports the platform the app actually runs on.
        /// </summary>
        public static string RuntimePlatform => Android;

        public static void BeginInvokeOnMainThread(Action action) => MainLoop.Post(action);

        public static void StartTimer(TimeSpan interval, Func<bool> callback) => MainLoop.AddTimer(interval, callback);

        public static Task InvokeOnMainThreadAsync(Action action)
        {
            var done = new TaskCompletionSource<bool>();
            MainLoop.Post(() => { try { action(); done.SetResult(true); } catch (Exception ex) { done.SetException(ex); } });
            return done.Task;
        }

        // Opening a link leaves the app: the device notes it.
        public static void OpenUri(Uri uri) => MainLoop.OpenedUris.Add(uri);

        public static double GetNamedSize(NamedSize size, Type targetElementType) => FontSizeConverter.Named(size);
        public static double GetNamedSize(NamedSize size, Element targetElement) => FontSizeConverter.Named(size);
    }

    [TypeConverter(typeof(EasingTypeConverter))]
    public class Easing
    {
        readonly Func<double, double> f;
        public Easing(Func<double, double> easingFunc) { f = easingFunc; }
        public double Ease(double v) => f(v);
        public static readonly Easing Linear = new Easing(x => x);
        public static readonly Easing SinOut = new Easing(x => Math.Sin(x * Math.PI / 2));
        public static readonly Easing SinIn = new Easing(x => 1 - Math.Cos(x * Math.PI / 2));
        public static readonly Easing SinInOut = new Easing(x => -Math.Cos(Math.PI * x) / 2 + .5);
        public static readonly Easing CubicIn = new Easing(x => x * x * x);
        public static readonly Easing CubicOut = new Easing(x => Math.Pow(x - 1, 3) + 1);
        /// <summary>
        /// Linear in this stub, so the value passes through unchanged. The Xamarin.Forms BounceOut
        /// reaches its end in bounces.
        /// </summary>
        public static readonly Easing BounceOut = new Easing(x => x);
        public static readonly Easing SpringOut = new Easing(x => (x - 1) * (x - 1) * (2.7 * (x - 1) + 1.7) + 1);
    }

    // An animation reaches its end at once: its callback gets the end value, then finished runs.
    public class Animation : IEnumerable<Animation>
    {
        readonly Action<double> callback;
        readonly double start, end;
        readonly Action finished;
        readonly List<Animation> children = new List<Animation>();

        public Animation() { }
        /// <summary>
        /// The easing argument is dropped. The start value is stored but never reaches the
        /// callback.
        /// </summary>
        public Animation(Action<double> callback, double start = 0, double end = 1, Easing easing = null, Action finished = null)
        {
            this.callback = callback; this.start = start; this.end = end; this.finished = finished;
        }

        /// <summary>
        /// beginAt and finishAt are ignored, so the child runs to its end together with the parent.
        /// In Xamarin.Forms it plays only within that fraction of the parent's time.
        /// </summary>
        public void Add(double beginAt, double finishAt, Animation animation) => children.Add(animation);
        public Animation Insert(double beginAt, double finishAt, Animation animation) { children.Add(animation); return this; }

        internal void RunToEnd()
        {
            callback?.Invoke(end);
            foreach (var c in children) c.RunToEnd();
            finished?.Invoke();
        }

        /// <summary>
        /// rate, length, easing and repeat are ignored, so the animation plays once even when
        /// repeat would return true.
        /// </summary>
        public void Commit(IAnimatable owner, string name, uint rate = 16, uint length = 250, Easing easing = null,
            Action<double, bool> finished = null, Func<bool> repeat = null)
        {
            RunToEnd();
            finished?.Invoke(end, false);
        }

        public IEnumerator<Animation> GetEnumerator() => children.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public interface IAnimatable { void BatchBegin(); void BatchCommit(); }

    public static class AnimationExtensions
    {
        public static void Animate(this IAnimatable self, string name, Animation animation, uint rate = 16, uint length = 250, Easing easing = null,
            Action<double, bool> finished = null, Func<bool> repeat = null)
            => animation.Commit(self, name, rate, length, easing, finished, repeat);

        public static void Animate(this IAnimatable self, string name, Action<double> callback, double start, double end, uint rate = 16, uint length = 250,
            Easing easing = null, Action<double, bool> finished = null, Func<bool> repeat = null)
            => new Animation(callback, start, end).Commit(self, name, rate, length, easing, finished, repeat);

        public static void Animate(this IAnimatable self, string name, Action<double> callback, uint rate = 16, uint length = 250, Easing easing = null,
            Action<double, bool> finished = null, Func<bool> repeat = null)
            => new Animation(callback).Commit(self, name, rate, length, easing, finished, repeat);

        /// <summary>
        /// Always false and stops nothing. Xamarin.Forms returns true when it finds a running
        /// animation with that handle and aborts it.
        /// </summary>
        public static bool AbortAnimation(this IAnimatable self, string handle) => false;
    }

    public static class ViewExtensions
    {
        /// <summary>
        /// The final value is set at once and length and easing are ignored. false is the result
        /// Xamarin.Forms gives for an animation that ran to completion.
        /// </summary>
        public static Task<bool> ScaleTo(this VisualElement view, double scale, uint length = 250, Easing easing = null) { view.Scale = scale; return Task.FromResult(false); }
        public static Task<bool> TranslateTo(this VisualElement view, double x, double y, uint length = 250, Easing easing = null)
        {
            view.TranslationX = x; view.TranslationY = y; return Task.FromResult(false);
        }
    }
}

namespace Xamarin.Forms.Internals
{
    // The app's one main loop: what Device.BeginInvokeOnMainThread and Device.StartTimer queue, and where async continuations return.
    // The device stand-in runs it on its main thread.
    public static class MainLoop
    {
        class Timer { public long Due; public TimeSpan Interval; public Func<bool> Callback; }
        static readonly Queue<Action> queue = new Queue<Action>();
        static readonly List<Timer> timers = new List<Timer>();
        static readonly Stopwatch clock = Stopwatch.StartNew();
        static Thread mainThread;
        public static readonly List<Uri> OpenedUris = new List<Uri>();
        public static event Action<Exception> UnhandledException;

        public static bool IsMainThread => mainThread == null || Thread.CurrentThread == mainThread;

        // Makes the calling thread the main thread, with a synchronization context that posts to the loop.
        public static void BecomeMainThread()
        {
            mainThread = Thread.CurrentThread;
            SynchronizationContext.SetSynchronizationContext(new MainLoopContext());
        }

        public static void Post(Action action)
        {
            lock (queue) { queue.Enqueue(action); Monitor.PulseAll(queue); }
        }

        public static void AddTimer(TimeSpan interval, Func<bool> callback)
        {
            lock (queue) { timers.Add(new Timer { Due = clock.ElapsedMilliseconds + (long)interval.TotalMilliseconds, Interval = interval, Callback = callback }); Monitor.PulseAll(queue); }
        }

        // Runs what is queued and the timers that are due; waits up to waitMs for work when there is none. Returns whether anything ran.
        public static bool RunOnce(int waitMs)
        {
            var work = new List<Action>();
            lock (queue)
            {
                if (queue.Count == 0 && !timers.Any(t => t.Due <= clock.ElapsedMilliseconds) && waitMs > 0)
                {
                    long next = timers.Count == 0 ? long.MaxValue : timers.Min(t => t.Due) - clock.ElapsedMilliseconds;
                    Monitor.Wait(queue, (int)Math.Max(0, Math.Min(waitMs, next)));
                }
                while (queue.Count > 0) work.Add(queue.Dequeue());
                foreach (var t in timers.Where(t => t.Due <= clock.ElapsedMilliseconds).ToList())
                {
                    timers.Remove(t);
                    var timer = t;
                    work.Add(() => { if (timer.Callback()) { timer.Due = clock.ElapsedMilliseconds + (long)timer.Interval.TotalMilliseconds; lock (queue) timers.Add(timer); } });
                }
            }
            foreach (var w in work)
            {
                try { w(); }
                catch (Exception ex) { if (UnhandledException == null) throw; UnhandledException(ex); }
            }
            return work.Count > 0;
        }

        // Whether work is queued or a timer falls due within the given time.
        public static bool HasWorkWithin(int ms)
        {
            lock (queue) return queue.Count > 0 || timers.Any(t => t.Due <= clock.ElapsedMilliseconds + ms);
        }

        public static void Reset()
        {
            lock (queue) { queue.Clear(); timers.Clear(); }
            OpenedUris.Clear();
            MessagingCenter.Clear(); // a new start of the app is a new process: an earlier app's subscribers are gone
        }

        class MainLoopContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => MainLoop.Post(() => d(state));
            public override void Send(SendOrPostCallback d, object state)
            {
                if (IsMainThread) d(state); else Device.InvokeOnMainThreadAsync(() => d(state)).Wait();
            }
            public override SynchronizationContext CreateCopy() => this;
        }
    }
}
