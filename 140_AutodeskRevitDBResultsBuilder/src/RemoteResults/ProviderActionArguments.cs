using System.Collections.Generic;

namespace Autodesk.Revit.DB.ResultsBuilder.RemoteResults
{
    /// <summary>
    /// What a provider action applies to: a document and, when given, its descriptors.
    /// </summary>
    public class ProviderActionArguments
    {
        public string DocumentUniqueId { get; set; }

        public IList<ResultsPackageDescriptor> Descriptors { get; set; }
    }
}
