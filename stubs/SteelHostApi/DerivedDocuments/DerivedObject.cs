// Stand-in for the steel host's derived-documents API: an object of a drawing (a detail or another view).
namespace Autodesk.AdvanceSteel.DerivedDocuments
{
    public class DerivedObject
    {
        private readonly DerivedObjectInfo m_info;

        public DerivedObject(DerivedObjectInfo info)
        {
            m_info = info;
        }

        public DerivedObjectInfo GetInfo() => m_info;
    }
}
