/*
 * Registers a factory keyed by IFormaOperationServer in MapOfManagedWrapperCreators when it is
 * built, and the factory wraps matching objects in IFormaOperationServerManagedWrapper.
 */
namespace Autodesk.Revit.UI;

internal class IFormaOperationServerInterfaceWrapperCreator : InterfaceManagedWrapperCreator
{
	private static IFormaOperationServerInterfaceWrapperCreator s_managedWrapperCreator;

	/// <summary>
	/// Each call builds and registers one more instance.
	/// </summary>
	public static void create()
	{
		s_managedWrapperCreator = new IFormaOperationServerInterfaceWrapperCreator();
	}

	/// <summary>
	/// Returns null rather than throwing for null or non-matching input.
	/// </summary>
	public virtual ProxyInterfaceBase createManagedWrapper(object interfaceObject)
	{
		if (interfaceObject is IFormaOperationServer managedInstance)
		{
			return new IFormaOperationServerManagedWrapper(managedInstance);
		}
		return null;
	}

	private IFormaOperationServerInterfaceWrapperCreator()
	{
		MapOfManagedWrapperCreators.add(typeof(IFormaOperationServer), this);
	}
}
