// Stand-in for the CAD host's data-model API: DocumentVersion, a document's version id and save count.
using System;

namespace Autodesk.Revit.DB
{
    public class DocumentVersion
    {
        public DocumentVersion(Guid versionGuid, int numberOfSaves)
        {
            VersionGUID = versionGuid;
            NumberOfSaves = numberOfSaves;
        }

        public Guid VersionGUID { get; }

        public int NumberOfSaves { get; }

        public bool IsEqual(DocumentVersion other) =>
            other != null && other.VersionGUID == VersionGUID && other.NumberOfSaves == NumberOfSaves;
    }
}
