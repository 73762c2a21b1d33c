/*
 * Logic item for a detail drawing whose XML record holds only the item's id and its UpdReqUsedIds
 * value; everything else comes from the base class.
 */
using System.Xml;

namespace Autodesk.AdvanceSteel.AstBomReport
{
    /// <summary>
    /// Summary description for BomLogicItemDetailDrawing.
    /// </summary>
    public class BomLogicItemDetailDrawing : BomLogicItem
    {
        public BomLogicItemDetailDrawing(LogicItemType nType, BomItem bomItem) : base(nType, bomItem)
		{
		}

		public override void writeXml(ref System.Xml.XmlTextWriter writer,
				ref LogicSummaryInfo ParentInfo)
		{
			writer.WriteElementString("id", m_myItem.Id);
			writer.WriteElementString("UpdReqUsedIds", m_myItem.UpdReqUsedIds);
		}
	}
}
