// Stand-in for the visual-programming host's node types: DSFunction, the node that calls a function of a node library.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Text.Json;
using Autodesk.DesignScript.Runtime;

namespace Dynamo.Graph.Nodes.ZeroTouch
{
    /// <summary>
    /// "FunctionSignature": "LIBRARY.dll:Namespace.Class.Method" (text after '@' names the parameter types and is not
    /// needed): calls that public static method with the values at its input ports, in parameter order; parameters past
    /// the ports take their defaults. The library is loaded from the graph's folder into the evaluator's load context,
    /// which then resolves the library's own dependencies from that folder. Values are converted to the parameter types:
    /// a list parameter takes a list, a single value, or text of comma-separated items; an element of the CAD host takes
    /// an element id (the graph's selection), as the host link wraps it; a category takes its built-in name. A function
    /// with several named results has an output port per name, in the order it names them.
    /// </summary>
    public class DSFunction : NodeModel
    {
        private static readonly Dictionary<string, Assembly> Libraries = new Dictionary<string, Assembly>(StringComparer.OrdinalIgnoreCase);

        private string[] _resultNames;

        public string FunctionSignature { get; set; }

        /// <summary>The folder of the graph file, where the library is looked for.</summary>
        internal string GraphFolder { get; set; }

        protected internal override void Load(JsonElement node) => FunctionSignature = node.GetProperty("FunctionSignature").GetString();

        protected internal override object Evaluate(IList<object> inputs)
        {
            var signature = FunctionSignature.Split('@')[0];
            var split = signature.LastIndexOf(':');
            var name = signature.Substring(split + 1);
            var type = Library(Path.Combine(GraphFolder ?? "", signature.Substring(0, split))).GetType(name.Substring(0, name.LastIndexOf('.')), true);
            var method = type.GetMethods(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(m => m.Name == name.Substring(name.LastIndexOf('.') + 1) && m.GetParameters().Length >= inputs.Count && m.GetParameters().Skip(inputs.Count).All(p => p.HasDefaultValue))
                ?? throw new MissingMethodException(type.FullName, name);
            _resultNames = method.GetCustomAttribute<MultiReturnAttribute>()?.Values.ToArray();
            var arguments = method.GetParameters().Select((p, i) => i < inputs.Count ? ConvertTo(inputs[i], p.ParameterType) : p.DefaultValue).ToArray();
            try
            {
                return method.Invoke(null, arguments);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                throw e.InnerException;
            }
        }

        /// <summary>The result named at the port of a function with several results; else the value.</summary>
        protected internal override object OutputValue(int port) =>
            _resultNames != null && CachedValue?.Data is IDictionary results ? results[_resultNames[port]] : base.OutputValue(port);

        private static Assembly Library(string path)
        {
            path = Path.GetFullPath(path);
            lock (Libraries)
            {
                if (Libraries.TryGetValue(path, out var loaded))
                    return loaded;
                var context = AssemblyLoadContext.GetLoadContext(typeof(DSFunction).Assembly);
                var folder = Path.GetDirectoryName(path);
                context.Resolving += (c, name) => File.Exists(Path.Combine(folder, name.Name + ".dll")) ? c.LoadFromAssemblyPath(Path.Combine(folder, name.Name + ".dll")) : null;
                return Libraries[path] = context.LoadFromAssemblyName(new AssemblyName(Path.GetFileNameWithoutExtension(path)));
            }
        }

        private static object ConvertTo(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value))
                return value;
            var itemType = type.IsGenericType && typeof(IEnumerable).IsAssignableFrom(type) ? type.GetGenericArguments()[0] : null;
            if (itemType != null)
            {
                var items = value is string text ? text.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries) : value as IEnumerable ?? new[] { value };
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(itemType));
                foreach (var item in items)
                    list.Add(ConvertTo(item, itemType));
                return type.IsInstanceOfType(list) ? list : Activator.CreateInstance(type, list);
            }
            if (typeof(Revit.Elements.Element).IsAssignableFrom(type))
                return Revit.Elements.ElementSelector.ByElementId(Convert.ToInt64(value, CultureInfo.InvariantCulture));
            if (type == typeof(Revit.Elements.Category))
                return Revit.Elements.Category.ByName(value.ToString());
            return Convert.ChangeType(value, Nullable.GetUnderlyingType(type) ?? type, CultureInfo.InvariantCulture);
        }
    }
}
