// Stand-in for the precast library: FamilyGroup, the groups of precast families.
namespace Jalranix.RPCA.FileIO
{
    public enum FamilyGroup
    {
        All,
        DowelsAndTubes
    }
}
