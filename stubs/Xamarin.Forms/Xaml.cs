// Stand-in for Xamarin.Forms.Xaml: the runtime XAML loader (like LoadFromXaml) and the markup extensions it knows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Xaml
{
    public enum XamlCompilationOptions { Skip = 1, Compile = 2 }

    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class)]
    public sealed class XamlCompilationAttribute : Attribute
    {
        public XamlCompilationAttribute(XamlCompilationOptions xamlCompilationOptions) { XamlCompilationOptions = xamlCompilationOptions; }
        public XamlCompilationOptions XamlCompilationOptions { get; set; }
    }

    // The XAML file a generated class part came from.
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class XamlFilePathAttribute : Attribute
    {
        public XamlFilePathAttribute(string filePath = "") { FilePath = filePath; }
        public string FilePath { get; }
    }

    public interface IMarkupExtension { object ProvideValue(IServiceProvider serviceProvider); }
    public interface IMarkupExtension<out T> : IMarkupExtension { new T ProvideValue(IServiceProvider serviceProvider); }
    public interface IProvideValueTarget { object TargetObject { get; } object TargetProperty { get; } }
    public interface IRootObjectProvider { object RootObject { get; } }
    public interface IXamlTypeResolver { Type Resolve(string qualifiedTypeName, IServiceProvider serviceProvider = null); }

    public class XamlParseException : Exception
    {
        public XamlParseException(string message) : base(message) { }
        public XamlParseException(string message, Exception inner) : base(message, inner) { }
    }

    public static class Extensions
    {
        public static TXaml LoadFromXaml<TXaml>(this TXaml view, Type callingType)
        {
            XamlLoader.Load(view, callingType);
            return view;
        }
    }

    [ContentProperty(nameof(Path))]
    public sealed class BindingExtension : IMarkupExtension<BindingBase>
    {
        public string Path { get; set; } = Binding.SelfPath;
        public BindingMode Mode { get; set; }
        public IValueConverter Converter { get; set; }
        public object ConverterParameter { get; set; }
        public string StringFormat { get; set; }
        public object Source { get; set; }
        public object FallbackValue { get; set; }
        public object TargetNullValue { get; set; }
        public BindingBase ProvideValue(IServiceProvider serviceProvider)
            => new Binding(Path, Mode, Converter, ConverterParameter, StringFormat, Source) { FallbackValue = FallbackValue, TargetNullValue = TargetNullValue };
        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }

    [ContentProperty(nameof(Key))]
    public sealed class StaticResourceExtension : IMarkupExtension
    {
        public string Key { get; set; }
        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (serviceProvider is Internals.XamlServiceProvider s && s.TryFindResource(Key, out var value)) return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(Key, out value)) return value;
            throw new XamlParseException($"StaticResource not found for key {Key}");
        }
    }

    [ContentProperty(nameof(Key))]
    public sealed class DynamicResourceExtension : IMarkupExtension
    {
        public string Key { get; set; }
        /// <summary>
        /// This stub returns the extension object itself, which SetMemberValue turns into a
        /// SetDynamicResource call; Xamarin.Forms instead returns a separate dynamic-resource
        /// object that carries the key.
        /// </summary>
        public object ProvideValue(IServiceProvider serviceProvider) => this;
    }

    [ContentProperty(nameof(Member))]
    public sealed class StaticExtension : IMarkupExtension
    {
        public string Member { get; set; }
        public object ProvideValue(IServiceProvider serviceProvider)
        {
            int dot = Member.LastIndexOf('.');
            var type = ((IXamlTypeResolver)serviceProvider).Resolve(Member.Substring(0, dot));
            var name = Member.Substring(dot + 1);
            for (var t = type; t != null; t = t.BaseType)
            {
                var f = t.GetField(name, BindingFlags.Public | BindingFlags.Static);
                if (f != null) return f.GetValue(null);
                var p = t.GetProperty(name, BindingFlags.Public | BindingFlags.Static);
                if (p != null) return p.GetValue(null);
            }
            throw new XamlParseException($"No static member found for {Member}");
        }
    }

    [ContentProperty(nameof(TypeName))]
    public sealed class TypeExtension : IMarkupExtension<Type>
    {
        public string TypeName { get; set; }
        public Type ProvideValue(IServiceProvider serviceProvider) => ((IXamlTypeResolver)serviceProvider).Resolve(TypeName);
        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }

    public sealed class NullExtension : IMarkupExtension
    {
        public object ProvideValue(IServiceProvider serviceProvider) => null;
    }

    // Builds objects from the XAML that is embedded beside the class.
    internal static class XamlLoader
    {
        const string FormsNs = "http://xamarin.com/schemas/2014/forms";
        static readonly string[] XNs = { "http://schemas.microsoft.com/winfx/2009/xaml", "http://schemas.microsoft.com/winfx/2006/xaml" };
        static readonly Dictionary<Assembly, Dictionary<string, string>> resourcesByClass = new Dictionary<Assembly, Dictionary<string, string>>();
        static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();

        static bool IsX(XNamespace ns) => XNs.Contains(ns.NamespaceName);

        public static void Load(object view, Type callingType)
        {
            var xaml = FindXaml(callingType) ?? throw new XamlParseException($"No embedded XAML found for {callingType.FullName}");
            var root = XDocument.Parse(xaml).Root;
            var scope = NameScope.GetNameScope(view as BindableObject) ?? new NameScope();
            NameScope.SetNameScope(view as BindableObject, scope);
            var ctx = new Context { Root = view, Scope = scope, Ancestors = new List<object>() };
            Fill(view, root, ctx);
        }

        static string FindXaml(Type type)
        {
            var asm = type.Assembly;
            Dictionary<string, string> map;
            lock (resourcesByClass)
                if (!resourcesByClass.TryGetValue(asm, out map))
                {
                    resourcesByClass[asm] = map = new Dictionary<string, string>();
                    foreach (var name in asm.GetManifestResourceNames().Where(n => n.EndsWith(".xaml", StringComparison.OrdinalIgnoreCase)))
                    {
                        using (var reader = new StreamReader(asm.GetManifestResourceStream(name)))
                        {
                            var text = reader.ReadToEnd();
                            var m = Regex.Match(text, "x:Class=\"([^\"]+)\"");
                            if (m.Success && !map.ContainsKey(m.Groups[1].Value)) map[m.Groups[1].Value] = text;
                        }
                    }
                }
            return map.TryGetValue(type.FullName, out var xaml) ? xaml : null;
        }

        internal sealed class Context
        {
            public object Root;
            public INameScope Scope;
            public List<object> Ancestors;
        }

        internal static Type ResolveQualified(string qualified, XElement scope)
        {
            var parts = qualified.Split(':');
            var ns = parts.Length == 2 ? scope.GetNamespaceOfPrefix(parts[0]) : scope.GetDefaultNamespace();
            return ResolveType(ns, parts.Last(), false) ?? throw new XamlParseException($"Type {qualified} not found");
        }

        static Type ResolveType(XNamespace ns, string name, bool extension)
        {
            var key = ns.NamespaceName + "|" + name + "|" + extension;
            lock (typeCache)
            {
                if (typeCache.TryGetValue(key, out var cached)) return cached;
                var candidates = new List<string>();
                if (IsX(ns))
                {
                    var prim = new Dictionary<string, Type> { ["String"] = typeof(string), ["Int32"] = typeof(int), ["Double"] = typeof(double), ["Boolean"] = typeof(bool),
                        ["Single"] = typeof(float), ["Int64"] = typeof(long), ["Decimal"] = typeof(decimal), ["Object"] = typeof(object), ["TimeSpan"] = typeof(TimeSpan), ["Char"] = typeof(char) };
                    if (prim.TryGetValue(name, out var p)) return typeCache[key] = p;
                    candidates.Add("Xamarin.Forms.Xaml." + name + "Extension");
                    candidates.Add("Xamarin.Forms.Xaml." + name);
                }
                else if (ns.NamespaceName == FormsNs || ns == XNamespace.None)
                {
                    var spaces = new[] { "Xamarin.Forms.", "Xamarin.Forms.Xaml." };
                    if (extension) candidates.AddRange(spaces.Select(n => n + name + "Extension"));
                    candidates.AddRange(spaces.Select(n => n + name));
                }
                else if (ns.NamespaceName.StartsWith("clr-namespace:"))
                {
                    var clr = ns.NamespaceName.Substring(14).Split(';')[0];
                    if (extension) candidates.Add(clr + "." + name + "Extension");
                    candidates.Add(clr + "." + name);
                }
                var found = FindByFullName(candidates);
                typeCache[key] = found;
                return found;
            }
        }

        static bool loadedBaseDirectory;

        static Type FindByFullName(List<string> names)
        {
            for (int pass = 0; pass < 2; pass++)
            {
                foreach (var full in names)
                {
                    var plain = Regex.Replace(full, "`.*", "");
                    foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                    {
                        var t = asm.GetType(full) ?? asm.GetTypes().FirstOrDefault(x => x.FullName.StartsWith(plain + "`") && x.Namespace + "." + x.Name.Split('`')[0] == plain);
                        if (t != null) return t;
                    }
                }
                if (loadedBaseDirectory) break;
                // A package used only from XAML is not loaded yet: load what stands beside the app.
                loadedBaseDirectory = true;
                foreach (var dll in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
                    try { Assembly.LoadFrom(dll); } catch (Exception) { }
            }
            return null;
        }

        static Type ElementType(XElement el)
        {
            // An element names its type, or a markup extension without its "Extension" ending (<StaticResource Key="..."/>).
            var type = ResolveType(el.Name.Namespace, el.Name.LocalName, false) ?? ResolveType(el.Name.Namespace, el.Name.LocalName, true)
                ?? throw new XamlParseException($"Type {el.Name} not found");
            var args = el.Attributes().FirstOrDefault(a => IsX(a.Name.Namespace) && a.Name.LocalName == "TypeArguments");
            if (args != null && type.IsGenericTypeDefinition)
                type = type.MakeGenericType(args.Value.Split(',').Select(a => ResolveQualified(a.Trim(), el)).ToArray());
            return type;
        }

        static bool IsPropertyElement(XElement el) => el.Name.LocalName.Contains('.');

        // Builds an object element; a markup extension element gives its value.
        static object Build(XElement el, Context ctx, object target = null, object targetProperty = null)
        {
            var type = ElementType(el);
            if (type == typeof(DataTemplate) || type == typeof(ControlTemplate))
            {
                var content = el.Elements().FirstOrDefault(e => !IsPropertyElement(e));
                var snapshot = new Context { Root = ctx.Root, Ancestors = ctx.Ancestors.ToList() };
                Func<object> load = () =>
                {
                    var c = new Context { Root = snapshot.Root, Scope = new NameScope(), Ancestors = snapshot.Ancestors.ToList() };
                    var obj = Build(content, c);
                    NameScope.SetNameScope(obj as BindableObject, c.Scope);
                    return obj;
                };
                return type == typeof(DataTemplate) ? new DataTemplate(load) : new ControlTemplate(load);
            }
            object instance;
            var text = el.HasElements ? null : el.Value.Trim();
            var consumed = new HashSet<string>();
            if (!string.IsNullOrEmpty(text) && (type.IsValueType || type == typeof(string) || type.GetCustomAttribute<TypeConverterAttribute>() != null))
                instance = ConvertFromString(text, type, null, el);
            else
                instance = Create(type, el, ctx, consumed);
            Fill(instance, el, ctx, consumed);
            if (instance is IMarkupExtension ext)
                return ext.ProvideValue(new Internals.XamlServiceProvider { Ctx = ctx, Element = el, TargetObject = target, TargetProperty = targetProperty });
            return instance;
        }

        static object Create(Type type, XElement el, Context ctx, HashSet<string> consumed)
        {
            var argsEl = el.Elements().FirstOrDefault(e => IsX(e.Name.Namespace) && e.Name.LocalName == "Arguments");
            if (argsEl != null)
            {
                var args = argsEl.Elements().Select(e => Build(e, ctx)).ToArray();
                return Activator.CreateInstance(type, args);
            }
            if (type.GetConstructor(Type.EmptyTypes) != null || type.IsValueType) return Activator.CreateInstance(type);
            // A constructor whose parameters are named by attributes (Style's TargetType).
            foreach (var ctor in type.GetConstructors())
            {
                var ps = ctor.GetParameters();
                var attrs = ps.Select(p => el.Attributes().FirstOrDefault(a => a.Name.Namespace == XNamespace.None && string.Equals(a.Name.LocalName, p.Name, StringComparison.OrdinalIgnoreCase))).ToList();
                if (attrs.Any(a => a == null)) continue;
                foreach (var a in attrs) consumed.Add(a.Name.LocalName);
                return ctor.Invoke(ps.Select((p, i) => ConvertFromString(attrs[i].Value, p.ParameterType, null, el)).ToArray());
            }
            throw new XamlParseException($"No constructor for {type}");
        }

        static void Fill(object instance, XElement el, Context ctx, HashSet<string> consumed = null)
        {
            var name = el.Attributes().FirstOrDefault(a => IsX(a.Name.Namespace) && a.Name.LocalName == "Name")?.Value;
            if (name != null)
            {
                ctx.Scope.RegisterName(name, instance);
                if (instance is Element e && e.StyleId == null) e.StyleId = name;
            }
            ctx.Ancestors.Add(instance);
            try
            {
                foreach (var attr in el.Attributes())
                {
                    if (attr.IsNamespaceDeclaration || IsX(attr.Name.Namespace) || (consumed != null && consumed.Contains(attr.Name.LocalName))) continue;
                    if (attr.Name.Namespace != XNamespace.None && !attr.Name.LocalName.Contains('.')) continue;
                    var prefix = attr.Name.Namespace == XNamespace.None ? null : el.GetPrefixOfNamespace(attr.Name.Namespace);
                    SetMember(instance, el, prefix == null ? attr.Name.LocalName : prefix + ":" + attr.Name.LocalName, attr.Value, ctx, true);
                }
                var content = new List<object>();
                foreach (var child in el.Elements())
                {
                    if (IsX(child.Name.Namespace) && child.Name.LocalName == "Arguments") continue;
                    if (IsPropertyElement(child))
                    {
                        var member = child.Name.LocalName;
                        var owner = member.Substring(0, member.LastIndexOf('.'));
                        var ownerType = ResolveType(child.Name.Namespace, owner, false);
                        var prop = member.Substring(member.LastIndexOf('.') + 1);
                        var memberName = ownerType != null && ownerType.IsInstanceOfType(instance) ? prop : member;
                        if (!child.HasElements) { SetMember(instance, child, memberName, child.Value.Trim(), ctx, true); continue; }
                        var values = child.Elements().Select(c => (Build(c, ctx, instance, prop), Key(c))).ToList();
                        SetPropertyElement(instance, child, memberName, values, ctx);
                    }
                    else content.Add((Build(child, ctx, instance, null), Key(child)));
                }
                if (content.Count > 0) SetContent(instance, el, content.Cast<(object, string)>().ToList(), ctx);
                else if (!el.HasElements && !string.IsNullOrWhiteSpace(el.Value) && ContentPropertyOf(instance.GetType()) is string cp
                    && !(instance.GetType().IsValueType || instance is string))
                    SetMember(instance, el, cp, el.Value.Trim(), ctx, true);
            }
            finally { ctx.Ancestors.RemoveAt(ctx.Ancestors.Count - 1); }
        }

        static string Key(XElement el) => el.Attributes().FirstOrDefault(a => IsX(a.Name.Namespace) && a.Name.LocalName == "Key")?.Value;

        static string ContentPropertyOf(Type type) => type.GetCustomAttribute<ContentPropertyAttribute>(true)?.Name;

        static void SetContent(object instance, XElement el, List<(object value, string key)> values, Context ctx)
        {
            var cp = ContentPropertyOf(instance.GetType());
            if (cp != null) { SetPropertyElement(instance, el, cp, values, ctx); return; }
            foreach (var v in values) AddTo(instance, v.value, v.key);
        }

        static void SetPropertyElement(object instance, XElement el, string member, List<(object value, string key)> values, Context ctx)
        {
            var (bp, prop, _) = FindMember(instance, el, member);
            var type = bp?.ReturnType ?? prop?.PropertyType;
            object current = bp != null ? ((BindableObject)instance).GetValue(bp) : prop?.CanRead == true ? prop.GetValue(instance) : null;
            bool single = values.Count == 1 && type != null && (type.IsInstanceOfType(values[0].value) || values[0].value is IOnPlatform || values[0].value is BindingBase || values[0].value is DynamicResourceExtension);
            if (single && !(current is ResourceDictionary && !(values[0].value is ResourceDictionary)))
            {
                SetMemberValue(instance, el, member, values[0].value, ctx);
                return;
            }
            if (current == null && type != null && prop?.CanWrite == true && type.GetConstructor(Type.EmptyTypes) != null)
            {
                current = Activator.CreateInstance(type);
                prop.SetValue(instance, current);
            }
            if (current == null) throw new XamlParseException($"Cannot set {member} on {instance.GetType().Name}");
            foreach (var v in values) AddTo(current, v.value, v.key);
        }

        static void AddTo(object collection, object item, string key)
        {
            if (collection is ResourceDictionary rd)
            {
                if (key != null) rd.Add(key, item);
                else if (item is Style s) rd.Add(s);
                else if (item is ResourceDictionary merged) rd.Add(merged);
                else throw new XamlParseException("Resources need an x:Key");
                return;
            }
            if (collection is IList list) { list.Add(item); return; }
            var add = collection.GetType().GetMethods().FirstOrDefault(m => m.Name == "Add" && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(item))
                ?? throw new XamlParseException($"Cannot add {item?.GetType().Name} to {collection.GetType().Name}");
            add.Invoke(collection, new[] { item });
        }

        // Finds a member by XAML name: a bindable property (also attached, "Grid.Row"), else a CLR property, else an event.
        static (BindableProperty, PropertyInfo, EventInfo) FindMember(object instance, XElement el, string member)
        {
            var type = instance.GetType();
            var name = member;
            if (member.Contains('.'))
            {
                var owner = member.Substring(0, member.LastIndexOf('.'));
                name = member.Substring(member.LastIndexOf('.') + 1);
                var prefix = owner.Contains(':') ? owner.Split(':')[0] : null;
                type = ResolveType(prefix != null ? el.GetNamespaceOfPrefix(prefix) : el.GetDefaultNamespace(), owner.Split(':').Last(), false)
                    ?? ResolveType(el.Name.Namespace, owner, false) ?? throw new XamlParseException($"Type {owner} not found");
            }
            BindableProperty bp = null;
            for (var t = type; t != null && bp == null; t = t.BaseType)
                bp = t.GetField(name + "Property", BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly)?.GetValue(null) as BindableProperty;
            if (!(instance is BindableObject)) bp = null;
            var own = type.IsInstanceOfType(instance) || instance.GetType().IsGenericType && instance.GetType().GetGenericTypeDefinition() == type; // <OnPlatform.iOS>
            var prop = member.Contains('.') && !own ? null : Property(instance.GetType(), name);
            var evt = prop == null && bp == null ? instance.GetType().GetEvent(name) : null;
            if (bp == null && prop == null && evt == null) throw new XamlParseException($"No property, bindable property, or event found for '{member}' on {instance.GetType().Name}");
            return (bp, prop, evt);
        }

        internal static PropertyInfo Property(Type type, string name)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var p = t.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (p != null) return p;
            }
            return null;
        }

        static void SetMember(object instance, XElement el, string member, string raw, Context ctx, bool isString)
        {
            var (bp, prop, evt) = FindMember(instance, el, member);
            if (evt != null)
            {
                evt.AddEventHandler(instance, Handler(ctx.Root, raw, evt.EventHandlerType));
                return;
            }
            object value;
            if (raw.StartsWith("{}")) value = raw.Substring(2);
            else if (raw.StartsWith("{") && raw.EndsWith("}")) value = MarkupExtension(raw, el, ctx, instance, (object)bp ?? prop);
            else
            {
                var type = bp?.ReturnType ?? prop.PropertyType;
                MemberInfo conv = (MemberInfo)prop ?? bp?.DeclaringType.GetField(bp.PropertyName + "Property");
                value = ConvertFromString(raw, type, conv, el);
            }
            SetMemberValue(instance, el, member, value, ctx);
        }

        // The handler is the root's method of that name whose signature fits the event (a name may stand on several overloads).
        static Delegate Handler(object root, string name, Type handlerType)
        {
            for (var t = root.GetType(); t != null; t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly).Where(m => m.Name == name))
                {
                    var d = Delegate.CreateDelegate(handlerType, root, m, false);
                    if (d != null) return d;
                }
            throw new XamlParseException($"No method {name} with correct signature found on type {root.GetType()}");
        }

        static void SetMemberValue(object instance, XElement el, string member, object value, Context ctx)
        {
            var (bp, prop, _) = FindMember(instance, el, member);
            if (value is IOnPlatform op) value = op.Value;
            if (bp != null)
            {
                var b = (BindableObject)instance;
                if (value is BindingBase binding) b.SetBinding(bp, binding);
                else if (value is DynamicResourceExtension dyn) b.SetDynamicResource(bp, dyn.Key);
                else b.SetValue(bp, value);
                return;
            }
            if (prop.CanWrite) prop.SetValue(instance, BindingExpression.ConvertTo(value, prop.PropertyType));
            else if (prop.GetValue(instance) is object coll && !(value is string)) AddTo(coll, value, null);
            else throw new XamlParseException($"Property {member} is read-only");
        }

        // {Type positional, Name=Value, Name={Nested}}
        static object MarkupExtension(string text, XElement el, Context ctx, object target, object targetProperty)
        {
            var body = text.Substring(1, text.Length - 2).Trim();
            int sp = 0;
            while (sp < body.Length && !char.IsWhiteSpace(body[sp]) && body[sp] != ',') sp++;
            var typeName = body.Substring(0, sp);
            var rest = body.Substring(sp).Trim();
            var parts = typeName.Split(':');
            var ns = parts.Length == 2 ? el.GetNamespaceOfPrefix(parts[0]) : el.GetDefaultNamespace();
            var type = ResolveType(ns, parts.Last(), true) ?? throw new XamlParseException($"Markup extension {typeName} not found");
            var ext = Activator.CreateInstance(type);
            foreach (var arg in SplitArgs(rest))
            {
                int eq = IndexOutside(arg, '=');
                string key = eq < 0 ? ContentPropertyOf(type) : arg.Substring(0, eq).Trim();
                var val = (eq < 0 ? arg : arg.Substring(eq + 1)).Trim();
                var p = Property(type, key) ?? throw new XamlParseException($"No property {key} on {type.Name}");
                object v;
                if (val.StartsWith("{") && val.EndsWith("}") && !Regex.IsMatch(val, @"^\{\d")) v = MarkupExtension(val, el, ctx, ext, p);
                else v = ConvertFromString(val.Length > 1 && val[0] == '\'' && val[val.Length - 1] == '\'' ? val.Substring(1, val.Length - 2) : val, p.PropertyType, p, el);
                p.SetValue(ext, BindingExpression.ConvertTo(v, p.PropertyType));
            }
            return ((IMarkupExtension)ext).ProvideValue(new Internals.XamlServiceProvider { Ctx = ctx, Element = el, TargetObject = target, TargetProperty = targetProperty });
        }

        static int IndexOutside(string s, char c)
        {
            int depth = 0; bool quoted = false;
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\'') quoted = !quoted;
                else if (!quoted && s[i] == '{') depth++;
                else if (!quoted && s[i] == '}') depth--;
                else if (!quoted && depth == 0 && s[i] == c) return i;
            }
            return -1;
        }

        static IEnumerable<string> SplitArgs(string s)
        {
            while (s.Length > 0)
            {
                int comma = IndexOutside(s, ',');
                var part = comma < 0 ? s : s.Substring(0, comma);
                if (part.Trim().Length > 0) yield return part.Trim();
                s = comma < 0 ? "" : s.Substring(comma + 1);
            }
        }

        // Turns attribute text into a value of the given type: type converters first, then enums, primitives and implicit operators.
        internal static object ConvertFromString(string s, Type type, MemberInfo member, XElement el)
        {
            var conv = member?.GetCustomAttribute<TypeConverterAttribute>()?.Type;
            if (conv != null) return ((TypeConverter)Activator.CreateInstance(conv)).ConvertFromInvariantString(s);
            if (type == typeof(string) || type == typeof(object)) return s;
            type = Nullable.GetUnderlyingType(type) ?? type;
            conv = type.GetCustomAttribute<TypeConverterAttribute>(true)?.Type;
            if (conv != null) return ((TypeConverter)Activator.CreateInstance(conv)).ConvertFromInvariantString(s);
            if (type.IsEnum)
            {
                long v = 0;
                foreach (var part in s.Split(',', '|')) v |= Convert.ToInt64(Enum.Parse(type, part.Trim().Split('.').Last(), true));
                return Enum.ToObject(type, v);
            }
            if (type == typeof(Type)) return el != null ? ResolveQualified(s, el) : Type.GetType(s);
            if (type == typeof(bool)) return bool.Parse(s);
            if (type == typeof(TimeSpan)) return TimeSpan.Parse(s, CultureInfo.InvariantCulture);
            if (type == typeof(Uri)) return new Uri(s, UriKind.RelativeOrAbsolute);
            if (typeof(IConvertible).IsAssignableFrom(type) && type.IsPrimitive || type == typeof(decimal)) return Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
            var op = type.GetMethod("op_Implicit", new[] { typeof(string) });
            if (op != null && op.ReturnType == type) return op.Invoke(null, new object[] { s });
            if (type == typeof(BindableProperty)) return s;
            throw new XamlParseException($"Cannot convert \"{s}\" into {type}");
        }
    }

    internal interface IOnPlatform { object Value { get; } }
}

