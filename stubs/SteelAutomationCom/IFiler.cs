// Stand-in for the steel automation COM library: the interface a rule saves and loads its properties through.
namespace AstSTEELAUTOMATIONLib
{
    public interface IFiler
    {
        int readVersion();
        void writeVersion(int nVersion);
        object readItem(string atStr);
        void writeItem(object Val, string atStr);
    }
}
