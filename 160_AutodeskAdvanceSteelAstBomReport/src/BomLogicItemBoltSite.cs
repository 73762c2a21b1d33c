namespace Autodesk.AdvanceSteel.AstBomReport
{
	/// <summary>
	/// Summary description for BomLogicItemBoltSite.
	/// </summary>
	public class BomLogicItemBoltSite : BomLogicItemBolt
	{
		/// <summary>
		/// Site handling comes from the kBoltSite type check in the base writeDstv.
		/// </summary>
		public BomLogicItemBoltSite(LogicItemType nType, BomItem bomItem) : base(nType, bomItem)
		{
		}
	}
}
