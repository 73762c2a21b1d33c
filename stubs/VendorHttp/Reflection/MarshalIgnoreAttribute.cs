// Stands in for the vendor HTTP framework's reflection-client body exclusion attribute (Autodesk.Http.Reflection).
using System;

namespace Autodesk.Http.Reflection
{
    /// <summary>
    /// The request property is left out of the body (it may still fill a route placeholder).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class MarshalIgnoreAttribute : Attribute
    {
    }
}
