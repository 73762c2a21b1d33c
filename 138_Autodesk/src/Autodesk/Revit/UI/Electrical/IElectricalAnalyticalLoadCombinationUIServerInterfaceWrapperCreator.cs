/*
 * Registers a factory in MapOfManagedWrapperCreators under the
 * IElectricalAnalyticalLoadCombinationUIServer type when it is constructed, and the factory wraps
 * matching objects in IElectricalAnalyticalLoadCombinationUIServerManagedWrapper.
 */
namespace Autodesk.Revit.UI.Electrical;

internal class IElectricalAnalyticalLoadCombinationUIServerInterfaceWrapperCreator : InterfaceManagedWrapperCreator
{
	private static IElectricalAnalyticalLoadCombinationUIServerInterfaceWrapperCreator s_managedWrapperCreator;

	/// <summary>
	/// Each call builds and registers a new creator and replaces the reference held in
	/// s_managedWrapperCreator.
	/// </summary>
	public static void create()
	{
		s_managedWrapperCreator = new IElectricalAnalyticalLoadCombinationUIServerInterfaceWrapperCreator();
	}

	/// <summary>
	/// Returns null rather than throwing for null or for any object that does not implement the
	/// interface.
	/// </summary>
	public virtual ProxyInterfaceBase createManagedWrapper(object interfaceObject)
	{
		if (interfaceObject is IElectricalAnalyticalLoadCombinationUIServer managedInstance)
		{
			return new IElectricalAnalyticalLoadCombinationUIServerManagedWrapper(managedInstance);
		}
		return null;
	}

	private IElectricalAnalyticalLoadCombinationUIServerInterfaceWrapperCreator()
	{
		MapOfManagedWrapperCreators.add(typeof(IElectricalAnalyticalLoadCombinationUIServer), this);
	}
}
