// Stand-in for the steel host's services API: the drawings derived from the open model.
using System.Collections.Generic;
using Autodesk.AdvanceSteel.DerivedDocuments;
using Autodesk.AdvanceSteel.DocumentManagement;

namespace Autodesk.AdvanceSteel.Services
{
    public static class KernelServices
    {
        /// <summary>The derived drawings of the open model (one model here).</summary>
        public static List<DerivedDocument> DerivedDocuments { get; } = new List<DerivedDocument>();

        public static DerivedDocument[] GetDerivedDocumentsForDwg(OpenDatabase database) => DerivedDocuments.ToArray();
    }
}
