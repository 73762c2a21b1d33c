/*
 * Represents a drawing detail in the report and merges repeated details into one entry that lists
 * every drawing they appear on. The constructor seeds the drawing list with the detail's parent
 * drawing. cumulate adds the other item's drawing names and switches this item into list mode. In
 * list mode writeXml omits the per-detail fields and prints the drawing names joined with commas.
 */
using System.Xml;
using System.Collections;

namespace Autodesk.AdvanceSteel.AstBomReport
{
	/// <summary>
	/// Summary description for BomLogicItemDetail.
	/// </summary>
	public class BomLogicItemDetail : BomLogicItem
	{
		/// <summary>
		/// False until cumulate runs on this item; once true, writeXml leaves out the title, scale,
		/// status and other single-detail fields.
		/// </summary>
		private bool m_isDetailsList;

		public string m_detailedObject;
		public string m_detailedObjectType;
		/// <summary>
		/// Drawing pointer To Drawing name.
		/// </summary>
		protected ArrayList m_dwgList;

		public BomLogicItemDetail(LogicItemType nType, BomItem bomItem)
				: base(nType, bomItem)
		{
			BomDetailObject d = (BomDetailObject)m_myItem;
			// The single-part number is preferred; the main-part number is used only when it is
			// null.
			m_detailedObject = d.ObjectSPNum != null ? d.ObjectSPNum : d.ObjectMPNum;
			m_detailedObjectType = d.DrawingTypeName;
			m_dwgList = new ArrayList(1);
			m_dwgList.Add(d.ParentDrawingName);
		}



		public override void writeXml(ref System.Xml.XmlTextWriter writer,
				ref LogicSummaryInfo ParentInfo)
		{
			BomDetailObject myItem = (BomDetailObject)m_myItem;
			if (!m_isDetailsList)
			{
				writer.WriteElementString("DDetailTitle", myItem.Title);
				writer.WriteElementString("DDetailScale", myItem.DetailScale);
				writer.WriteElementString("DDetailStatus", myItem.Status);
				writer.WriteElementString("DDetailChangedOn", myItem.ChangedOn);
				writer.WriteElementString("DDetailType", myItem.DrawingTypeName);
				writer.WriteElementString("DDetailStyle", myItem.DrawingStyle);
				writer.WriteElementString("DProcessName", myItem.ProcessName);
				writer.WriteElementString("DDetailMP", myItem.ObjectMPNum);
				writer.WriteElementString("DDetailSP", myItem.ObjectSPNum);
			}
			writer.WriteElementString("DDetailedObject", m_detailedObject);

			// Names are joined with ', ' in insertion order, so a list of D1 and D2 gives 'D1,
			// D2'. The list always has at least one entry because the constructor adds one and
			// cumulate only appends.
			string sDwg = (string)m_dwgList[0];
			for (int i = 1; i < m_dwgList.Count; i++)
			{
				sDwg += ", ";
				sDwg += (string)m_dwgList[i];
			}
			writer.WriteElementString("DDwgList", sDwg);
			writer.WriteElementString("DDetailedObjectType", m_detailedObjectType);
			writer.WriteElementString("DDrawingNumber", myItem.ParentDrawingNumber);
			writer.WriteElementString("UpdReqUsedIds", myItem.UpdReqUsedIds);
		}

		/// <summary>
		/// The other item must be a BomLogicItemDetail. Its drawing names are appended in order,
		/// skipping any already present by object.Equals, so merging [A, B] into [B] gives [B, A].
		/// </summary>
		public override void cumulate(BomLogicItem other)
		{
			m_isDetailsList = true;
			BomLogicItemDetail o = (BomLogicItemDetail)other;
			for (int i = 0; i < o.m_dwgList.Count; i++)
			{
				bool exist = false;
				for (int j = 0; j < m_dwgList.Count; j++)
				{
					if (Equals(o.m_dwgList[i], m_dwgList[j]))
					{
						exist = true;
						break;
					}
				}
				if (!exist)
				{
					m_dwgList.Add(o.m_dwgList[i]);
				}
			}
		}
	}
}
