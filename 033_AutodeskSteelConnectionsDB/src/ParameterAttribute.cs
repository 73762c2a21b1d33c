using System;

namespace Autodesk.SteelConnectionsDB
{
    /// <summary>
    /// Create custom attributes for Steel connections code
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    class ParameterAttribute : System.Attribute
    {
        /// <summary>
        /// Records the Revit built-in parameter tied to the marked method; only methods can carry
        /// this attribute.
        /// </summary>
        public ParameterAttribute(Autodesk.Revit.DB.BuiltInParameter id)
        {
            Id = id;
        }

        public Autodesk.Revit.DB.BuiltInParameter Id { get; set; }
    }
}
