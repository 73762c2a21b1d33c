// Stand-in for the steel host's managed API: the store a rule saves its parameters to and loads them from, by name.
namespace Autodesk.AdvanceSteel.ConstructionTypes
{
    public interface IFiler
    {
        void WriteVersion(int version);

        int ReadVersion();

        void WriteItem(object value, string name);

        object ReadItem(string name);
    }
}
