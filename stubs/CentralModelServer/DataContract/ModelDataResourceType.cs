// Stand-in for the central-model server's data contracts: ModelDataResourceType, the kind of a stored model resource.
namespace Autodesk.RevitServer.Enterprise.Common.ClientServer.DataContract.Model
{
    public enum ModelDataResourceType
    {
        Unknown,
        ModelHistory,
        ModelInformation,
        Levels,
        ViewGridSymbol,
        Links,
        ViewReference,
        PartitionsAndStacks,
        ElementPropertiesHeader,
        ElementProperties,
        Result,
        ResultHeader,
        EpisodePermissions,
        EpisodeData,
        GenericVersionData,
        PermissionStack
    }
}
