// Stand-in for the steel host's model objects library: a wrapper of a native document, giving its building-structure manager.
using System;
using Autodesk.AdvanceSteel.BuildingStructure;

namespace ASObjectsMgd
{
    public class Document : IDisposable
    {
        private long m_Document;

        public void setDocument(long document) => m_Document = document;

        /// <summary>The id of the document's building-structure manager; 0 when no document is set.</summary>
        public long getBuildingManagerObjectIdAsOldId() =>
            m_Document == 0 ? 0 : BuildingStructureManager.getBuildingStructureManager().GetObjectId().AsOldId();

        public void Dispose() => m_Document = 0;
    }
}
