/*
 * Extends the straight beam report item with compound-beam data. MNum, MName, MQuantity and
 * behavior are appended after the beam's XML elements and attributes, while DSTV export is
 * inherited unchanged from the beam class.
 */
using DSCROOTSCOMLib;
using System.Windows;
using System.Xml;

namespace Autodesk.AdvanceSteel.AstBomReport
{
    public class BomLogicItemBeamCompound : BomLogicItemBeam
    {
      public BomLogicItemBeamCompound(LogicItemType nType, BomItem bomItem) : base(nType, bomItem)
      {
      }

        public override void writeXml(ref XmlTextWriter writer, ref LogicSummaryInfo ParentInfo)
        {
            base.writeXml(ref writer, ref ParentInfo);

            BomCompoundBeamItem item = (BomCompoundBeamItem)m_myItem;
            // Dump additional information here
            writer.WriteElementString("MNum", item.Num);
            writer.WriteElementString("MName", item.Name);
            writer.WriteElementString("MQuantity", item.Quantity.ToString());
            writer.WriteElementString("behavior", item.behavior);
        }

        public override void fillAttributes(ref BomLogicAttributeSet attrSet, ref BomUnits bomUnits)
        {
            // The beam base has already run FillEmptyTokens before the compound attributes exist,
            // so it runs again below to cover them.
            base.fillAttributes(ref attrSet, ref bomUnits);
            BomCompoundBeamItem item = (BomCompoundBeamItem)m_myItem;
            attrSet.AddAttr("MNum", item.Num);
            attrSet.AddAttr("MName", item.Name);
            attrSet.AddAttr("MQuantity", item.Quantity);
            attrSet.AddAttr("behavior", item.behavior);
            BomDbAccess.FillEmptyTokens(ref attrSet, false);
        }
    }
}