namespace Xamarin.Forms.Xaml.Internals
{
    using System.Xml.Linq;
    using Xamarin.Forms.Internals;

    // What markup extensions are handed: the target, the root, type resolution and resource lookup.
    public sealed class XamlServiceProvider : IServiceProvider, IProvideValueTarget, IRootObjectProvider, IXamlTypeResolver
    {
        internal XamlLoader.Context Ctx; internal XElement Element; public object TargetObject { get; set; } public object TargetProperty { get; set; }
        public object RootObject => Ctx.Root;
        public object GetService(Type serviceType) => serviceType.IsInstanceOfType(this) ? this : null;
        public Type Resolve(string qualifiedTypeName, IServiceProvider serviceProvider = null) => XamlLoader.ResolveQualified(qualifiedTypeName, Element);
        internal INameScope Scope => Ctx.Scope;

        internal bool TryFindResource(string key, out object value)
        {
            for (int i = Ctx.Ancestors.Count - 1; i >= 0; i--)
            {
                var res = Ctx.Ancestors[i] is VisualElement ve ? ve.resources : Ctx.Ancestors[i] as ResourceDictionary;
                if (res != null && res.TryGetValue(key, out value)) return true;
            }
            value = null;
            return false;
        }
    }
}

namespace Xamarin.Forms
{
    using Xamarin.Forms.Xaml;

