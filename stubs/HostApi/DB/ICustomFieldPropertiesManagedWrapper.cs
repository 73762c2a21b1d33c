// Stand-in for the CAD host's data-model API: ICustomFieldPropertiesManagedWrapper, which hands an add-in's custom field properties to the host.
namespace Autodesk.Revit.DB
{
    public class ICustomFieldPropertiesManagedWrapper
    {
        private readonly ICustomFieldProperties m_managedInstance;

        public ICustomFieldPropertiesManagedWrapper(ICustomFieldProperties managedInstance) => m_managedInstance = managedInstance;

        public ICustomFieldProperties getManagedICustomFieldProperties() => m_managedInstance;
    }
}
