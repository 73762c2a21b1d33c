/*
 * Defines a LocationPointImpl subclass that adds nothing; its constructor passes the LocationProxy
 * straight to the base.
 */
using Autodesk.Revit.Proxy.DB;

namespace Autodesk.Revit.Proxy.DB
{
    internal class LocationPointImplFamilyInstance : LocationPointImpl
    {
        public LocationPointImplFamilyInstance(LocationProxy pLocation) : base(pLocation)
        {
        }
    }
}
