/*
 * Registers a factory keyed by IDuctFittingAndAccessoryPressureDropUIServer in
 * MapOfManagedWrapperCreators when it is built, and the factory wraps matching objects in
 * IDuctFittingAndAccessoryPressureDropUIServerManagedWrapper.
 */
namespace Autodesk.Revit.UI.Mechanical;

internal class IDuctFittingAndAccessoryPressureDropUIServerInterfaceWrapperCreator : InterfaceManagedWrapperCreator
{
	private static IDuctFittingAndAccessoryPressureDropUIServerInterfaceWrapperCreator s_managedWrapperCreator;

	/// <summary>
	/// Each call builds and registers another creator and overwrites s_managedWrapperCreator.
	/// </summary>
	public static void create()
	{
		s_managedWrapperCreator = new IDuctFittingAndAccessoryPressureDropUIServerInterfaceWrapperCreator();
	}

	/// <summary>
	/// Null and non-matching objects yield null.
	/// </summary>
	public virtual ProxyInterfaceBase createManagedWrapper(object interfaceObject)
	{
		if (interfaceObject is IDuctFittingAndAccessoryPressureDropUIServer managedInstance)
		{
			return new IDuctFittingAndAccessoryPressureDropUIServerManagedWrapper(managedInstance);
		}
		return null;
	}

	/// <summary>
	/// Private, so instances come only from create().
	/// </summary>
	private IDuctFittingAndAccessoryPressureDropUIServerInterfaceWrapperCreator()
	{
		MapOfManagedWrapperCreators.add(typeof(IDuctFittingAndAccessoryPressureDropUIServer), this);
	}
}
