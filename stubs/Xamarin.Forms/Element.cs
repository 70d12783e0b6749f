// Stand-in for Xamarin.Forms: the element tree, name scopes, resources, styles and the application.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public abstract class Element : BindableObject
    {
        Element parent;
        internal readonly List<Element> logicalChildren = new List<Element>();
        internal INameScope nameScope;

        public static readonly BindableProperty StyleIdProperty = BindableProperty.Create(nameof(StyleId), typeof(string), typeof(Element));
        public string StyleId { get => (string)GetValue(StyleIdProperty); set => SetValue(StyleIdProperty, value); }

        // What the element holds, in order (the device reads the screen through it).
        public IReadOnlyList<Element> LogicalChildren => logicalChildren;

        public Element Parent
        {
            get => parent;
            set
            {
                if (parent == value) return;
                parent = value;
                if (value != null) SetInheritedBindingContext(value.BindingContext);
                OnParentSet();
                OnPropertyChanged(nameof(Parent));
            }
        }

        protected virtual void OnParentSet()
        {
            ApplyResourcesDown(this);
        }

        static void ApplyResourcesDown(Element e)
        {
            if (e is VisualElement ve) ve.ApplyImplicitStyle();
            e.ApplyDynamicResources();
            foreach (var c in e.logicalChildren.ToList()) ApplyResourcesDown(c);
        }

        internal void AddLogicalChild(Element child)
        {
            if (child == null) return;
            logicalChildren.Add(child);
            child.Parent = this;
            OnChildAdded(child);
        }

        internal void RemoveLogicalChild(Element child)
        {
            if (child == null || !logicalChildren.Remove(child)) return;
            if (child.Parent == this) child.Parent = null;
            OnChildRemoved(child);
        }

        public event EventHandler<ElementEventArgs> ChildAdded;
        public event EventHandler<ElementEventArgs> ChildRemoved;
        protected virtual void OnChildAdded(Element child) => ChildAdded?.Invoke(this, new ElementEventArgs(child));
        protected virtual void OnChildRemoved(Element child) => ChildRemoved?.Invoke(this, new ElementEventArgs(child));

        protected override void OnBindingContextChanged()
        {
            foreach (var c in logicalChildren.ToList()) c.SetInheritedBindingContext(BindingContext);
            base.OnBindingContextChanged();
        }

        public object FindByName(string name)
        {
            for (Element e = this; e != null; e = e.Parent)
                if (e.nameScope != null) return e.nameScope.FindByName(name);
            return null;
        }

        public IEnumerable<Element> Descendants()
        {
            foreach (var c in logicalChildren.ToList())
            {
                yield return c;
                foreach (var d in c.Descendants()) yield return d;
            }
        }
    }

    public class ElementEventArgs : EventArgs
    {
        public ElementEventArgs(Element element) { Element = element; }
        public Element Element { get; }
    }

    public static class NameScopeExtensions
    {
        public static T FindByName<T>(this Element element, string name) => (T)element.FindByName(name);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name) { Name = name; }
        public string Name { get; }
    }

    [ContentProperty("Setters")]
    public sealed class Style
    {
        public Style(Type targetType) { TargetType = targetType; }
        public Type TargetType { get; }
        public Style BasedOn { get; set; }
        public bool ApplyToDerivedTypes { get; set; }
        public IList<Setter> Setters { get; } = new List<Setter>();

        internal void Apply(BindableObject target)
        {
            BasedOn?.Apply(target);
            foreach (var s in Setters) target.SetValueFromStyle(s.Property, s.Value);
        }
    }

    public sealed class Setter
    {
        public BindableProperty Property { get; set; }
        public object Value { get; set; }
    }

    public class ResourceDictionary : IEnumerable<KeyValuePair<string, object>>
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public ICollection<ResourceDictionary> MergedDictionaries { get; } = new List<ResourceDictionary>();

        public object this[string key]
        {
            get => TryGetValue(key, out var v) ? v : throw new KeyNotFoundException($"The resource '{key}' is not present in the dictionary.");
            set { values[key] = value; DynamicResources.Refresh(); }
        }

        public void Add(string key, object value) { values.Add(key, value); DynamicResources.Refresh(); }
        public void Add(Style style) => this[style.TargetType.FullName] = style;
        public void Add(ResourceDictionary merged) => MergedDictionaries.Add(merged);
        public bool ContainsKey(string key) => TryGetValue(key, out _);
        public bool Remove(string key) => values.Remove(key);
        public IEnumerable<string> Keys => values.Keys;
        public int Count => values.Count;

        public bool TryGetValue(string key, out object value)
        {
            if (values.TryGetValue(key, out value)) return true;
            foreach (var m in MergedDictionaries.Reverse()) if (m.TryGetValue(key, out value)) return true;
            return false;
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => values.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    internal static class ResourceLookup
    {
        // Looks a key up from an element to the application, as StaticResource and DynamicResource do.
        public static bool TryFind(BindableObject from, string key, out object value)
        {
            for (var e = from as Element; e != null; e = e.Parent)
            {
                var res = e is VisualElement ve ? ve.resources : e is Application app ? app.resources : null;
                if (res != null && res.TryGetValue(key, out value)) return true;
            }
            var appRes = Application.Current?.resources;
            if (appRes != null && appRes.TryGetValue(key, out value)) return true;
            value = null;
            return false;
        }
    }

    internal static class DynamicResources
    {
        static readonly List<WeakReference<BindableObject>> tracked = new List<WeakReference<BindableObject>>();

        public static void Track(BindableObject b) => tracked.Add(new WeakReference<BindableObject>(b));

        public static void Refresh()
        {
            tracked.RemoveAll(w => !w.TryGetTarget(out _));
            foreach (var w in tracked.ToList()) if (w.TryGetTarget(out var b)) b.ApplyDynamicResources();
        }
    }

    public static class DynamicResourceExtensions
    {
        public static void SetDynamicResource(this BindableObject bindable, BindableProperty property, string key) => bindable.SetDynamicResourceKey(property, key);
    }

    public class Application : Element
    {
        static Application current;
        Page mainPage;
        internal ResourceDictionary resources;
        internal readonly List<Page> modalStack = new List<Page>();

        public Application()
        {
            current = this;
        }

        public static Application Current { get => current; set => current = value; }

        public ResourceDictionary Resources
        {
            get => resources ?? (resources = new ResourceDictionary());
            set { resources = value; DynamicResources.Refresh(); }
        }

        /// <summary>
        /// Kept only in memory here, so a new Application starts with an empty dictionary.
        /// Xamarin.Forms fills it from the app's storage and saves it with SavePropertiesAsync.
        /// </summary>
        public IDictionary<string, object> Properties { get; } = new Dictionary<string, object>();

        public Page MainPage
        {
            get => mainPage;
            set
            {
                var old = mainPage;
                if (old == value) return;
                old?.SendDisappearing();
                if (old != null) RemoveLogicalChild(old);
                mainPage = value;
                if (value != null) { AddLogicalChild(value); value.SendAppearing(); }
                OnPropertyChanged(nameof(MainPage));
            }
        }

        internal Page TopPage => modalStack.Count > 0 ? modalStack[modalStack.Count - 1] : mainPage;

    }

    public static class DependencyService
    {
        static readonly Dictionary<Type, Type> registered = new Dictionary<Type, Type>();
        static readonly Dictionary<Type, object> globals = new Dictionary<Type, object>();

        public static void Register<T>() where T : class => registered[typeof(T)] = typeof(T);
        public static void Register<T, TImpl>() where T : class where TImpl : class, T => registered[typeof(T)] = typeof(TImpl);

        public static T Get<T>(DependencyFetchTarget fetchTarget = DependencyFetchTarget.GlobalInstance) where T : class
        {
            var impl = registered.TryGetValue(typeof(T), out var t) ? t : FindImplementation(typeof(T));
            if (impl == null) return null;
            if (fetchTarget == DependencyFetchTarget.NewInstance) return (T)Activator.CreateInstance(impl);
            if (!globals.TryGetValue(typeof(T), out var obj)) globals[typeof(T)] = obj = Activator.CreateInstance(impl);
            return (T)obj;
        }

        // Implementations announced with [assembly: Dependency(typeof(X))], as the platform projects do.
        static Type FindImplementation(Type service)
        {
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                foreach (var d in asm.GetCustomAttributes<DependencyAttribute>())
                    if (service.IsAssignableFrom(d.Implementor)) return registered[service] = d.Implementor;
            return null;
        }
    }

    public enum DependencyFetchTarget { GlobalInstance, NewInstance }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class DependencyAttribute : Attribute
    {
        public DependencyAttribute(Type implementorType) { Implementor = implementorType; }
        public Type Implementor { get; }
    }

    public static class MessagingCenter
    {
        class Sub { public WeakReference Subscriber; public string Message; public Type Sender; public Type Args; public Delegate Callback; public object Source; }
        static readonly List<Sub> subs = new List<Sub>();

        public static void Subscribe<TSender>(object subscriber, string message, Action<TSender> callback, TSender source = null) where TSender : class
            => Add(subscriber, message, typeof(TSender), null, callback, source);
        public static void Subscribe<TSender, TArgs>(object subscriber, string message, Action<TSender, TArgs> callback, TSender source = null) where TSender : class
            => Add(subscriber, message, typeof(TSender), typeof(TArgs), callback, source);

        /// <summary>
        /// Xamarin.Forms throws ArgumentNullException for a null subscriber or callback, but this
        /// stub does not check either. A null subscriber here becomes a dead weak reference that
        /// the next Send drops.
        /// </summary>
        static void Add(object subscriber, string message, Type sender, Type args, Delegate cb, object source)
        {
            lock (subs) subs.Add(new Sub { Subscriber = new WeakReference(subscriber), Message = message, Sender = sender, Args = args, Callback = cb, Source = source });
        }

        internal static void Clear() { lock (subs) subs.Clear(); }

        public static void Unsubscribe<TSender>(object subscriber, string message) where TSender : class => Remove(subscriber, message, typeof(TSender), null);
        public static void Unsubscribe<TSender, TArgs>(object subscriber, string message) where TSender : class => Remove(subscriber, message, typeof(TSender), typeof(TArgs));

        static void Remove(object subscriber, string message, Type sender, Type args)
        {
            lock (subs) subs.RemoveAll(s => s.Subscriber.Target == subscriber && s.Message == message && s.Sender == sender && s.Args == args);
        }

        public static void Send<TSender>(TSender sender, string message) where TSender : class => Deliver(sender, message, typeof(TSender), null, null);
        public static void Send<TSender, TArgs>(TSender sender, string message, TArgs args) where TSender : class => Deliver(sender, message, typeof(TSender), typeof(TArgs), args);

        /// <summary>
        /// A null sender is accepted here, while Xamarin.Forms throws ArgumentNullException.
        /// </summary>
        static void Deliver(object sender, string message, Type senderType, Type argsType, object args)
        {
            List<Sub> targets;
            lock (subs)
            {
                subs.RemoveAll(s => !s.Subscriber.IsAlive);
                targets = subs.Where(s => s.Message == message && s.Sender.IsAssignableFrom(senderType) && s.Args == argsType && (s.Source == null || s.Source == sender)).ToList();
            }
            // Callbacks run through DynamicInvoke, so an exception thrown by a subscriber reaches
            // the sender wrapped in a TargetInvocationException. Xamarin.Forms calls the callback
            // directly.
            foreach (var s in targets)
                if (argsType == null) s.Callback.DynamicInvoke(sender);
                else s.Callback.DynamicInvoke(sender, args);
        }
    }
}

namespace Xamarin.Forms.Internals
{
    // Compiled XAML gives a template its loader after creating it.
    public interface IDataTemplate
    {
        Func<object> LoadTemplate { get; set; }
    }

    public interface INameScope
    {
        object FindByName(string name);
        void RegisterName(string name, object scopedElement);
    }

    public class NameScope : INameScope
    {
        readonly Dictionary<string, object> names = new Dictionary<string, object>();
        public object FindByName(string name) => names.TryGetValue(name, out var o) ? o : null;
        public void RegisterName(string name, object scopedElement)
        {
            if (names.ContainsKey(name)) throw new ArgumentException($"An element with the name \"{name}\" already exists in this NameScope");
            names[name] = scopedElement;
        }
        public static INameScope GetNameScope(BindableObject bindable) => (bindable as Element)?.nameScope;
        public static void SetNameScope(BindableObject bindable, INameScope value) { if (bindable is Element e) e.nameScope = value; }
    }
}
