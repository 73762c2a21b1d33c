/*
 * Implements EditingPermissionService on top of a region-specific model-permission client. Each
 * call asks the provider for the client for the given region and sends it a request carrying the
 * project id and model URN. Any non-success HTTP status is turned into an exception by the mapper
 * and thrown. Successful user lists are converted into the service's own User type. Both
 * collaborators come only from the constructor, and nothing is kept between calls.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.C4R.Model.Client;
using Autodesk.Revit.ApplicationExtensions;
using Autodesk.Revit.CloudWorksharing.DataContracts;
using Autodesk.Revit.CloudWorksharing.Shared;
using C4RDataContracts = Autodesk.C4R.Model.Client.DataContracts;

namespace Autodesk.Revit.CloudWorksharing
{
    public class EditingPermissionsServiceImplementation : EditingPermissionService
    {
        private readonly ICloudWorksharingClientProvider<IModelPermissionClient> _modelPermissionsClientProvider;
        private readonly IHttpStatusCodeToExceptionMapper _httpStatusCodeToExceptionMapper;

        public EditingPermissionsServiceImplementation(ICloudWorksharingClientProvider<IModelPermissionClient> modelPermissionsClientProvider, IHttpStatusCodeToExceptionMapper httpStatusCodeToExceptionMapper)
        {
            _modelPermissionsClientProvider = modelPermissionsClientProvider;
            _httpStatusCodeToExceptionMapper = httpStatusCodeToExceptionMapper;
        }

        public async Task<IEnumerable<User>> GetUsersWithPermissionsAsync(string? region, string? projectId, string? modelUrn, CancellationToken cancellationToken)
        {
            var modelClient = _modelPermissionsClientProvider.GetClient(region);
            // projectId and modelUrn are passed through unchecked, even when null.
            // ConfigureAwait(false) lets the rest of the method resume without the caller's
            // synchronization context.
            var response = await modelClient.GetUsersWithPermissionsAsync(new C4RDataContracts.RcmModelBasedRequest { ProjectId = projectId, ModelUrn = modelUrn }, cancellationToken).ConfigureAwait(false);

            // The status is checked before Users is read, so a failed response's user list is
            // never touched.
            if (response.IsSuccessStatusCode == false)
            {
                throw _httpStatusCodeToExceptionMapper.Map(response.StatusCode);
            }
            
            // Select is lazy: the conversion to User runs only when the caller enumerates the
            // result, and again on every enumeration.
            return response.Users.Select(u => new User() { UserId = u.UserId, UserName = u.UserName, FirstName = u.FirstName, LastName = u.LastName });
        }

        public async Task RelinquishUsersAsync(string? region, string? projectId, string? modelUrn, ICollection<string> userNames, CancellationToken cancellationToken)
        {
            var modelClient = _modelPermissionsClientProvider.GetClient(region);
            // userNames is handed to the request as the same collection object, not a copy.
            var response = await modelClient.RelinquishUsersAsync(new C4RDataContracts.RcmRelinquishUsersRequest
            {
                ProjectId = projectId, 
                ModelUrn = modelUrn, 
                Users = userNames
            }, cancellationToken).ConfigureAwait(false);

            // A successful call completes with no result, and a failed one throws whatever the
            // mapper returns for its status code.
            if (response.IsSuccessStatusCode == false)
            {
                throw _httpStatusCodeToExceptionMapper.Map(response.StatusCode);
            }
        }
    }
}
