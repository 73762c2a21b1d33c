/*
 * Base for helpers that return an element's actual location as Dynamo geometry. The constructor
 * keeps the Dynamo element and also its wrapped Revit element cast to T, which is null when the
 * element is null or of another type. Document reads the current document on every access.
 */
using Autodesk.DesignScript.Geometry;
using RevitServices.Persistence;

namespace DynamoRevitExtensionsTeltaLia.DynHelpers.ActualLocationHelpers
{
    public abstract class ActualLocationHelper<T> where T : Autodesk.Revit.DB.Element
    {
        private readonly Revit.Elements.Element _element = null;
        private T _elementRvt = null;

        protected ActualLocationHelper(Revit.Elements.Element element)
        {
            _element = element;
            _elementRvt = element?.InternalElement as T;
        }

        public Revit.Elements.Element Element => _element;
        public T RVTElement => _elementRvt;

        public static Autodesk.Revit.DB.Document Document => DocumentManager.Instance.CurrentDBDocument;

        public abstract Geometry GetActualLocation(out LocationError error, out string exceptionMessage);

        public abstract bool HasActualLocation();
    }
}
