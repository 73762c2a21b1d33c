// Stand-in for the CAD host's data-model API: solid helpers.
namespace Autodesk.Revit.DB
{
    public static class SolidUtils
    {
        /// <summary>A solid with the same faces and edges.</summary>
        public static Solid Clone(Solid solid) => new Solid(solid.Faces, solid.Edges) { Id = solid.Id };
    }
}
