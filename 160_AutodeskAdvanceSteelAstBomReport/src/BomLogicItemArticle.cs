/*
 * Gives article items a DSTV step that builds an attribute set on top of the parent's attributes,
 * fills it and converts it to tokens, while leaving the writer string unchanged.
 */
using System.Windows;
using DSCROOTSCOMLib;

namespace Autodesk.AdvanceSteel.AstBomReport
{
    public class BomLogicItemArticle : BomLogicItem
    {
        public BomLogicItemArticle(LogicItemType nType,
            BomItem bomItem) : base(nType, bomItem)
        {
        }

        public override void writeDstv(ref string writer, BomLogicAttributeSet parentAttrs, ref BomUnits bomUnits, ref BomDstvTemplate _dstvTemplate)
        {
            BomLogicAttributeSet attrSet = new BomLogicAttributeSet(parentAttrs);

            fillAttributes(ref attrSet, ref bomUnits);

            GenericString attrTokens;
            attrSet.FillTokens(out attrTokens);
        }
    }
}
