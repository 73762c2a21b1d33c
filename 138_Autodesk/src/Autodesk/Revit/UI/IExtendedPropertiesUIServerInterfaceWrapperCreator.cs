/*
 * Registers a factory keyed by IExtendedPropertiesUIServer in MapOfManagedWrapperCreators when it
 * is built, and the factory wraps matching objects in IExtendedPropertiesUIServerManagedWrapper.
 */
namespace Autodesk.Revit.UI;

internal class IExtendedPropertiesUIServerInterfaceWrapperCreator : InterfaceManagedWrapperCreator
{
	private static IExtendedPropertiesUIServerInterfaceWrapperCreator s_managedWrapperCreator;

	/// <summary>
	/// Calling this again builds and registers a second instance.
	/// </summary>
	public static void create()
	{
		s_managedWrapperCreator = new IExtendedPropertiesUIServerInterfaceWrapperCreator();
	}

	/// <summary>
	/// Any other object, or null, yields null.
	/// </summary>
	public virtual ProxyInterfaceBase createManagedWrapper(object interfaceObject)
	{
		if (interfaceObject is IExtendedPropertiesUIServer managedInstance)
		{
			return new IExtendedPropertiesUIServerManagedWrapper(managedInstance);
		}
		return null;
	}

	private IExtendedPropertiesUIServerInterfaceWrapperCreator()
	{
		MapOfManagedWrapperCreators.add(typeof(IExtendedPropertiesUIServer), this);
	}
}
