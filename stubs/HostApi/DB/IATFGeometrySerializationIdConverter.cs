// Stand-in for the CAD host's interface through which geometry serialization names the elements it refers to.
namespace Autodesk.Revit.DB
{
    public interface IATFGeometrySerializationIdConverter
    {
        string GetExternalId(ElementId elementId);
    }
}
