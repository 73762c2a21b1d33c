// Stands in for the vendor HTTP framework's reflection-client header attribute (Autodesk.Http.Reflection).
using System;

namespace Autodesk.Http.Reflection
{
    /// <summary>
    /// The request property is sent as the named header, not in the body.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class MarshalHeaderAttribute : Attribute
    {
        public string HeaderName { get; set; }
    }
}
