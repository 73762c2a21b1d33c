// Stand-in for the CAD host's data-model API: ElementId.
using System;

namespace Autodesk.Revit.DB
{
    public class ElementId : IEquatable<ElementId>, IComparable<ElementId>
    {
        public ElementId(long id) => Value = id;

        public ElementId(BuiltInCategory category) : this((long)category)
        {
        }

        public ElementId(BuiltInParameter parameter) : this((long)parameter)
        {
        }

        public static ElementId InvalidElementId => new ElementId(-1L);

        public long Value { get; }

        public bool IsInvalid() => Value == -1;

        /// <summary>The native id this stands for: its value, which the proxy side takes as it is.</summary>
        public dynamic getProxy() => Value;

        public bool Equals(ElementId other) => other is not null && other.Value == Value;

        public override bool Equals(object obj) => Equals(obj as ElementId);

        public override int GetHashCode() => Value.GetHashCode();

        public int CompareTo(ElementId other) => other is null ? 1 : Value.CompareTo(other.Value);

        public override string ToString() => Value.ToString();

        public static bool operator ==(ElementId a, ElementId b) => a is null ? b is null : a.Equals(b);

        public static bool operator !=(ElementId a, ElementId b) => !(a == b);

        public static bool operator <(ElementId a, ElementId b) => a.Value < b.Value;

        public static bool operator >(ElementId a, ElementId b) => a.Value > b.Value;

        public static bool operator <=(ElementId a, ElementId b) => a.Value <= b.Value;

        public static bool operator >=(ElementId a, ElementId b) => a.Value >= b.Value;

        public ElementId(ElementId other) : this(other.Value)
        {
        }

        /// <summary>Reads an id written by ToString.</summary>
        public static ElementId Parse(string text) => TryParse(text, out ElementId id) ? id
            : throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "The text is not an element id.", "text");

        /// <summary>Reads an id written by ToString; false (and the invalid id) for anything else.</summary>
        public static bool TryParse(string text, out ElementId id)
        {
            bool ok = long.TryParse(text, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out long value);
            id = ok ? new ElementId(value) : InvalidElementId;
            return ok;
        }
    }
}
