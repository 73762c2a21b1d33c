// Stand-in for the steel host's profile API: gives a section by class and name.
namespace Autodesk.AdvanceSteel.Profiles
{
    public static class ProfilesManager
    {
        public static ProfileType GetProfileType(string sectionClass, string sectionName) => new ProfileType(sectionClass, sectionName);

        public static ProfileType GetProfileType(ProfileName name) => new ProfileType(name.SectionClass, name.SectionName);

        private static readonly System.Collections.Generic.Dictionary<string, ProfileType> s_dynamic = new System.Collections.Generic.Dictionary<string, ProfileType>();

        /// <summary>Makes a dynamic profile known to the drawing.</summary>
        public static void RegisterDynamic(ProfileType profile) => s_dynamic[profile.SectionClass + "#@" + profile.SectionName] = profile;

        public static System.Collections.Generic.IReadOnlyDictionary<string, ProfileType> DynamicProfiles => s_dynamic;
    }
}
