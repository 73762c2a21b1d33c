namespace Autodesk.Revit.Proxy.DB.Plumbing;

/// <summary>
/// Registers itself for the pipe plumbing fixture flow server interface.
/// </summary>
internal class IPipePlumbingFixtureFlowServerBridgeCreator : InterfaceBridgeCreator
{
	private static IPipePlumbingFixtureFlowServerBridgeCreator s_bridgeCreator;

	public static void create()
	{
		// The static field keeps the registered creator alive; each call replaces it.
		s_bridgeCreator = new IPipePlumbingFixtureFlowServerBridgeCreator();
	}

	private IPipePlumbingFixtureFlowServerBridgeCreator()
	{
		MapOfBridgeCreators.add(typeof(Autodesk.Revit.Proxy.DB.Plumbing.IPipePlumbingFixtureFlowServerBase), this);
	}
}
