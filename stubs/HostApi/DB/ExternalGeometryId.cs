// Stand-in for the CAD host's data-model API: ExternalGeometryId, the id an add-in gives geometry it adds to an element.
namespace Autodesk.Revit.DB
{
    public class ExternalGeometryId : APIObject
    {
        public ExternalGeometryId(string id) => Id = id;

        public string Id { get; }
    }
}
