// Stand-in for the CAD host's external services: IExternalServerManagedWrapper, the base of the wrappers that hand an add-in's server to the host.
namespace Autodesk.Revit.DB.ExternalService
{
    public class IExternalServerManagedWrapper
    {
        protected IExternalServer m_managedInstance;

        public IExternalServerManagedWrapper(IExternalServer managedInstance) => m_managedInstance = managedInstance;
    }
}
