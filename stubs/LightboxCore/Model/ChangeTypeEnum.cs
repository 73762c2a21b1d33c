// Stands in for the association engine library: ChangeTypeEnum, how an element of a referenced model changed between versions.
namespace LightboxCore.Model
{
    public enum ChangeTypeEnum
    {
        Unchanged,
        Added,
        Modified,
        Deleted,
        Delete = Deleted
    }
}
