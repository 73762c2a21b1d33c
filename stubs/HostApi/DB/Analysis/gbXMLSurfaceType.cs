// Stand-in for the CAD host's data-model API: gbXMLSurfaceType, the gbXML kind of an energy model surface.
namespace Autodesk.Revit.DB.Analysis
{
    public enum gbXMLSurfaceType
    {
        InteriorWall,
        ExteriorWall,
        Roof,
        InteriorFloor,
        Shade,
        UndergroundWall,
        UndergroundSlab,
        Ceiling,
        Air,
        UndergroundCeiling,
        RaisedFloor,
        SlabOnGrade,
        FreestandingColumn,
        EmbeddedColumn,
        NoOfSurfaceTypes,
        NonSlabOnGrade,
        SurfaceAir,
        ExposedFloor
    }
}
