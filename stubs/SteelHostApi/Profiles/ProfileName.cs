// Stand-in for the steel host's profile API: a section's full name ("CLASS#@§@#NAME"), split into class and name.
namespace Autodesk.AdvanceSteel.Profiles
{
    public class ProfileName
    {
        public ProfileName(string fullName)
        {
            string[] parts = (fullName ?? "").Split('#');
            SectionClass = parts[0];
            SectionName = parts[parts.Length - 1];
        }

        public string SectionClass { get; }
        public string SectionName { get; }
    }
}
