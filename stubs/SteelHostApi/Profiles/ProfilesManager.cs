// Stand-in for the steel host's profile API: gives a section by class and name.
namespace Autodesk.AdvanceSteel.Profiles
{
    public static class ProfilesManager
    {
        public static ProfileType GetProfileType(string sectionClass, string sectionName) => new ProfileType(sectionClass, sectionName);

        public static ProfileType GetProfileType(ProfileName name) => new ProfileType(name.SectionClass, name.SectionName);
    }
}
