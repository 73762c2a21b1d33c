// Stand-in for the CAD host's data-model API: Definition, a parameter's name.
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Definition
    {
        public Definition(string name) => Name = name;

        public string Name { get; }

        /// <summary>The spec of the values; the stand-in knows only the storage kind.</summary>
        public ForgeTypeId GetDataType() => DataType ?? new ForgeTypeId("");

        internal ForgeTypeId DataType { get; set; }

        /// <summary>The group the parameter shows under in the properties palette.</summary>
        public ForgeTypeId GetGroupTypeId() => new ForgeTypeId("autodesk.parameter.group:data-1.0.0");
    }

    /// <summary>The definition of a built-in or project parameter.</summary>
    public class InternalDefinition : Definition
    {
        public InternalDefinition(string name, BuiltInParameter builtInParameter) : base(name) => BuiltInParameter = builtInParameter;

        public BuiltInParameter BuiltInParameter { get; }

        public ElementId Id => new ElementId(BuiltInParameter);

        /// <summary>The definition of the parameter with the given id on any element of the document; null when none has it.</summary>
        public static InternalDefinition GetParamDef(Document document, ElementId parameterId) =>
            document.Elements.SelectMany(e => e.GetOrderedParameters()).FirstOrDefault(p => p.Id == parameterId)?.Definition as InternalDefinition;

        /// <summary>The value as the document shows it (internal units, invariant culture).</summary>
        public string FormatStringOfDouble(Document document, double value, FormatOptions options) =>
            value.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture);

        /// <summary>Reads a value typed in the document's units; false with a message when the text is no number.</summary>
        public bool ScanStringOfDouble(Document document, string text, FormatOptions options, out double value, out string message)
        {
            bool ok = double.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value);
            message = ok ? "" : "The value is not a number.";
            return ok;
        }

        /// <summary>Shown in the properties palette.</summary>
        public bool Visible { get; set; } = true;

        /// <summary>A built-in parameter's id by its name; a project parameter's is local to the model.</summary>
        public ForgeTypeId GetTypeId() => BuiltInParameter != BuiltInParameter.INVALID
            ? new ForgeTypeId("autodesk.revit.parameter:" + BuiltInParameter.ToString().ToLowerInvariant() + "-1.0.0")
            : new ForgeTypeId("revit.local." + Name.Replace(' ', '_') + "-1.0.0");
    }
}
