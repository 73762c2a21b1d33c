// Stand-in for the steel host's modelling API: an anchor-bolt group.
namespace Autodesk.AdvanceSteel.Modelling
{
    public class AnchorPattern : BoltPattern
    {
        public override eObjectType Type() => eObjectType.kAnchorPattern;
    }
}
