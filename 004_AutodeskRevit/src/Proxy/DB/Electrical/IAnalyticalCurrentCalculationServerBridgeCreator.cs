/*
 * When create() runs, registers one bridge creator for IAnalyticalCurrentCalculationServerBase in
 * MapOfBridgeCreators; the static field keeps that instance referenced.
 */
namespace Autodesk.Revit.Proxy.DB.Electrical;

internal class IAnalyticalCurrentCalculationServerBridgeCreator : InterfaceBridgeCreator
{
	private static IAnalyticalCurrentCalculationServerBridgeCreator s_bridgeCreator;

	public static void create()
	{
		s_bridgeCreator = new IAnalyticalCurrentCalculationServerBridgeCreator();
	}

	private IAnalyticalCurrentCalculationServerBridgeCreator()
	{
		MapOfBridgeCreators.add(typeof(Autodesk.Revit.Proxy.DB.Electrical.IAnalyticalCurrentCalculationServerBase), this);
	}
}
