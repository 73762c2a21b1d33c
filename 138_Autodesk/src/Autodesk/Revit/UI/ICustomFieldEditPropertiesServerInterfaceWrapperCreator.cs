/*
 * Registers a factory keyed by ICustomFieldEditPropertiesServer in MapOfManagedWrapperCreators
 * when it is constructed, and the factory wraps matching objects in
 * ICustomFieldEditPropertiesServerManagedWrapper.
 */
namespace Autodesk.Revit.UI;

internal class ICustomFieldEditPropertiesServerInterfaceWrapperCreator : InterfaceManagedWrapperCreator
{
	private static ICustomFieldEditPropertiesServerInterfaceWrapperCreator s_managedWrapperCreator;

	public static void create()
	{
		s_managedWrapperCreator = new ICustomFieldEditPropertiesServerInterfaceWrapperCreator();
	}

	/// <summary>
	/// Null input and non-matching objects give null, not an exception.
	/// </summary>
	public virtual ProxyInterfaceBase createManagedWrapper(object interfaceObject)
	{
		if (interfaceObject is ICustomFieldEditPropertiesServer managedInstance)
		{
			return new ICustomFieldEditPropertiesServerManagedWrapper(managedInstance);
		}
		return null;
	}

	/// <summary>
	/// The constructor is private, so create() is the only way to build and register one.
	/// </summary>
	private ICustomFieldEditPropertiesServerInterfaceWrapperCreator()
	{
		MapOfManagedWrapperCreators.add(typeof(ICustomFieldEditPropertiesServer), this);
	}
}
