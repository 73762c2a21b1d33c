// Stand-in for the CAD host's data-model API: BuiltInCategory (the members the parts name).
namespace Autodesk.Revit.DB
{
    public enum BuiltInCategory
    {
        INVALID = -1,
        OST_GenericModel = -2000100,
        // the categories of the host stand-in's sample models; numbered by the stand-in
        OST_Walls = -2000901,
        OST_Doors = -2000902,
        OST_Windows = -2000903,
        OST_Views = -2000904,
        OST_TextNotes = -2000905,
        OST_DoorTags = -2000906
    }
}
