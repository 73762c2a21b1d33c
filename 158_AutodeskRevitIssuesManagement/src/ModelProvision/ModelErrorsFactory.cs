/*
 * Maps an exception raised while providing model data to a ModelError carrying a user-facing
 * message. The checks run from most to least specific: not-cloud models, the Desktop Connector
 * facade family, an empty document path, and finally a universal fallback for any other exception
 * type.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Autodesk.Revit.Issues.Management.DesktopConnector;
using Autodesk.Revit.Issues.Management.ModelProvision.DTO;

using ModelError = Autodesk.Revit.Issues.Management.ModelProvision.DTO.ModelError;

namespace Autodesk.Revit.Issues.Management.ModelProvision
{
    public class ModelErrorsFactory : IModelErrorsFactory
    {
        public ModelError CreateError(Exception exception)
        {
            // A null exception throws ArgumentNullException instead of producing the universal
            // message.
            if (exception is null)
            {
                throw new ArgumentNullException(nameof(exception));
            }

            if (exception is NotCloudModelException)
            {
                return new ModelError(Localization.AddinResources.ErrorNotCloudWorkshared);
            }
            else if (exception is DesktopConnectorFacadeException)
            {
                // Known facade subtypes get localized text; any other facade exception shows its
                // own Message, which is not localized.
                if (exception is DesktopConnectorFacadeNotInstalledException)
                {
                    return new ModelError(Localization.AddinResources.DesktopConnectorNotInstalled);
                }
                else if (exception is DesktopConnectorFacadeOtherErrorException)
                {
                    return new ModelError(Localization.AddinResources.GenericDesktopConnectorError);
                }
                else
                {
                    return new ModelError(exception.Message);
                }
            }
            else if (exception is DocumentPathNullOrEmptyException)
            {
                // A document without a path gets the same generic Desktop Connector message as
                // DesktopConnectorFacadeOtherErrorException.
                return new ModelError(Localization.AddinResources.GenericDesktopConnectorError);
            }

            return new ModelError(Localization.AddinResources.ErrorUniversal);
        }

        private static readonly Dictionary<HttpStatusCode, Func<string>> ForgeStatusCodeDictionary = new()
        {
            { HttpStatusCode.NotFound, () => Localization.AddinResources.ErrorParentFolderNotFound },
            { HttpStatusCode.Forbidden, () => Localization.AddinResources.ErrorParentFolderForbidden },
            { HttpStatusCode.TooManyRequests, () => Localization.AddinResources.ErrorParentFolderTooManyRequests }
        };
    }
}
