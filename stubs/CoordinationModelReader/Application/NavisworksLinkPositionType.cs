// Stands in for the coordination-model reader: NavisworksLinkPositionType, how a model file is placed.
namespace Autodesk.CoordinationModel.Navisworks.Application
{
    public enum NavisworksLinkPositionType
    {
        OriginToOrigin,
        SharedCoordinates
    }
}
