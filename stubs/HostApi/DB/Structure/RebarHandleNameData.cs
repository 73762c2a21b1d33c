// Stand-in for the CAD host's data-model API: RebarHandleNameData, asks a rebar server for a custom handle's name.
namespace Autodesk.Revit.DB.Structure
{
    public class RebarHandleNameData : APIObject
    {
        public RebarHandleNameData(int tag) => Tag = tag;

        internal int Tag { get; }

        internal string Name { get; private set; }

        public int GetCustomHandleTag() => Tag;

        public void SetCustomHandleName(string name) => Name = name;
    }
}
