namespace Autodesk.Revit.Proxy.DB.Plumbing;

/// <summary>
/// Registers itself for the pipe pressure drop server interface.
/// </summary>
internal class IPipePressureDropServerBridgeCreator : InterfaceBridgeCreator
{
	private static IPipePressureDropServerBridgeCreator s_bridgeCreator;

	public static void create()
	{
		// The static field keeps the registered creator alive; each call replaces it.
		s_bridgeCreator = new IPipePressureDropServerBridgeCreator();
	}

	private IPipePressureDropServerBridgeCreator()
	{
		MapOfBridgeCreators.add(typeof(Autodesk.Revit.Proxy.DB.Plumbing.IPipePressureDropServerBase), this);
	}
}
