using System;
using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.AECDM.ParameterServiceClient.Abstractions
{
    /// <summary>
    /// Resolves a BIM 360 account id to the tenant id expected by service activation and the
    /// Everyone group lookup.
    /// </summary>
    public interface IBim360AdministrationClient
    {
        /// <summary>
        /// Get the tenant ID for the specific BIM 360 account
        /// </summary>
        public Task<string> GetAccountTenantIdAsync(Guid accountId, CancellationToken cancellationToken);
    }
}
