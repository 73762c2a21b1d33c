// Stand-in for the steel host's database repository library: the databases it knows.
namespace ASRepository
{
    public enum eDatabase
    {
        RulesDb,
        Ace,
        Base,
        Defaults,
        DetailsBase,
        Gratings,
        Profiles,
        Rules,
        kInternal,
        kUser,
        ASExternalDatabase,
        ASERPDatabase,
        ASManufacturingDatabase,
        ASStructuralMemberDatabase,
        Ascon,
        ASCustomConnections,
        ASShape,
        ASMaterial,
        ASBoltsDatabase
    }
}
