// Stand-in for the CAD host's steel API: what a document keeps of its steel model (the model's id, and the local changes not yet synchronised).
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.Revit.DB.Steel
{
    public class SteelModelInfo
    {
        private static readonly ConditionalWeakTable<Document, SteelModelInfo> s_infos = new ConditionalWeakTable<Document, SteelModelInfo>();

        public static SteelModelInfo Instance(Document doc) => s_infos.GetOrCreateValue(doc);

        /// <summary>The id of the document's steel model; empty when it has none.</summary>
        public string ExtModelId { get; set; } = "";

        public Guid LocalChangesId { get; private set; }

        public byte[] LocalChanges { get; private set; }

        public void SetExtModelLocalChangesIncrement(Guid id, IntPtr buffer, int size)
        {
            LocalChangesId = id;
            LocalChanges = new byte[size];
            Marshal.Copy(buffer, LocalChanges, 0, size);
        }

        public void ResetLocalIncrementalChanges()
        {
            LocalChangesId = Guid.Empty;
            LocalChanges = null;
        }
    }
}
