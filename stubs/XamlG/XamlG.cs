// Stand-in for Xamarin.Forms' XamlG build step: generates the x:Name fields and InitializeComponent() of each .xaml code-behind class.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using Microsoft.CodeAnalysis.Text;

namespace XamlG
{
    [Generator(LanguageNames.CSharp)]
    public sealed class XamlGenerator : IIncrementalGenerator
    {
        const string FormsNs = "http://xamarin.com/schemas/2014/forms";
        const string XNs2009 = "http://schemas.microsoft.com/winfx/2009/xaml";
        const string XNs2006 = "http://schemas.microsoft.com/winfx/2006/xaml";

        static readonly DiagnosticDescriptor BadXml = new DiagnosticDescriptor(
            "XAMLG001", "Malformed XAML", "'{0}' is not well-formed XML and was skipped: {1}",
            "XamlG", DiagnosticSeverity.Warning, true);
        static readonly DiagnosticDescriptor DuplicateClass = new DiagnosticDescriptor(
            "XAMLG002", "Duplicate x:Class", "'{0}' names x:Class '{1}', already handled for '{2}'; skipped",
            "XamlG", DiagnosticSeverity.Warning, true);
        static readonly DiagnosticDescriptor UnknownType = new DiagnosticDescriptor(
            "XAMLG003", "Unknown element type", "'{0}': cannot map the type of x:Name '{1}' (namespace '{2}'); no field generated",
            "XamlG", DiagnosticSeverity.Warning, true);
        static readonly DiagnosticDescriptor NotPartial = new DiagnosticDescriptor(
            "XAMLG004", "Class not partial", "'{0}': class '{1}' is not declared partial; nothing generated",
            "XamlG", DiagnosticSeverity.Warning, true);

        static readonly Dictionary<string, string> XTypes = new Dictionary<string, string>
        {
            ["Object"] = "object", ["String"] = "string", ["Boolean"] = "bool", ["Char"] = "char",
            ["Byte"] = "byte", ["Int16"] = "short", ["Int32"] = "int", ["Int64"] = "long",
            ["Single"] = "float", ["Double"] = "double", ["Decimal"] = "decimal",
            ["TimeSpan"] = "global::System.TimeSpan", ["Uri"] = "global::System.Uri",
        };

        sealed class NamedField
        {
            public string Name, Type, Modifier;
        }

        public void Initialize(IncrementalGeneratorInitializationContext context)
        {
            var xamlFiles = context.AdditionalTextsProvider
                .Where(f => f.Path.EndsWith(".xaml", StringComparison.OrdinalIgnoreCase))
                .Select((f, ct) => (Path: f.Path, Text: f.GetText(ct)?.ToString() ?? ""))
                .Collect();
            context.RegisterSourceOutput(xamlFiles.Combine(context.CompilationProvider),
                (spc, input) => Execute(spc, input.Left, input.Right));
        }

        static void Execute(SourceProductionContext spc, IEnumerable<(string Path, string Text)> files, Compilation compilation)
        {
            var handled = new Dictionary<string, string>(StringComparer.Ordinal);
            foreach (var file in files.OrderBy(f => f.Path, StringComparer.Ordinal))
            {
                spc.CancellationToken.ThrowIfCancellationRequested();
                XDocument doc;
                try
                {
                    doc = XDocument.Parse(file.Text, LoadOptions.SetLineInfo);
                }
                catch (XmlException e)
                {
                    var pos = new LinePosition(Math.Max(e.LineNumber - 1, 0), Math.Max(e.LinePosition - 1, 0));
                    spc.ReportDiagnostic(Diagnostic.Create(BadXml,
                        Location.Create(file.Path, default, new LinePositionSpan(pos, pos)), file.Path, e.Message));
                    continue;
                }

                var root = doc.Root;
                var className = XAttr(root, "Class")?.Trim();
                if (string.IsNullOrEmpty(className))
                    continue;
                if (handled.TryGetValue(className, out var firstPath))
                {
                    spc.ReportDiagnostic(Diagnostic.Create(DuplicateClass, FileLocation(file.Path, root), file.Path, className, firstPath));
                    continue;
                }
                handled[className] = file.Path;

                var type = compilation.Assembly.GetTypeByMetadataName(className);
                if (type == null || !type.Locations.Any(l => l.IsInSource))
                    continue; // code-behind not part of the build
                if (type.GetMembers("InitializeComponent").OfType<IMethodSymbol>().Any(m => m.Locations.Any(l => l.IsInSource)))
                    continue; // class builds its layout by hand
                var declarations = type.DeclaringSyntaxReferences.Select(r => r.GetSyntax(spc.CancellationToken)).OfType<TypeDeclarationSyntax>().ToList();
                if (declarations.Any(d => !d.Modifiers.Any(m => m.IsKind(SyntaxKind.PartialKeyword))))
                {
                    spc.ReportDiagnostic(Diagnostic.Create(NotPartial, FileLocation(file.Path, root), file.Path, className));
                    continue;
                }

                var fields = new List<NamedField>();
                CollectNames(spc, file.Path, root, type, fields);
                spc.AddSource(className + ".xaml.g.cs", Render(className, fields));
            }
        }

