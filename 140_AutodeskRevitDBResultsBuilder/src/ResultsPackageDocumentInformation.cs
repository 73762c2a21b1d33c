using System;
using System.Collections.Generic;
using Autodesk.Revit.DB.ResultsBuilder.RemoteResults;

namespace Autodesk.Revit.DB.ResultsBuilder
{
    /// <summary>
    /// Per-document results information: the providers already asked, the descriptors they gave and those left out for local packages.
    /// </summary>
    internal class ResultsPackageDocumentInformation
    {
        public List<Guid> AskedProviders { get; private set; } = new List<Guid>();

        public List<ResultsPackageDescriptor> Descriptors { get; private set; } = new List<ResultsPackageDescriptor>();

        public List<ResultsPackageDescriptor> FilteredDescriptors { get; private set; } = new List<ResultsPackageDescriptor>();

        /// <summary>
        /// Set when the descriptors' status was reset to unknown (after a rolled-back change).
        /// </summary>
        public bool IsUnknownStatus { get; set; }
    }
}
