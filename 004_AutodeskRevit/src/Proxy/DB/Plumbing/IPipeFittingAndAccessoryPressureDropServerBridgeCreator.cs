/*
 * Registers a bridge creator for IPipeFittingAndAccessoryPressureDropServerBase in
 * MapOfBridgeCreators. create() builds it, the static field keeps it referenced, and each call
 * registers a new instance.
 */
namespace Autodesk.Revit.Proxy.DB.Plumbing;

internal class IPipeFittingAndAccessoryPressureDropServerBridgeCreator : InterfaceBridgeCreator
{
	private static IPipeFittingAndAccessoryPressureDropServerBridgeCreator s_bridgeCreator;

	public static void create()
	{
		s_bridgeCreator = new IPipeFittingAndAccessoryPressureDropServerBridgeCreator();
	}

	private IPipeFittingAndAccessoryPressureDropServerBridgeCreator()
	{
		MapOfBridgeCreators.add(typeof(Autodesk.Revit.Proxy.DB.Plumbing.IPipeFittingAndAccessoryPressureDropServerBase), this);
	}
}
