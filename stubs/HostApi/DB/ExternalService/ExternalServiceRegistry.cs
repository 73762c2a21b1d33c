// Stand-in for the CAD host's external services: ExternalServiceRegistry, the session's services by id.
using System.Collections.Generic;

namespace Autodesk.Revit.DB.ExternalService
{
    public static class ExternalServiceRegistry
    {
        /// <summary>
        /// The set of services is fixed here, with one service per listed id, built once when the
        /// type is first used; in Revit, add-ins can also register their own services during the
        /// session.
        /// </summary>
        private static readonly Dictionary<ExternalServiceId, ExternalService> s_services = new Dictionary<ExternalServiceId, ExternalService>
        {
            [ExternalServices.BuiltInExternalServices.TemporaryGraphicsHandlerService] =
                new MultiServerService(ExternalServices.BuiltInExternalServices.TemporaryGraphicsHandlerService),
            [ExternalServices.BuiltInExternalServices.ExternalResourceService] =
                new MultiServerService(ExternalServices.BuiltInExternalServices.ExternalResourceService),
            [ExternalServices.BuiltInExternalServices.ExternalResourceUIService] =
                new MultiServerService(ExternalServices.BuiltInExternalServices.ExternalResourceUIService),
            [ExternalServices.BuiltInExternalServices.ExtendedPropertiesUIService] =
                new MultiServerService(ExternalServices.BuiltInExternalServices.ExtendedPropertiesUIService),
            [ExternalServices.BuiltInExternalServices.GeolocationServices] =
                new MultiServerService(ExternalServices.BuiltInExternalServices.GeolocationServices),
            [ExternalServices.BuiltInExternalServices.ExternalDataTypeService] =
                new MultiServerService(ExternalServices.BuiltInExternalServices.ExternalDataTypeService),
            [ExternalServices.BuiltInExternalServices.ExternalDataManagerService] =
                new MultiServerService(ExternalServices.BuiltInExternalServices.ExternalDataManagerService),
            [ExternalServices.BuiltInExternalServices.FormaOperationService] =
                new SingleServerService(ExternalServices.BuiltInExternalServices.FormaOperationService),
            [ExternalServices.BuiltInExternalServices.DirectContext3DService] =
                new MultiServerService(ExternalServices.BuiltInExternalServices.DirectContext3DService),
            [ExternalServices.BuiltInExternalServices.EntitlementExternalService] =
                new SingleServerService(ExternalServices.BuiltInExternalServices.EntitlementExternalService),
            [ExternalServices.BuiltInExternalServices.GenericRepoHelperService] =
                new SingleServerService(ExternalServices.BuiltInExternalServices.GenericRepoHelperService),
            [ExternalServices.BuiltInExternalServices.RebarSpliceService] =
                new MultiServerService(ExternalServices.BuiltInExternalServices.RebarSpliceService),
            [ExternalServices.BuiltInExternalServices.RebarUpdateService] =
                new MultiServerService(ExternalServices.BuiltInExternalServices.RebarUpdateService),
            [ExternalServices.BuiltInExternalServices.ForgeSchemaService] =
                new SingleServerService(ExternalServices.BuiltInExternalServices.ForgeSchemaService),
            [ExternalServices.BuiltInExternalServices.IFCConfigurationUpgradeService] =
                new SingleServerService(ExternalServices.BuiltInExternalServices.IFCConfigurationUpgradeService),
            [ExternalServices.BuiltInExternalServices.FramingProfileService] =
                new SingleServerService(ExternalServices.BuiltInExternalServices.FramingProfileService),
            [ExternalServices.BuiltInExternalServices.NumberingUIService] =
                new SingleServerService(ExternalServices.BuiltInExternalServices.NumberingUIService)
        };

        public static IList<ExternalService> GetServices() => new List<ExternalService>(s_services.Values);

        public static ExternalService GetService(ExternalServiceId serviceId) =>
            s_services.TryGetValue(serviceId, out ExternalService service) ? service : null;
    }
}
