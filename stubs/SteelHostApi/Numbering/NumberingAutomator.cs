// Stand-in for the steel host's numbering API: the numbering methods.
namespace Autodesk.AdvanceSteel.Numbering
{
    public static class NumberingAutomator
    {
        public enum PartMainNumbering
        {
            None,
            BestCost
        }

        public enum PartSingleNumbering
        {
            None,
            PrefixTestMain
        }
    }
}
