/*
 * Wraps a native element id with value equality, so separate wrappers around the same id compare
 * equal and hash alike.
 */
using Autodesk.FCC.Abstractions;
using Autodesk.Revit.DB;

namespace Autodesk.FCC.RevitAdapter
{
    /// <summary>
    /// Revit-native wrapper for generic <see cref="IElementId"/>.
    /// </summary>
    public class ElementIdAdapter : IElementId
    {
        private readonly ElementId _elementId;

        public ElementIdAdapter(ElementId elementId)
        {
            _elementId = elementId;
        }

        /// <summary>
        /// True only for Revit's InvalidElementId sentinel.
        /// </summary>
        public bool IsInvalid => _elementId == ElementId.InvalidElementId;

        internal ElementId NativeId => _elementId;

        public override bool Equals(object? obj)
        {
            // Any object that is not an ElementIdAdapter, null included, compares unequal.
            return obj is ElementIdAdapter other && _elementId == other._elementId;
        }

        public override int GetHashCode()
        {
            return _elementId.GetHashCode();
        }
    }
}
