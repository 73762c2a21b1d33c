// Stand-in for the CAD host's managed proxy layer: ElementIdProxy, the proxy side of an element id (a plain value).
using System;

namespace Autodesk.Revit.Proxy.DB;

public sealed class ElementIdProxy : IEquatable<ElementIdProxy>
{
    public ElementIdProxy(long value)
    {
        Value = value;
    }

    public long Value { get; }

    /// <summary>The proxy of a native id value, as a public id hands it over.</summary>
    public static implicit operator ElementIdProxy(long value) => new ElementIdProxy(value);

    public bool Equals(ElementIdProxy other) => other is not null && other.Value == Value;

    public override bool Equals(object obj) => Equals(obj as ElementIdProxy);

    public override int GetHashCode() => Value.GetHashCode();

    public override string ToString() => Value.ToString();
}
