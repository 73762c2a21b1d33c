// Stands in for the vendor HTTP framework's reflection-client body target attribute (Autodesk.Http.Reflection).
using System;

namespace Autodesk.Http.Reflection
{
    /// <summary>
    /// The property is the whole body: a request sends its value as the body, a response reads the
    /// body into it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class MarshalTargetAttribute : Attribute
    {
    }
}
