// Stand-in for the CAD host's data-model API: NamingUtils, the rules element names follow.
namespace Autodesk.Revit.DB
{
    public static class NamingUtils
    {
        private static readonly char[] s_prohibited = "{}[]|;<>?`~\\:".ToCharArray();

        /// <summary>True when the name has none of the characters element names may not hold.</summary>
        public static bool IsValidName(string name) => name != null && name.IndexOfAny(s_prohibited) < 0;
    }
}
