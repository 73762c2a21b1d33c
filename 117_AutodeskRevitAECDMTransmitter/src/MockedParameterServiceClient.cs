namespace Autodesk.Revit.AECDMTransmitter
{
    using Autodesk.AECDM.ParameterServiceClient.Abstractions;
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    internal class MockedParameterServiceClient : IParameterServiceClient
    {
        public MockedParameterServiceClient()
        {

        }

        /// <summary>
        /// Returns one failure per input parameter and no successes, so callers take their failure
        /// path; an empty list yields an empty failures list.
        /// </summary>
        public Task<APSParameterDefResponse> CreateParameterDefinitionsAsync(string accountId, string groupId, string collectionId, IList<LocalParameterDef> parameters)
        {
            List<APSParameterDefFailure> failures = new List<APSParameterDefFailure>();
            foreach(LocalParameterDef param in parameters)
            {
                // Keyed by the local definition ID so each failure can be matched back to its
                // parameter.
                APSParameterDefFailure failure = new APSParameterDefFailure(param.LocalParameterDefId, "Mocked Failure", "Test Failure", "Test Failure");
                failures.Add(failure);
            }

            var responseObj = new APSParameterDefResponse()
            {
                Failures = failures,
            };

            // Completes synchronously; no request is made.
            return Task.FromResult(responseObj);
        }




        /// <summary>
        /// This method is not supported, it is required only to satisfy the interface
        /// </summary>
        Task<APSActiveServiceResponse> IParameterServiceClient.ActiveParameterServiceAsync(string accountId, string tenantId, string serviceId, System.Threading.CancellationToken cancellationToken)
        {
            // Implemented explicitly, so it is reachable only through the interface type.
            throw new NotSupportedException();
        }

        /// <summary>
        /// This method is not supported, it is required only to satisfy the interface
        /// </summary>
        Task<APSCreationResponse> IParameterServiceClient.CreateParameterCollectionAsync(Guid accountId, string groupId, string collectionId, System.Threading.CancellationToken cancellationToken)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// This method is not supported, it is required only to satisfy the interface
        /// </summary>
        Task<APSCreationResponse> IParameterServiceClient.CreateParameterGroupAsync(Guid accountId, string groupId, System.Threading.CancellationToken cancellationToken)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// This method is not supported, it is required only to satisfy the interface
        /// </summary>
        public Task DeleteParameterCollectionAsync(Guid accountId, string groupId, string collectionId, System.Threading.CancellationToken cancellationToken)
        {
            // Public, unlike the explicit members, but it still throws on any call.
            throw new NotSupportedException();
        }

        /// <summary>
        /// This method is not supported, it is required only to satisfy the interface
        /// </summary>
        public Task DeleteParameterGroupAsync(Guid accountId, string groupId, System.Threading.CancellationToken cancellationToken)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// This method is not supported, it is required only to satisfy the interface
        /// </summary>
        public Task<bool> IsExistingParameterCollectionAsync(Guid accountId, string groupId, string collectionId, System.Threading.CancellationToken cancellationToken)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// This method is not supported, it is required only to satisfy the interface
        /// </summary>
        public Task<bool> IsExistingParameterGroupAsync(Guid accountId, string groupId, System.Threading.CancellationToken cancellationToken)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// This method is not supported, it is required only to satisfy the interface
        /// </summary>
        Task<APSPatchPermissionResponse> IParameterServiceClient.PatchParameterCollectionPermissionsAsync(Guid accountId, string groupId, string collectionId, string userGroupId, string serviceId, System.Threading.CancellationToken cancellationToken)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// This method is not supported, it is required only to satisfy the interface
        /// </summary>
        Task<APSPatchPermissionResponse> IParameterServiceClient.PatchParameterGroupPermissionsAsync(Guid accountId, string groupId, string userGroupId, string serviceId, System.Threading.CancellationToken cancellationToken)
        {
            throw new NotSupportedException();
        }
    }
}
