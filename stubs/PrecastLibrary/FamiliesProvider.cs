// Stand-in for the precast library: FamiliesProvider, the precast families by group (no family folder is installed here).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;

namespace Jalranix.RPCA.FileIO
{
    public static class FamiliesProvider
    {
        /// <summary>The folder of the group's families, under the user's application data.</summary>
        public static string GetFamiliesPath(FamilyGroup group) =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Precast", "Families", group == FamilyGroup.All ? "" : group.ToString());

        public static List<string> GetFamilyNames(ProductType product, FamilyGroup group, out string path, bool withExtension)
        {
            path = GetFamiliesPath(group);
            return RevitFamilies.SynchroniseContent(path).Select(f => withExtension ? Path.GetFileName(f.Path) : f.Name).ToList();
        }

        /// <summary>The types of the named family of the list; its file path, and no hosting.</summary>
        public static List<string> GetFamilyTypes(Document document, List<RevitFamily> families, string family, FamilyGroup group,
            ref FamilyHostingBehavior hostingBehavior, ref string familyPath)
        {
            RevitFamily found = families.FirstOrDefault(f => f.Name == family);
            if (found == null)
                return new List<string>();
            familyPath = found.Path;
            hostingBehavior = FamilyHostingBehavior.None;
            return new List<string>(found.Types);
        }
    }
}
