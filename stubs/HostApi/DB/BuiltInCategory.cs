// Stand-in for the CAD host's data-model API: BuiltInCategory (the members the parts name).
namespace Autodesk.Revit.DB
{
    public enum BuiltInCategory
    {
        INVALID = -1,
        OST_GenericModel = -2000100,
        OST_Alignments = -2001012,
        OST_Rebar = -2009000,
        OST_RebarSpliceType = -2009059,
        // the categories of the host stand-in's sample models; numbered by the stand-in
        OST_Walls = -2000901,
        OST_Doors = -2000902,
        OST_Windows = -2000903,
        OST_Views = -2000904,
        OST_TextNotes = -2000905,
        OST_DoorTags = -2000906,
        // the categories the site (connected-design) adapters map to; numbered by the stand-in
        OST_Columns = -2000910,
        OST_Entourage = -2000911,
        OST_Floors = -2000912,
        OST_Ramps = -2000913,
        OST_Roofs = -2000914,
        OST_Stairs = -2000915,
        OST_CurtainWallPanels = -2000916,
        OST_CurtainWallMullions = -2000917,
        OST_Mass = -2000918,
        OST_StructuralColumns = -2000919,
        OST_StructuralFraming = -2000920,
        OST_Site = -2000921,
        OST_Topography = -2000922
    }
}
