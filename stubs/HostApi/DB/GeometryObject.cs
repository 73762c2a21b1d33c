// Stand-in for the CAD host's data-model API: GeometryObject.
namespace Autodesk.Revit.DB
{
    public abstract class GeometryObject : APIObject
    {
        /// <summary>The object's id within its element's geometry; -1 when it has none.</summary>
        public int Id { get; set; } = -1;
    }
}
