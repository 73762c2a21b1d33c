using System.Collections.Generic;

namespace Autodesk.AdvanceSteel.AstBomReport
{
    /// <summary>
    /// Records, per extracted item id, the attribute tokens its DSTV records used, so that a list
    /// is known to need an update when one of those values changes.
    /// </summary>
    public static class BomUpdReqUsedObjDataTracker
    {
        public static readonly Dictionary<string, List<string>> UsedTokens = new Dictionary<string, List<string>>();

        public static void addTokensFromItem(BomItem item, List<string> tokens)
        {
            List<string> used;
            if (!UsedTokens.TryGetValue(item.Id, out used))
            {
                used = new List<string>();
                UsedTokens[item.Id] = used;
            }
            foreach (string token in tokens)
            {
                if (!used.Contains(token))
                {
                    used.Add(token);
                }
            }
        }
    }
}
