/*
 * Undefined is first, so an unset UpgradeStatus reads Undefined rather than any outcome.
 */
namespace Autodesk.Management.Client.Entities.Projects;

public enum ProjectUpgradeJobStatus
{
    Undefined,
    InProgress,
    Success,
    Failure,
    Reverted
}
