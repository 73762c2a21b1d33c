/*
 * Registers a factory keyed by IIFCEntityTreeUIServer in MapOfManagedWrapperCreators when it is
 * built, and the factory wraps matching objects in IIFCEntityTreeUIServerManagedWrapper.
 */
namespace Autodesk.Revit.UI;

internal class IIFCEntityTreeUIServerInterfaceWrapperCreator : InterfaceManagedWrapperCreator
{
	private static IIFCEntityTreeUIServerInterfaceWrapperCreator s_managedWrapperCreator;

	public static void create()
	{
		s_managedWrapperCreator = new IIFCEntityTreeUIServerInterfaceWrapperCreator();
	}

	/// <summary>
	/// Null and other types give null.
	/// </summary>
	public virtual ProxyInterfaceBase createManagedWrapper(object interfaceObject)
	{
		if (interfaceObject is IIFCEntityTreeUIServer managedInstance)
		{
			return new IIFCEntityTreeUIServerManagedWrapper(managedInstance);
		}
		return null;
	}

	/// <summary>
	/// Private, so create() is the only entry.
	/// </summary>
	private IIFCEntityTreeUIServerInterfaceWrapperCreator()
	{
		MapOfManagedWrapperCreators.add(typeof(IIFCEntityTreeUIServer), this);
	}
}
