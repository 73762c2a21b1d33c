using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Revit.CloudWorksharing.DataContracts;

namespace Autodesk.Revit.CloudWorksharing
{
    /// <summary>
    /// Who holds editing permissions in a cloud model, and releasing them.
    /// </summary>
    public interface EditingPermissionService
    {
        /// <summary>The users who own at least one element or workset of the model.</summary>
        Task<IEnumerable<User>> GetUsersWithPermissionsAsync(string? region, string? projectId, string? modelUrn, CancellationToken cancellationToken);

        /// <summary>Releases everything the named users hold in the model.</summary>
        Task RelinquishUsersAsync(string? region, string? projectId, string? modelUrn, ICollection<string> userNames, CancellationToken cancellationToken);
    }
}
