/*
 * Registers a bridge creator for IDuctFittingAndAccessoryPressureDropServerBase in
 * MapOfBridgeCreators. create() builds it, the static field keeps it referenced, and each call
 * registers a new instance.
 */
namespace Autodesk.Revit.Proxy.DB.Mechanical;

internal class IDuctFittingAndAccessoryPressureDropServerBridgeCreator : InterfaceBridgeCreator
{
	private static IDuctFittingAndAccessoryPressureDropServerBridgeCreator s_bridgeCreator;

	public static void create()
	{
		s_bridgeCreator = new IDuctFittingAndAccessoryPressureDropServerBridgeCreator();
	}

	private IDuctFittingAndAccessoryPressureDropServerBridgeCreator()
	{
		MapOfBridgeCreators.add(typeof(Autodesk.Revit.Proxy.DB.Mechanical.IDuctFittingAndAccessoryPressureDropServerBase), this);
	}
}
