/*
 * Lists sort orders for model history, by version or by user.
 */
namespace Autodesk.C4R.Versioning.Client.Entities
{
    public enum ModelHistoryOrder
    {
        VersionDescending,
        VersionAscending,
        UserDescending,
        UserAscending
    }
}
