// Stand-in for the steel host's developer utilities: the handler the steel engine reports its internal assertions to.
namespace Autodesk.AdvanceSteel.DevUtilities
{
    public interface IAssertHnd
    {
        void Assert(string strMessage, string strFile, uint nLine);
    }
}
