// Stand-in for the steel host's arrangement API: how holes or bolts are laid out.
namespace Autodesk.AdvanceSteel.Arrangement
{
    public class Arranger
    {
        public virtual int Count => 1;
    }
}
