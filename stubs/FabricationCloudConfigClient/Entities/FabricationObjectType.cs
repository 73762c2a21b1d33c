// Stand-in for the fabrication cloud entities library: FabricationObjectType, what a versioned object of a configuration is.
namespace Autodesk.Fabrication.Common.Entities
{
    public enum FabricationObjectType
    {
        MappingFile,
        SystemTemplate,
        ItemFile
    }
}
