// Stand-in for Xamarin.Forms: bindable properties, bindable objects and bindings.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Xamarin.Forms
{
    public enum BindingMode { Default, TwoWay, OneWay, OneWayToSource, OneTime }

    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public sealed class BindableProperty
    {
        public delegate void BindingPropertyChangedDelegate(BindableObject bindable, object oldValue, object newValue);
        public delegate void BindingPropertyChangingDelegate(BindableObject bindable, object oldValue, object newValue);
        public delegate bool ValidateValueDelegate(BindableObject bindable, object value);
        public delegate object CoerceValueDelegate(BindableObject bindable, object value);
        public delegate object CreateDefaultValueDelegate(BindableObject bindable);

        public string PropertyName { get; private set; }
        public Type ReturnType { get; private set; }
        public Type DeclaringType { get; private set; }
        public object DefaultValue { get; private set; }
        public BindingMode DefaultBindingMode { get; private set; }
        internal BindingPropertyChangedDelegate Changed;
        internal BindingPropertyChangingDelegate Changing;
        internal ValidateValueDelegate Validate;
        internal CoerceValueDelegate Coerce;
        internal CreateDefaultValueDelegate DefaultCreator;

        public static BindableProperty Create(string propertyName, Type returnType, Type declaringType, object defaultValue = null, BindingMode defaultBindingMode = BindingMode.OneWay,
            ValidateValueDelegate validateValue = null, BindingPropertyChangedDelegate propertyChanged = null, BindingPropertyChangingDelegate propertyChanging = null,
            CoerceValueDelegate coerceValue = null, CreateDefaultValueDelegate defaultValueCreator = null)
        {
            // Unlike Xamarin.Forms, which throws ArgumentNullException, this accepts a null name
            // or declaring type, and a null return type fails with NullReferenceException.
            if (defaultValue == null && returnType.IsValueType && Nullable.GetUnderlyingType(returnType) == null)
                defaultValue = Activator.CreateInstance(returnType);
            else if (defaultValue != null && !returnType.IsInstanceOfType(defaultValue))
                defaultValue = BindingExpression.ConvertTo(defaultValue, returnType);
            return new BindableProperty
            {
                PropertyName = propertyName, ReturnType = returnType, DeclaringType = declaringType, DefaultValue = defaultValue,
                DefaultBindingMode = defaultBindingMode == BindingMode.Default ? BindingMode.OneWay : defaultBindingMode,
                Changed = propertyChanged, Changing = propertyChanging, Validate = validateValue, Coerce = coerceValue, DefaultCreator = defaultValueCreator
            };
        }

        public static BindableProperty CreateAttached(string propertyName, Type returnType, Type declaringType, object defaultValue = null, BindingMode defaultBindingMode = BindingMode.OneWay,
            ValidateValueDelegate validateValue = null, BindingPropertyChangedDelegate propertyChanged = null, BindingPropertyChangingDelegate propertyChanging = null,
            CoerceValueDelegate coerceValue = null, CreateDefaultValueDelegate defaultValueCreator = null)
            => Create(propertyName, returnType, declaringType, defaultValue, defaultBindingMode, validateValue, propertyChanged, propertyChanging, coerceValue, defaultValueCreator);

        public override string ToString() => DeclaringType?.Name + "." + PropertyName;
    }

    public abstract class BindableObject : INotifyPropertyChanged
    {
        class Slot { public object Value; public bool IsSet; public bool FromStyle; public BindingExpression Binding; public string DynamicKey; }

        readonly Dictionary<BindableProperty, Slot> slots = new Dictionary<BindableProperty, Slot>();
        internal bool bindingContextIsInherited = true;

        public static readonly BindableProperty BindingContextProperty = BindableProperty.Create(nameof(BindingContext), typeof(object), typeof(BindableObject), null,
            propertyChanged: (b, o, n) => b.OnBindingContextChangedInternal());

        public event PropertyChangedEventHandler PropertyChanged;
        public event PropertyChangingEventHandler PropertyChanging;
        public event EventHandler BindingContextChanged;

        public object BindingContext
        {
            get => GetValue(BindingContextProperty);
            set { bindingContextIsInherited = false; SetValue(BindingContextProperty, value); }
        }

        Slot GetSlot(BindableProperty property, bool create)
        {
            if (!slots.TryGetValue(property, out var slot) && create)
            {
                slot = new Slot { Value = property.DefaultCreator != null ? property.DefaultCreator(this) : property.DefaultValue };
                slots[property] = slot;
            }
            return slot;
        }

        public object GetValue(BindableProperty property)
        {
            if (property == null) throw new ArgumentNullException(nameof(property));
            var slot = GetSlot(property, property.DefaultCreator != null);
            return slot != null ? slot.Value : property.DefaultValue;
        }

        public bool IsSet(BindableProperty property) => slots.TryGetValue(property, out var s) && s.IsSet;

        public void SetValue(BindableProperty property, object value)
        {
            var slot = GetSlot(property, true);
            if (slot.Binding != null && slot.Binding.Mode != BindingMode.TwoWay && slot.Binding.Mode != BindingMode.OneWayToSource)
                RemoveBinding(property);
            slot.DynamicKey = null;
            SetValueCore(property, value, false);
        }

        internal void SetValueFromStyle(BindableProperty property, object value)
        {
            var slot = GetSlot(property, true);
            if (slot.IsSet && !slot.FromStyle) return;
            SetValueCore(property, value, false);
            slot.FromStyle = true;
        }

        internal void SetValueCore(BindableProperty property, object value, bool fromBinding)
        {
            if (value != null && !property.ReturnType.IsInstanceOfType(value))
                value = BindingExpression.ConvertTo(value, property.ReturnType);
            if (value == null && property.ReturnType.IsValueType && Nullable.GetUnderlyingType(property.ReturnType) == null)
                value = property.DefaultValue;
            if (property.Validate != null && !property.Validate(this, value))
                throw new ArgumentException("Value is an invalid value for " + property.PropertyName, nameof(value));
            if (property.Coerce != null) value = property.Coerce(this, value);
            var slot = GetSlot(property, true);
            var old = slot.Value;
            slot.IsSet = true;
            slot.FromStyle = false;
            // Every property is compared with Equals here; Xamarin.Forms compares BindingContext
            // by reference, so an equal but distinct new context still re-applies bindings there.
            if (Equals(old, value)) return;
            property.Changing?.Invoke(this, old, value);
            OnPropertyChanging(property.PropertyName);
            slot.Value = value;
            if (!fromBinding && slot.Binding != null) slot.Binding.PushToSource(value);
            property.Changed?.Invoke(this, old, value);
            OnPropertyChanged(property.PropertyName);
        }

        public void SetBinding(BindableProperty targetProperty, BindingBase binding)
        {
            var slot = GetSlot(targetProperty, true);
            slot.Binding?.Unapply();
            // Only Binding is accepted: another BindingBase throws InvalidCastException, and a
            // null binding fails in Apply instead of throwing ArgumentNullException as in
            // Xamarin.Forms.
            slot.Binding = new BindingExpression((Binding)binding, this, targetProperty);
            slot.Binding.Apply();
        }

        public void RemoveBinding(BindableProperty property)
        {
            if (slots.TryGetValue(property, out var slot) && slot.Binding != null) { slot.Binding.Unapply(); slot.Binding = null; }
        }


        internal void SetDynamicResourceKey(BindableProperty property, string key)
        {
            GetSlot(property, true).DynamicKey = key;
            DynamicResources.Track(this);
            ApplyDynamicResources();
        }

        internal void ApplyDynamicResources()
        {
            foreach (var pair in slots.Where(s => s.Value.DynamicKey != null).ToList())
                if (ResourceLookup.TryFind(this, pair.Value.DynamicKey, out var value))
                    SetValueCore(pair.Key, value, false);
        }

        void OnBindingContextChangedInternal()
        {
            foreach (var slot in slots.Values.ToList())
                if (slot.Binding != null && slot.Binding.Binding.Source == null) slot.Binding.Apply();
            OnBindingContextChanged();
        }

        protected virtual void OnBindingContextChanged()
        {
            BindingContextChanged?.Invoke(this, EventArgs.Empty);
        }

        internal void SetInheritedBindingContext(object context)
        {
            // Only the BindingContext setter clears this flag, so a context given through SetValue
            // is overwritten by the next inherited one; Xamarin.Forms keeps it.
            if (!bindingContextIsInherited) return;
            SetValueCore(BindingContextProperty, context, true);
        }

        public static void SetInheritedBindingContext(BindableObject bindable, object value) => bindable.SetInheritedBindingContext(value);

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        protected virtual void OnPropertyChanging([CallerMemberName] string propertyName = null)
            => PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(propertyName));
    }

    public static class BindableObjectExtensions
    {
        public static void SetBinding(this BindableObject self, BindableProperty targetProperty, string path, BindingMode mode = BindingMode.Default,
            IValueConverter converter = null, string stringFormat = null)
            => self.SetBinding(targetProperty, new Binding(path, mode, converter, stringFormat: stringFormat));
    }

    public abstract class BindingBase
    {
        /// <summary>
        /// These and Binding's members stay writable after SetBinding, and Apply reads them live;
        /// Xamarin.Forms throws InvalidOperationException once a binding is applied.
        /// </summary>
        public BindingMode Mode { get; set; }
        public string StringFormat { get; set; }
        public object FallbackValue { get; set; }
        public object TargetNullValue { get; set; }
    }

    public sealed class Binding : BindingBase
    {
        public const string SelfPath = ".";
        public Binding() { }
        /// <summary>
        /// A null or blank path is taken as the self path; Xamarin.Forms throws
        /// ArgumentNullException or ArgumentException.
        /// </summary>
        public Binding(string path, BindingMode mode = BindingMode.Default, IValueConverter converter = null, object converterParameter = null, string stringFormat = null, object source = null)
        {
            Path = path; Mode = mode; Converter = converter; ConverterParameter = converterParameter; StringFormat = stringFormat; Source = source;
        }
        public string Path { get; set; } = SelfPath;
        public IValueConverter Converter { get; set; }
        public object ConverterParameter { get; set; }
        public object Source { get; set; }
    }

    // One applied binding: follows the path from its source, listening to INotifyPropertyChanged on every step.
    internal sealed class BindingExpression
    {
        internal readonly Binding Binding;
        readonly BindableObject target;
        readonly BindableProperty property;
        readonly List<INotifyPropertyChanged> listened = new List<INotifyPropertyChanged>();
        object leafOwner; string leafPart;
        bool applied;

        public BindingExpression(Binding binding, BindableObject target, BindableProperty property)
        {
            Binding = binding; this.target = target; this.property = property;
        }

        public BindingMode Mode => Binding.Mode == BindingMode.Default ? property.DefaultBindingMode : Binding.Mode;

        static string[] Parts(string path)
        {
            if (string.IsNullOrWhiteSpace(path) || path.Trim() == Binding.SelfPath) return new string[0];
            return path.Replace("[", ".[").Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries).Select(p => p.Trim()).ToArray();
        }

        public void Apply()
        {
            // A OneTime binding keeps its first value across binding context changes;
            // Xamarin.Forms re-reads it when the context changes.
            if (applied && Mode == BindingMode.OneTime) return;
            Unlisten();
            applied = true;
            object current = Binding.Source ?? target.BindingContext;
            var parts = Parts(Binding.Path);
            leafOwner = null; leafPart = null;
            bool ok = current != null || parts.Length == 0;
            for (int i = 0; i < parts.Length && ok; i++)
            {
                // Strong handlers: each source keeps this expression and its target reachable
                // until Unapply, whereas Xamarin.Forms listens through weak proxies.
                if (current is INotifyPropertyChanged npc && Mode != BindingMode.OneTime) { npc.PropertyChanged += OnSourceChanged; listened.Add(npc); }
                leafOwner = current; leafPart = parts[i];
                ok = TryGet(current, parts[i], out current);
                if (i < parts.Length - 1 && current == null) ok = false;
            }
            if (Mode == BindingMode.OneWayToSource) { if (ok) PushToSource(target.GetValue(property)); return; }
            object value;
            if (!ok) value = Binding.FallbackValue ?? property.DefaultValue;
            else
            {
                value = current;
                if (Binding.Converter != null) value = Binding.Converter.Convert(value, property.ReturnType, Binding.ConverterParameter, CultureInfo.CurrentUICulture);
                // Here StringFormat also wraps a TargetNullValue and skips null; Xamarin.Forms
                // returns TargetNullValue unformatted and formats a null.
                if (value == null && Binding.TargetNullValue != null) value = Binding.TargetNullValue;
                if (Binding.StringFormat != null && value != null) value = string.Format(CultureInfo.CurrentCulture, Binding.StringFormat, value);
            }
            // Any exception from conversion, validation, coercion or a change handler is swallowed
            // and the default written instead; Xamarin.Forms lets handler exceptions through.
            try { target.SetValueCore(property, value, true); }
            catch (Exception) { target.SetValueCore(property, property.DefaultValue, true); }
        }

        // Only a change of the path's own properties (or of all, an empty name) re-reads the source.
        void OnSourceChanged(object sender, PropertyChangedEventArgs e)
        {
            // Names match any part, not the sender's own level, and an indexer part makes every
            // change re-read (path A.B: the root raising B re-applies); Xamarin.Forms matches each
            // level's part.
            if (string.IsNullOrEmpty(e.PropertyName) || Parts(Binding.Path).Any(p => p == e.PropertyName || p.StartsWith("[")))
                Apply();
        }

        void Unlisten()
        {
            foreach (var npc in listened) npc.PropertyChanged -= OnSourceChanged;
            listened.Clear();
        }

        public void Unapply() { Unlisten(); applied = false; }

        public void PushToSource(object value)
        {
            if ((Mode != BindingMode.TwoWay && Mode != BindingMode.OneWayToSource) || leafOwner == null || leafPart == null) return;
            // ConvertBack gets object as target type; Xamarin.Forms passes the source property's
            // type.
            if (Binding.Converter != null) value = Binding.Converter.ConvertBack(value, typeof(object), Binding.ConverterParameter, CultureInfo.CurrentUICulture);
            var prop = leafOwner.GetType().GetProperty(leafPart, BindingFlags.Public | BindingFlags.Instance);
            if (prop == null || !prop.CanWrite) return;
            prop.SetValue(leafOwner, ConvertTo(value, prop.PropertyType));
        }

        static bool TryGet(object obj, string part, out object value)
        {
            value = null;
            if (obj == null) return false;
            var type = obj.GetType();
            if (part.StartsWith("["))
            {
                var index = part.Trim('[', ']');
                if (obj is System.Collections.IList list && int.TryParse(index, out var i)) { if (i >= list.Count) return false; value = list[i]; return true; }
                var indexer = type.GetProperties().FirstOrDefault(p => p.GetIndexParameters().Length == 1);
                if (indexer == null) return false;
                var arg = ConvertTo(index, indexer.GetIndexParameters()[0].ParameterType);
                try { value = indexer.GetValue(obj, new[] { arg }); return true; } catch (TargetInvocationException) { return false; }
            }
            var prop = type.GetProperty(part, BindingFlags.Public | BindingFlags.Instance | BindingFlags.FlattenHierarchy);
            if (prop != null && prop.GetIndexParameters().Length == 0) { value = prop.GetValue(obj); return true; }
            // Public fields are read too; Xamarin.Forms bindings resolve only properties.
            var field = type.GetField(part, BindingFlags.Public | BindingFlags.Instance);
            if (field != null) { value = field.GetValue(obj); return true; }
            return false;
        }

        // Converts a value to a type the way bindings and the XAML loader do: strings through type converters, else IConvertible and implicit operators.
        internal static object ConvertTo(object value, Type type)
        {
            if (value == null || type == typeof(object) || type.IsInstanceOfType(value)) return value;
            var under = Nullable.GetUnderlyingType(type) ?? type;
            if (value is string s) return Xaml.XamlLoader.ConvertFromString(s, under, null, null);
            if (under == typeof(string)) return value.ToString();
            if (under.IsEnum) return Enum.ToObject(under, value);
            var op = under.GetMethods(BindingFlags.Public | BindingFlags.Static).Concat(value.GetType().GetMethods(BindingFlags.Public | BindingFlags.Static))
                .FirstOrDefault(m => (m.Name == "op_Implicit" || m.Name == "op_Explicit") && m.ReturnType == under && m.GetParameters()[0].ParameterType.IsInstanceOfType(value));
            if (op != null) return op.Invoke(null, new[] { value });
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(under)) return System.Convert.ChangeType(value, under, CultureInfo.InvariantCulture);
            return value;
        }
    }
}
