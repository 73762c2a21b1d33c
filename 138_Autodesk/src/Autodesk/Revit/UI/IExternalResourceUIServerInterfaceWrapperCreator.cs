/*
 * Registers a factory keyed by IExternalResourceUIServer in MapOfManagedWrapperCreators when it is
 * built, and the factory wraps matching objects in IExternalResourceUIServerManagedWrapper.
 */
namespace Autodesk.Revit.UI;

internal class IExternalResourceUIServerInterfaceWrapperCreator : InterfaceManagedWrapperCreator
{
	private static IExternalResourceUIServerInterfaceWrapperCreator s_managedWrapperCreator;

	public static void create()
	{
		s_managedWrapperCreator = new IExternalResourceUIServerInterfaceWrapperCreator();
	}

	/// <summary>
	/// Null input and non-matching objects return null.
	/// </summary>
	public virtual ProxyInterfaceBase createManagedWrapper(object interfaceObject)
	{
		if (interfaceObject is IExternalResourceUIServer managedInstance)
		{
			return new IExternalResourceUIServerManagedWrapper(managedInstance);
		}
		return null;
	}

	/// <summary>
	/// Private, so it is reached only through create().
	/// </summary>
	private IExternalResourceUIServerInterfaceWrapperCreator()
	{
		MapOfManagedWrapperCreators.add(typeof(IExternalResourceUIServer), this);
	}
}
