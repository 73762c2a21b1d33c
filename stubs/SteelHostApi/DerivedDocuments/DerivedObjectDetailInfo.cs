// Stand-in for the steel host's derived-documents API: a detail of a drawing and the parts it details.
namespace Autodesk.AdvanceSteel.DerivedDocuments
{
    public class DerivedObjectDetailInfo : DerivedObjectInfo
    {
        public enum DetailType
        {
            General,
            Multi,
            Single,
            Other
        }

        private readonly DetailType m_type;
        private readonly string[] m_mainParts;
        private readonly string[] m_singleParts;

        public DerivedObjectDetailInfo(DetailType type, string[] mainParts, string[] singleParts)
        {
            m_type = type;
            m_mainParts = mainParts;
            m_singleParts = singleParts;
        }

        public DetailType GetDetailType() => m_type;

        public string[] GetMainPartsDetailed() => m_mainParts;

        public string[] GetSinglePartsDetailed() => m_singleParts;
    }
}