        static void CollectNames(SourceProductionContext spc, string path, XElement element, INamedTypeSymbol type, List<NamedField> fields)
        {
            var local = element.Name.LocalName;
            if (local.Contains('.'))
            {
                // property element: not an object, but its children may be
            }
            else
            {
                var name = XAttr(element, "Name")?.Trim();
                if (!string.IsNullOrEmpty(name) && !fields.Any(f => f.Name == name) && type.GetMembers(name).IsEmpty)
                {
                    var typeName = MapType(element, element.Name.NamespaceName, local);
                    var args = XAttr(element, "TypeArguments");
                    if (typeName != null && !string.IsNullOrWhiteSpace(args))
                    {
                        var mapped = args.Split(',').Select(a => MapPrefixed(element, a.Trim())).ToList();
                        typeName = mapped.Contains(null) ? null : typeName + "<" + string.Join(", ", mapped) + ">";
                    }
                    if (typeName == null)
                        spc.ReportDiagnostic(Diagnostic.Create(UnknownType, FileLocation(path, element), path, name, element.Name.NamespaceName));
                    else
                        fields.Add(new NamedField { Name = name, Type = typeName, Modifier = Modifier(XAttr(element, "FieldModifier")) });
                }
                if (local == "DataTemplate" || local == "ControlTemplate")
                    return; // names below live in another name scope
            }
            foreach (var child in element.Elements())
                CollectNames(spc, path, child, type, fields);
        }

        // "prefix:Type" (or "Type" in the default namespace), resolved against the element's xmlns declarations.
        static string MapPrefixed(XElement context, string qualified)
        {
            var colon = qualified.IndexOf(':');
            var prefix = colon < 0 ? "" : qualified.Substring(0, colon);
            var ns = colon < 0 ? context.GetDefaultNamespace() : context.GetNamespaceOfPrefix(prefix);
            return ns == null ? null : MapType(context, ns.NamespaceName, qualified.Substring(colon + 1));
        }

        static string MapType(XElement context, string ns, string local)
        {
            if (ns == FormsNs)
                return "global::Xamarin.Forms." + local;
            if (ns == XNs2009 || ns == XNs2006)
                return XTypes.TryGetValue(local, out var t) ? t : null;
            if (ns.StartsWith("clr-namespace:", StringComparison.Ordinal) || ns.StartsWith("using:", StringComparison.Ordinal))
            {
                var clr = ns.Substring(ns.IndexOf(':') + 1).Split(';')[0].Trim();
                return "global::" + (clr.Length == 0 ? "" : clr + ".") + local;
            }
            return null;
        }

        static string Modifier(string value)
        {
            switch (value?.Trim().ToLowerInvariant())
            {
                case "public": return "public";
                case "internal": case "notpublic": return "internal";
                case "protected": return "protected";
                default: return "private";
            }
        }

        static string XAttr(XElement element, string name) =>
            (string)element.Attribute(XName.Get(name, XNs2009)) ?? (string)element.Attribute(XName.Get(name, XNs2006));

        static Location FileLocation(string path, XElement element)
        {
            var info = (IXmlLineInfo)element;
            var pos = info.HasLineInfo() ? new LinePosition(info.LineNumber - 1, Math.Max(info.LinePosition - 1, 0)) : default;
            return Location.Create(path, default, new LinePositionSpan(pos, pos));
        }

        static string Identifier(string name) =>
            SyntaxFacts.GetKeywordKind(name) != SyntaxKind.None ? "@" + name : name;

        static string Render(string className, List<NamedField> fields)
        {
            var dot = className.LastIndexOf('.');
            var ns = dot < 0 ? null : className.Substring(0, dot);
            var simple = Identifier(className.Substring(dot + 1));
            const string attr = "[global::System.CodeDom.Compiler.GeneratedCode(\"XamlG\", \"1.0\")]";
            var indent = ns == null ? "" : "    ";
            var sb = new StringBuilder();
            sb.AppendLine("// <auto-generated>Generated by XamlG from " + className + " XAML.</auto-generated>");
            sb.AppendLine("#nullable disable");
            sb.AppendLine("#pragma warning disable");
            if (ns != null)
                sb.AppendLine("namespace " + string.Join(".", ns.Split('.').Select(Identifier))).AppendLine("{");
            sb.AppendLine(indent + "partial class " + simple).AppendLine(indent + "{");
            foreach (var f in fields)
            {
                sb.AppendLine(indent + "    " + attr);
                sb.AppendLine(indent + "    " + f.Modifier + " " + f.Type + " " + Identifier(f.Name) + ";");
                sb.AppendLine();
            }
            sb.AppendLine(indent + "    " + attr);
            sb.AppendLine(indent + "    private void InitializeComponent()").AppendLine(indent + "    {");
            sb.AppendLine(indent + "        global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(" + simple + "));");
            foreach (var f in fields)
                sb.AppendLine(indent + "        " + Identifier(f.Name) + " = global::Xamarin.Forms.NameScopeExtensions.FindByName<" + f.Type + ">(this, \"" + f.Name + "\");");
            sb.AppendLine(indent + "    }").AppendLine(indent + "}");
            if (ns != null)
                sb.AppendLine("}");
            return sb.ToString();
        }
    }
}
