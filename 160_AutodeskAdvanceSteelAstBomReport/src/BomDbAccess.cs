using System.Collections.Generic;

namespace Autodesk.AdvanceSteel.AstBomReport
{
    /// <summary>
    /// Report database helpers.
    /// </summary>
    public static class BomDbAccess
    {
        /// <summary>Gives every attribute without a value an empty text (a space when asked).</summary>
        public static void FillEmptyTokens(ref BomLogicAttributeSet attrSet, bool withSpace)
        {
            Dictionary<string, object> attrs = attrSet.getDictionary();
            foreach (string name in new List<string>(attrs.Keys))
            {
                if (attrs[name] == null || attrs[name] as string == "")
                {
                    attrs[name] = withSpace ? " " : "";
                }
            }
        }
    }
}
