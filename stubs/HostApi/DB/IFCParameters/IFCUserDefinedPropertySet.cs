// Stand-in for the CAD host's data-model API: IFCUserDefinedPropertySet, a user-defined property set of IFC export, read from its text file.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class IFCUserDefinedPropertySet : Element
    {
        public static IList<string> ListPropertySetNames(Document document) =>
            new FilteredElementCollector(document).OfClass(typeof(IFCUserDefinedPropertySet)).Select(e => e.Name).ToList();

        /// <summary>
        /// Reads the property sets of a definition file: each line "PropertySet:&lt;tab&gt;NAME&lt;tab&gt;I|T&lt;tab&gt;CLASSES" starts one
        /// ('#' lines are comments). A file that can't be read, or has no property set, is not a success.
        /// </summary>
        public static IList<IFCUserDefinedPropertySet> ImportFromFile(Document document, string fileName, out bool success)
        {
            var sets = new List<IFCUserDefinedPropertySet>();
            try
            {
                foreach (string line in File.ReadLines(fileName).Select(l => l.Trim()))
                {
                    if (!line.StartsWith("PropertySet:"))
                        continue;
                    string name = line.Substring("PropertySet:".Length).Split(new[] { '\t', ' ' }, System.StringSplitOptions.RemoveEmptyEntries).FirstOrDefault();
                    if (name != null)
                        sets.Add(new IFCUserDefinedPropertySet { Name = name });
                }
            }
            catch (IOException)
            {
                success = false;
                return null;
            }
            success = sets.Count > 0;
            return sets;
        }
    }
}