    [ContentProperty(nameof(Platforms))]
    public class OnPlatform<T> : IOnPlatform
    {
        public T Android { get; set; }
        public T iOS { get; set; }
        public T Default { get; set; }
        public IList<On> Platforms { get; } = new List<On>();
        object IOnPlatform.Value => (T)this;
        public static implicit operator T(OnPlatform<T> onPlatform)
        {
            var on = onPlatform.Platforms.FirstOrDefault(p => p.Platform.Contains(Device.RuntimePlatform));
            if (on != null) return (T)BindingExpression.ConvertTo(on.Value, typeof(T));
            // When no On entry names the running platform, this stub returns Android whenever it
            // is non-null, whatever the platform, and never returns iOS. Xamarin.Forms picks the
            // value for the current platform before it falls back to Default.
            return onPlatform.Android != null ? onPlatform.Android : onPlatform.Default;
        }
    }

    public sealed class On
    {
        public IList<string> Platform { get; set; } = new List<string>();
        public object Value { get; set; }
    }

    public sealed class OnPlatformExtension : IMarkupExtension
    {
        public object Default { get; set; }
        public object Android { get; set; }
        public object iOS { get; set; }
        public IValueConverter Converter { get; set; }
        public object ConverterParameter { get; set; }
        public object ProvideValue(IServiceProvider serviceProvider)
        {
            // This stub always takes Android, or Default when Android is null, whatever
            // Device.RuntimePlatform says, and iOS is never used. Xamarin.Forms chooses the
            // property that matches the running platform and uses Default only when that one is
            // unset.
            var value = Android ?? Default;
            var pvt = serviceProvider?.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget;
            var type = (pvt?.TargetProperty as BindableProperty)?.ReturnType ?? (pvt?.TargetProperty as PropertyInfo)?.PropertyType ?? typeof(object);
            if (Converter != null) return Converter.Convert(value, type, ConverterParameter, CultureInfo.CurrentUICulture);
            return BindingExpression.ConvertTo(value, type);
        }
    }

    // {ConstraintExpression Type=RelativeToParent, Property=Width, Factor=0.5, Constant=0}
    public sealed class ConstraintExpression : IMarkupExtension<Constraint>
    {
        public ConstraintType Type { get; set; }
        public string Property { get; set; }
        public double Factor { get; set; }
        public double Constant { get; set; }
        public string ElementName { get; set; }

        public Constraint ProvideValue(IServiceProvider serviceProvider)
        {
            switch (Type)
            {
                case ConstraintType.RelativeToParent:
                    return Constraint.RelativeToParent(p => Read(p) * Factor + Constant);
                case ConstraintType.RelativeToView:
                    var view = (serviceProvider as Xaml.Internals.XamlServiceProvider)?.Scope?.FindByName(ElementName) as View;
                    return Constraint.RelativeToView(view, (p, v) => Read(v) * Factor + Constant);
                default:
                    return Constraint.Constant(Constant);
            }
        }

        double Read(VisualElement e) => e == null || Property == null ? 0 : Convert.ToDouble(XamlLoader.Property(e.GetType(), Property)?.GetValue(e) ?? 0.0);
        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }
}
