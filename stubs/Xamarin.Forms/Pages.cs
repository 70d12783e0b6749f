// Stand-in for Xamarin.Forms: pages, navigation and modal stacks, alerts.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    /// <summary>
    /// Imitates the Xamarin.Forms page types: a navigation page keeps a list of pages and sends
    /// appearing and disappearing as that list changes, modal pages go on a list kept by
    /// Application.Current, and each alert waits in Alerts.Open until Pick is called.
    /// </summary>
    public interface INavigation
    {
        IReadOnlyList<Page> NavigationStack { get; }
        IReadOnlyList<Page> ModalStack { get; }
        Task PushAsync(Page page);
        Task PushAsync(Page page, bool animated);
        Task<Page> PopAsync();
        Task<Page> PopAsync(bool animated);
        Task PopToRootAsync();
        Task PopToRootAsync(bool animated);
        Task PushModalAsync(Page page);
        Task PushModalAsync(Page page, bool animated);
        Task<Page> PopModalAsync();
        Task<Page> PopModalAsync(bool animated);
        void RemovePage(Page page);
        void InsertPageBefore(Page page, Page before);
    }

    public class Page : VisualElement
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(Page));
        public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(Page), default(Thickness));
        public static readonly BindableProperty IconImageSourceProperty = BindableProperty.Create(nameof(IconImageSource), typeof(ImageSource), typeof(Page));
        public static readonly BindableProperty BackgroundImageSourceProperty = BindableProperty.Create(nameof(BackgroundImageSource), typeof(ImageSource), typeof(Page));
        public static readonly BindableProperty IsBusyProperty = BindableProperty.Create(nameof(IsBusy), typeof(bool), typeof(Page), false);

        public Page() { navigation = new NavigationProxy(this); }
        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }
        public ImageSource IconImageSource { get => (ImageSource)GetValue(IconImageSourceProperty); set => SetValue(IconImageSourceProperty, value); }
        public FileImageSource Icon { get => IconImageSource as FileImageSource; set => IconImageSource = value; }
        public ImageSource BackgroundImageSource { get => (ImageSource)GetValue(BackgroundImageSourceProperty); set => SetValue(BackgroundImageSourceProperty, value); }
        public string BackgroundImage { get => (BackgroundImageSource as FileImageSource)?.File; set => BackgroundImageSource = value; }
        public bool IsBusy { get => (bool)GetValue(IsBusyProperty); set => SetValue(IsBusyProperty, value); }
        public IList<ToolbarItem> ToolbarItems { get; } = new List<ToolbarItem>();
        public bool IsAppeared { get; private set; }

        public event EventHandler Appearing;
        public event EventHandler Disappearing;
        protected virtual void OnAppearing() { }
        protected virtual void OnDisappearing() { }
        protected virtual bool OnBackButtonPressed() => false;
        public bool SendBackButtonPressed() => OnBackButtonPressed();

        public virtual void SendAppearing()
        {
            if (IsAppeared) return;
            IsAppeared = true;
            OnAppearing();
            Appearing?.Invoke(this, EventArgs.Empty);
        }

        public virtual void SendDisappearing()
        {
            if (!IsAppeared) return;
            IsAppeared = false;
            OnDisappearing();
            Disappearing?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// In this stub an alert is only added to Alerts.Open, and its task finishes when Pick is
        /// called; no platform dialog is shown as in Xamarin.Forms.
        /// </summary>
        public Task DisplayAlert(string title, string message, string cancel) => Alerts.Show(title, message, cancel);
        public Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
            => Alerts.Show(title, message, accept, cancel).ContinueWith(t => t.Result == accept, TaskScheduler.Default);
    }

    public class ToolbarItem : Element
    {
        public string Text { get; set; }
        public ImageSource IconImageSource { get; set; }
        public event EventHandler Clicked;
        public void Activate() => Clicked?.Invoke(this, EventArgs.Empty);
    }

    [ContentProperty(nameof(Content))]
    public class ContentPage : Page
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ContentPage), null,
            propertyChanged: (b, o, n) => ((ContentPage)b).Present((View)o));
        public static readonly BindableProperty ControlTemplateProperty = BindableProperty.Create(nameof(ControlTemplate), typeof(ControlTemplate), typeof(ContentPage), null,
            propertyChanged: (b, o, n) => ((ContentPage)b).ApplyTemplate());
        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
        public ControlTemplate ControlTemplate { get => (ControlTemplate)GetValue(ControlTemplateProperty); set => SetValue(ControlTemplateProperty, value); }
        Element templateRoot;

        // With a control template the page shows the template, and its content inside the template's ContentPresenter.
        void ApplyTemplate()
        {
            RemoveLogicalChild(templateRoot);
            templateRoot = ControlTemplate?.CreateContent() as Element;
            if (templateRoot != null) logicalChildren.Insert(0, templateRoot);
            if (templateRoot != null) templateRoot.Parent = this;
            Present(null);
        }

        void Present(View old)
        {
            RemoveLogicalChild(old);
            var presenter = templateRoot?.Descendants().OfType<ContentPresenter>().FirstOrDefault();
            if (presenter != null) { RemoveLogicalChild(Content); presenter.Content = Content; }
            else if (Content != null && Content.Parent != this) AddLogicalChild(Content);
        }
    }

    public class ControlTemplate : DataTemplate
    {
        public ControlTemplate() { }
        public ControlTemplate(Func<object> createTemplate) : base(createTemplate) { }
    }

    public class NavigationEventArgs : EventArgs
    {
        public NavigationEventArgs(Page page) { Page = page; }
        public Page Page { get; }
    }

    public class NavigationPage : Page
    {
        public static readonly BindableProperty HasNavigationBarProperty = BindableProperty.CreateAttached("HasNavigationBar", typeof(bool), typeof(NavigationPage), true);
        public static readonly BindableProperty BarBackgroundColorProperty = BindableProperty.Create(nameof(BarBackgroundColor), typeof(Color), typeof(NavigationPage), Color.Default);
        public static readonly BindableProperty BarTextColorProperty = BindableProperty.Create(nameof(BarTextColor), typeof(Color), typeof(NavigationPage), Color.Default);
        internal readonly List<Page> stack = new List<Page>();

        public NavigationPage() { }
        public NavigationPage(Page root) { Push(root); }
        public static void SetHasNavigationBar(BindableObject page, bool value) => page.SetValue(HasNavigationBarProperty, value);
        public Color BarBackgroundColor { get => (Color)GetValue(BarBackgroundColorProperty); set => SetValue(BarBackgroundColorProperty, value); }
        public Color BarTextColor { get => (Color)GetValue(BarTextColorProperty); set => SetValue(BarTextColorProperty, value); }
        public Page CurrentPage => stack.LastOrDefault();
        public event EventHandler<NavigationEventArgs> Pushed;
        public event EventHandler<NavigationEventArgs> Popped;

        internal void Push(Page page)
        {
            if (IsAppeared) CurrentPage?.SendDisappearing();
            stack.Add(page);
            AddLogicalChild(page);
            if (IsAppeared) page.SendAppearing();
            Pushed?.Invoke(this, new NavigationEventArgs(page));
        }

        internal Page Pop()
        {
            if (stack.Count <= 1) return null;
            var page = CurrentPage;
            page.SendDisappearing();
            stack.Remove(page);
            RemoveLogicalChild(page);
            if (IsAppeared) CurrentPage.SendAppearing();
            Popped?.Invoke(this, new NavigationEventArgs(page));
            return page;
        }

        public Task PushAsync(Page page) { Push(page); return Task.CompletedTask; }
        public Task<Page> PopAsync() => Task.FromResult(Pop());
        /// <summary>
        /// This pops pages one at a time, so each page uncovered on the way gets SendAppearing and
        /// each pop raises Popped. Xamarin.Forms removes them in one step and shows only the root.
        /// </summary>
        public Task PopToRootAsync() { while (stack.Count > 1) Pop(); return Task.CompletedTask; }

        public override void SendAppearing() { base.SendAppearing(); CurrentPage?.SendAppearing(); }
        public override void SendDisappearing() { CurrentPage?.SendDisappearing(); base.SendDisappearing(); }
        protected override bool OnBackButtonPressed()
        {
            if (CurrentPage?.SendBackButtonPressed() == true) return true;
            return Pop() != null;
        }
    }

    [ContentProperty(nameof(Children))]
    public class MultiPage<T> : Page where T : Page
    {
        T current;
        public MultiPage() { Children = new ElementCollection<T>(this); }
        public IList<T> Children { get; }
        public event EventHandler CurrentPageChanged;
        public T CurrentPage
        {
            get => current ?? Children.FirstOrDefault();
            set
            {
                var old = CurrentPage;
                if (old == value) return;
                if (IsAppeared) old?.SendDisappearing();
                current = value;
                if (IsAppeared) value?.SendAppearing();
                OnPropertyChanged(nameof(CurrentPage));
                CurrentPageChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        public override void SendAppearing() { base.SendAppearing(); CurrentPage?.SendAppearing(); }
        public override void SendDisappearing() { CurrentPage?.SendDisappearing(); base.SendDisappearing(); }
    }

    public class TabbedPage : MultiPage<Page>
    {
        /// <summary>
        /// These are plain properties in this stub. Xamarin.Forms backs them with bindable
        /// properties, so bindings and styles cannot set them here.
        /// </summary>
        public Color BarBackgroundColor { get; set; }
        public Color BarTextColor { get; set; }
    }

    // INavigation for a page: pushes go to the navigation page that holds it; modal pages stand on the application.
    internal sealed class NavigationProxy : INavigation
    {
        readonly Page owner;
        public NavigationProxy(Page owner) { this.owner = owner; }

        NavigationPage Host
        {
            get
            {
                for (Element e = owner; e != null; e = e.Parent) if (e is NavigationPage n) return n;
                throw new InvalidOperationException("PushAsync is not supported globally on Android, please use a NavigationPage.");
            }
        }

        static List<Page> Modals => Application.Current.modalStack;
        public IReadOnlyList<Page> NavigationStack
        {
            get { for (Element e = owner; e != null; e = e.Parent) if (e is NavigationPage n) return n.stack.ToList(); return new List<Page>(); }
        }
        public IReadOnlyList<Page> ModalStack => Modals.ToList();
        public Task PushAsync(Page page) => Host.PushAsync(page);
        /// <summary>
        /// The animated argument is ignored here and in the other animated overloads. Xamarin.Forms
        /// passes it on to the navigation page.
        /// </summary>
        public Task PushAsync(Page page, bool animated) => Host.PushAsync(page);
        public Task<Page> PopAsync() => Host.PopAsync();
        public Task<Page> PopAsync(bool animated) => Host.PopAsync();
        public Task PopToRootAsync() => Host.PopToRootAsync();
        public Task PopToRootAsync(bool animated) => Host.PopToRootAsync();
        public Task PushModalAsync(Page page, bool animated) => PushModalAsync(page);
        public Task<Page> PopModalAsync(bool animated) => PopModalAsync();

        public Task PushModalAsync(Page page)
        {
            var app = Application.Current;
            app.TopPage?.SendDisappearing();
            Modals.Add(page);
            app.AddLogicalChild(page);
            page.SendAppearing();
            return Task.CompletedTask;
        }

        public Task<Page> PopModalAsync()
        {
            var app = Application.Current;
            if (Modals.Count == 0) throw new InvalidOperationException("PopModalAsync failed because modal stack is currently empty.");
            var page = Modals[Modals.Count - 1];
            page.SendDisappearing();
            Modals.Remove(page);
            app.RemoveLogicalChild(page);
            app.TopPage?.SendAppearing();
            return Task.FromResult(page);
        }

        public void RemovePage(Page page)
        {
            var host = Host;
            // If the page is both current and root, Pop returns null and nothing happens, where
            // Xamarin.Forms throws InvalidOperationException. A page that is not in the stack is
            // also passed over here rather than rejected with an exception.
            if (host.CurrentPage == page) { host.Pop(); return; }
            host.stack.Remove(page);
            host.RemoveLogicalChild(page);
        }

        public void InsertPageBefore(Page page, Page before)
        {
            var host = Host;
            host.stack.Insert(host.stack.IndexOf(before), page);
            host.AddLogicalChild(page);
        }
    }
}

namespace Xamarin.Forms.Internals
{
    // Alerts and action sheets wait for the device to pick one of their buttons.
    public static class Alerts
    {
        public sealed class Alert
        {
            public string Title, Message;
            public string[] Buttons;
            internal TaskCompletionSource<string> Answer = new TaskCompletionSource<string>();
            public void Pick(string button) { Open.Remove(this); Answer.TrySetResult(button); }
        }

        public static readonly List<Alert> Open = new List<Alert>();

        internal static Task<string> Show(string title, string message, params string[] buttons)
        {
            var a = new Alert { Title = title, Message = message, Buttons = buttons.Where(b => b != null).ToArray() };
            Open.Add(a);
            return a.Answer.Task;
        }
    }
}
