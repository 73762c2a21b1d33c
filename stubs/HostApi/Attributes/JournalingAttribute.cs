// Stand-in for the CAD host's data-model API: JournalingAttribute, an add-in class's journaling mode.
using System;

namespace Autodesk.Revit.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class JournalingAttribute : Attribute
    {
        public JournalingAttribute(JournalingMode mode) => Mode = mode;

        public JournalingMode Mode { get; }
    }
}
