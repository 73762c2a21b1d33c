/*
 * create() registers a bridge creator for IDuctPressureDropServerBase in MapOfBridgeCreators and
 * keeps it in the static field.
 */
namespace Autodesk.Revit.Proxy.DB.Mechanical;

internal class IDuctPressureDropServerBridgeCreator : InterfaceBridgeCreator
{
	private static IDuctPressureDropServerBridgeCreator s_bridgeCreator;

	public static void create()
	{
		s_bridgeCreator = new IDuctPressureDropServerBridgeCreator();
	}

	private IDuctPressureDropServerBridgeCreator()
	{
		MapOfBridgeCreators.add(typeof(Autodesk.Revit.Proxy.DB.Mechanical.IDuctPressureDropServerBase), this);
	}
}
