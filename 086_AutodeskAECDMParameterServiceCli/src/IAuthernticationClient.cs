using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.AECDM.ParameterServiceClient.Abstractions
{
    /// <summary>
    /// Contract for resolving an account's Everyone user group id, which the permission patch calls
    /// take as userGroupId.
    /// </summary>
    public interface IAuthernticationClient
    {
        /// <summary>
        /// Get an Account Everyone using group id
        /// </summary>
        /// <remarks>An Account Everyone group id is equal to the tenat Id of the account</remarks>
        public Task<string> GetAccountEveryoneUserGroupIdAsync(string tenantId, CancellationToken cancellationToken);
    }
}
