// Stand-in for the CAD host's data-model API: DirectContext3DGraphicsType, what a group of handle graphics is keyed by.
namespace Autodesk.Revit.DB.DirectContext3D
{
    public enum DirectContext3DGraphicsType
    {
        Category,
        ExtensibleStorageSchemaName
    }
}
