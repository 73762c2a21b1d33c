/*
 * Shop-bolt variant of the bolt logic item; its fillAttributes override only calls the base
 * version, so it adds no behaviour of its own.
 */
namespace Autodesk.AdvanceSteel.AstBomReport
{
	/// <summary>
	/// Summary description for BomLogicItemBoltShop.
	/// </summary>
	public class BomLogicItemBoltShop : BomLogicItemBolt
	{
		public BomLogicItemBoltShop(LogicItemType nType, BomItem bomItem) : base(nType, bomItem)
		{
		}

		public override void fillAttributes(ref BomLogicAttributeSet attrSet, ref BomUnits bomUnits)
		{
			base.fillAttributes (ref attrSet, ref bomUnits);
		}

	}
}
