// Stand-in for the steel host's services API: the drawings derived from the open model.
using System.Collections.Generic;
using Autodesk.AdvanceSteel.DerivedDocuments;
using Autodesk.AdvanceSteel.DocumentManagement;

namespace Autodesk.AdvanceSteel.Services
{
    public class KernelServices
    {
        /// <summary>The derived drawings of the open model (one model here).</summary>
        public static List<DerivedDocument> DerivedDocuments { get; } = new List<DerivedDocument>();

        public static DerivedDocument[] GetDerivedDocumentsForDwg(OpenDatabase database) => DerivedDocuments.ToArray();
    
        /// <summary>The files of the derived drawings that detail the main part with this number.</summary>
        public string[] GetMainPartDetailDrawingsOf(string mainPartNumber)
        {
            var files = new List<string>();
            foreach (DerivedDocument document in DerivedDocuments)
                foreach (DerivedObject obj in document.GetDerivedObjects())
                    if (obj.GetInfo() is DerivedObjectDetailInfo detail && System.Array.IndexOf(detail.GetMainPartsDetailed(), mainPartNumber) >= 0)
                    {
                        files.Add(document.GetFullFileName());
                        break;
                    }
            return files.ToArray();
        }
}
}
