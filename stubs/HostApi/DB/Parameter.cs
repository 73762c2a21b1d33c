// Stand-in for the CAD host's data-model API: Parameter, one value of an element.
namespace Autodesk.Revit.DB
{
    public class Parameter : APIObject
    {
        internal object m_value;

        /// <summary>A parameter holding an int, double, string or ElementId; its storage type follows the value.</summary>
        public Parameter(string name, object value, BuiltInParameter builtIn = BuiltInParameter.INVALID)
        {
            Definition = new InternalDefinition(name, builtIn);
            Id = new ElementId(builtIn);
            m_value = value;
            StorageType = value switch
            {
                int => StorageType.Integer,
                double => StorageType.Double,
                string => StorageType.String,
                ElementId => StorageType.ElementId,
                _ => StorageType.None
            };
            Definition.DataType = value switch
            {
                int => new ForgeTypeId("autodesk.spec:spec.int64-2.0.0"),
                double => SpecTypeId.Number,
                string => new ForgeTypeId("autodesk.spec:spec.string-2.0.0"),
                _ => null
            };
        }

        public Definition Definition { get; }

        public ElementId Id { get; }

        public StorageType StorageType { get; }

        public Element Element { get; internal set; }

        public bool HasValue => m_value != null;

        /// <summary>The shared parameter's Guid; empty for a built-in or project parameter.</summary>
        public System.Guid GUID { get; set; }

        public bool IsShared => GUID != System.Guid.Empty;

        public bool IsReadOnly { get; set; }

        public ForgeTypeId GetTypeId() => (Definition as InternalDefinition)?.GetTypeId() ?? new ForgeTypeId("");

        public bool isBuiltInParameter() => ParameterUtils.IsBuiltInParameter(Id);

        /// <summary>The value in the spec's storage unit: lengths in metres, other numbers as they are.</summary>
        public double AsDoubleInForgeStorageUnit() => Definition.GetDataType().Equals(SpecTypeId.Length) ? AsDouble() * 0.3048 : AsDouble();

        /// <summary>The value as the user sees it: numbers in invariant form, an element id as the element's name.</summary>
        public string AsValueString() => m_value switch
        {
            double d => d.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture),
            int i => i.ToString(System.Globalization.CultureInfo.InvariantCulture),
            ElementId id => Element?.Document?.GetElement(id)?.Name ?? id.ToString(),
            _ => m_value as string
        };

        public int AsInteger() => m_value is int i ? i : 0;

        /// <summary>A model file's whole number is an integer: it reads as a double too.</summary>
        public double AsDouble() => m_value is double d ? d : m_value is int i ? i : 0.0;

        public string AsString() => m_value as string;

        public ElementId AsElementId() => m_value as ElementId ?? ElementId.InvalidElementId;

        /// <summary>A number with an optional unit symbol ("25 mm"), converted to internal units; text is set as it is.</summary>
        public bool SetValueString(string valueString)
        {
            if (StorageType == StorageType.String) return Set(valueString);
            if (!ValueStrings.TryParse(valueString, out double value)) return false;
            return StorageType == StorageType.Integer ? Set((int)System.Math.Round(value)) : Set(value);
        }

        public bool Set(int value) => SetValue(StorageType.Integer, value);

        public bool Set(double value) => SetValue(StorageType.Double, value);

        public bool Set(string value) => SetValue(StorageType.String, value);

        public bool Set(ElementId value) => SetValue(StorageType.ElementId, value);

        private bool SetValue(StorageType type, object value)
        {
            if (type != StorageType)
            {
                return false;
            }

            object old = m_value;
            Element?.Modify(() => m_value = old);
            m_value = value;
            return true;
        }
    }
}
