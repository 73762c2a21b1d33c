// Stand-in for the CAD host's managed proxy layer: LocationPointImpl, a point location read through an element's location proxy.
namespace Autodesk.Revit.Proxy.DB;

public class LocationPointImpl
{
    public LocationPointImpl(LocationProxy location)
    {
        Location = location;
    }

    public LocationProxy Location { get; }
}
