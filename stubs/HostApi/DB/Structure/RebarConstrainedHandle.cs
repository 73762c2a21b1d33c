// Stand-in for the CAD host's data-model API: RebarConstrainedHandle, a handle of a rebar that constraints hold.
namespace Autodesk.Revit.DB.Structure
{
    public class RebarConstrainedHandle : APIObject
    {
        private readonly Rebar m_rebar;

        internal RebarConstrainedHandle(Rebar rebar, (RebarHandleType Type, int Tag) key)
        {
            m_rebar = rebar;
            Key = key;
        }

        internal (RebarHandleType Type, int Tag) Key { get; }

        public RebarHandleType GetHandleType() => Key.Type;

        public bool IsCustomHandle() => Key.Type == RebarHandleType.Custom;

        public int GetCustomHandleTag() => Key.Tag;

        public void Move(XYZ moveVector) => m_rebar.MoveHandle(Key.Type, moveVector);
    }
}
