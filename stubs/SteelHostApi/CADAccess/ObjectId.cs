// Stand-in for the steel host's CAD access API: the id of a model object.
namespace Autodesk.AdvanceSteel.CADAccess
{
    public struct ObjectId
    {
        private readonly long m_Id;

        public ObjectId(long id)
        {
            m_Id = id;
        }

        public long AsOldId() => m_Id;
    }
}
