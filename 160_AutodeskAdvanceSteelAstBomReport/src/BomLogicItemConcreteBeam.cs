/*
 * Concrete beam logic item that writes its XML record through the beam base class writeXml and
 * adds no elements of its own.
 */
using System.Xml;

namespace Autodesk.AdvanceSteel.AstBomReport
{
	/// <summary>
	/// Summary description for BomLogicItemConcreteBeam.
	/// </summary>
	internal class BomLogicItemConcreteBeam : BomLogicItemBeam
	{
		public BomLogicItemConcreteBeam(LogicItemType nType, BomItem bomItem) : base(nType, bomItem)
		{
		}

		public override void writeXml(ref System.Xml.XmlTextWriter writer,
				ref LogicSummaryInfo ParentInfo)
		{
			base.writeXml(ref writer, ref ParentInfo);

			BomBeamItem myItem = (BomBeamItem)m_myItem;
		}
	}
}
