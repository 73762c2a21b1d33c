namespace Autodesk.AdvanceSteel.AstBomReport
{
	/// <summary>
	/// Summary description for BomLogicItemFootingIsolated.
	/// </summary>
	internal class BomLogicItemFootingIsolated : BomLogicItemPlate
	{
		/// <summary>
		/// All behaviour comes from the plate item.
		/// </summary>
		public BomLogicItemFootingIsolated(LogicItemType nType, BomItem bomItem)
			:base(nType, bomItem)
		{
		}
	}
}
