/*
 * Holds a native element filter so abstraction code can pass it around.
 * FilteredElementCollectorAdapter.WherePasses accepts only this type and reads NativeFilter back
 * out.
 */
using Autodesk.FCC.Abstractions;
using Autodesk.Revit.DB;

namespace Autodesk.FCC.RevitAdapter
{
    /// <summary>
    /// Revit-native wrapper for generic <see cref="IElementFilter"/>.
    /// </summary>
    public class ElementFilterAdapter : IElementFilter
    {
        internal Autodesk.Revit.DB.ElementFilter NativeFilter { get; }

        public ElementFilterAdapter(Autodesk.Revit.DB.ElementFilter filter)
        {
            NativeFilter = filter;
        }
    }
}
