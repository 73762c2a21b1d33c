// Stand-in for the CAD host's managed proxy layer: InterfaceBridgeCreator, the base of the creators that bridge a proxy interface to the host.
namespace Autodesk.Revit.Proxy;

/// <summary>
/// Each derived creator registers itself for its interface type in <see cref="MapOfBridgeCreators"/>.
/// </summary>
public abstract class InterfaceBridgeCreator
{
}
