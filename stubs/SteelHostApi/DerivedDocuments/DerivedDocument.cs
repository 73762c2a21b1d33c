// Stand-in for the steel host's derived-documents API: a drawing derived from the model (its type, file, info and detail objects).
using System.Collections.Generic;

namespace Autodesk.AdvanceSteel.DerivedDocuments
{
    public class DerivedDocument
    {
        public enum eDocType
        {
            kGADerivedDocType,
            kSPDerivedDocType,
            kMPDerivedDocType,
            kOtherDerivedDocType
        }

        private readonly eDocType m_type;
        private readonly string m_fullFileName;
        private readonly DerivedDocumentInfo m_info;
        private readonly List<DerivedObject> m_objects;

        public DerivedDocument(eDocType type, string fullFileName, DerivedDocumentInfo info, params DerivedObject[] objects)
        {
            m_type = type;
            m_fullFileName = fullFileName;
            m_info = info;
            m_objects = new List<DerivedObject>(objects);
        }

        public new eDocType GetType() => m_type;

        public string GetFullFileName() => m_fullFileName;

        public DerivedDocumentInfo GetInfo() => m_info;

        public DerivedObject[] GetDerivedObjects() => m_objects.ToArray();
    }
}
