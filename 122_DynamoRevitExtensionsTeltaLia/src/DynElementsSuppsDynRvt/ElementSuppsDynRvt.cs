using System;
using Autodesk.DesignScript.Geometry;
using Autodesk.Revit.DB;
using DynamoRevitExtensionsTeltaLia.DynHelpers.ActualLocationHelpers;

namespace DynamoRevitExtensionsTeltaLia.DynElementsSuppsDynRvt
{
    /// <summary>
    /// A graph element's supplements: whether it is an in-place model, and its actual
    /// (analytical) location through the helper of its kind.
    /// </summary>
    public class ElementSuppsDynRvt
    {
        internal delegate Geometry Locate(out LocationError error, out string exceptionMessage);

        private readonly Revit.Elements.Element _element;
        private readonly Locate _locate;
        private readonly Func<bool> _hasLocation;

        internal ElementSuppsDynRvt(Revit.Elements.Element element, Locate locate = null, Func<bool> hasLocation = null)
        {
            _element = element;
            _locate = locate;
            _hasLocation = hasLocation;
        }

        /// <summary>An instance of a family modelled in place.</summary>
        public bool IsInPlaceModel()
        {
            return (_element?.InternalElement as FamilyInstance)?.Symbol?.Family?.IsInPlace == true;
        }

        public Geometry GetActualLocation(ref LocationError error, ref string exceptionMessage)
        {
            if (_locate == null)
                throw new NotSupportedException("Element not supported.");
            return _locate(out error, out exceptionMessage);
        }

        public bool HasActualLocation()
        {
            return _hasLocation != null && _hasLocation();
        }
    }
}
