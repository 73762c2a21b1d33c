/*
 * Base of the report item kinds. The constructor copies the per-piece quantities and weights from
 * the extracted item. calculate must run before writeXml or fillAttributes, because totals and the
 * group quantity stay 0 until it does. cumulate adds another equal item's quantity, so calculate
 * has to follow any merging. Kinds override calculateQuantities, cumulate, writeDstv and
 * fillAttributes to add their own values.
 */
using System.Xml;

namespace Autodesk.AdvanceSteel.AstBomReport
{
    /// <summary>
    /// One line of a bill of materials, built from an extracted item: its quantities and weights,
    /// its XML element values and its DSTV attributes. The kinds of item add their own values.
    /// </summary>
    public class BomLogicItem
    {
        protected BomItem m_myItem;
        protected LogicItemType m_nType;

        protected int m_nQuantity;
        protected int m_nExplicitQuantity;
        protected int m_nMainPartQuantity;
        /// <summary>
        /// Set only by calculateQuantities; 0 until calculate runs.
        /// </summary>
        protected int m_nGroupQuantity;

        protected double m_dfWeight;
        protected double m_dfExactWeight;
        protected double m_dfTotalWeight;
        protected double m_dfTotalExactWeight;
        protected double m_dfGroupWeight;
        protected double m_dfGroupExactWeight;

        protected double m_area;
        protected double m_sawLength;

        /// <summary>The item's position in the DSTV list.</summary>
        public long m_nDstvItemOrder;

        /// <summary>Values of the list template's mapped attributes, written as extra XML elements.</summary>
        protected BomLogicAttributeSet m_EvaluatedMappingAttrs = new BomLogicAttributeSet();

        /// <summary>
        /// Only per-piece values are copied here; every total and group value starts at 0.
        /// </summary>
        public BomLogicItem(LogicItemType nType, BomItem bomItem)
        {
            m_nType = nType;
            m_myItem = bomItem;
            m_nQuantity = bomItem.Quantity;
            m_nExplicitQuantity = bomItem.ExplicitQuantity;
            m_nMainPartQuantity = bomItem.MainPartQuantity;
            m_dfWeight = bomItem.Weight;
            m_dfExactWeight = bomItem.ExactWeight;
        }

        public LogicItemType getType()
        {
            return m_nType;
        }

        public BomItem Item
        {
            get { return m_myItem; }
        }

        public int Quantity
        {
            get { return m_nQuantity; }
        }

        protected bool isFromImmaterialMainpart()
        {
            return m_myItem.IsFromImmaterialMainpart;
        }

        /// <summary>Quantities, then the weights from them.</summary>
        public void calculate()
        {
            // Quantities first, because the weights multiply them. Example: weight 12.5, quantity
            // 4, main part quantity 3 gives group quantity 12, total weight 50 and group weight
            // 150.
            calculateQuantities();
            m_dfTotalWeight = m_dfWeight * m_nQuantity;
            m_dfTotalExactWeight = m_dfExactWeight * m_nQuantity;
            m_dfGroupWeight = m_dfWeight * m_nGroupQuantity;
            m_dfGroupExactWeight = m_dfExactWeight * m_nGroupQuantity;
        }

        /// <summary>The group quantity counts the item once per main part.</summary>
        public virtual void calculateQuantities()
        {
            m_nGroupQuantity = m_nQuantity * m_nMainPartQuantity;
        }

        /// <summary>Merges an equal item of the list into this one.</summary>
        public virtual void cumulate(BomLogicItem other)
        {
            // Only the piece count is merged. Totals stay stale until calculate runs again.
            m_nQuantity += other.m_nQuantity;
        }

        public virtual void writeXml(ref XmlTextWriter writer, ref LogicSummaryInfo ParentInfo)
        {
            writer.WriteElementString("IName", m_myItem.Name);
            writer.WriteElementString("IClass", m_myItem.ItemClass);
            writer.WriteElementString("INum", m_myItem.Num);
            // IPNum is written with the same Num as INum.
            writer.WriteElementString("IPNum", m_myItem.Num);
            writer.WriteElementString("IMaterial", m_myItem.MaterialName);
            writer.WriteElementString("ICoating", m_myItem.CoatingName);
            writer.WriteElementString("IIsMP", m_myItem.IsMainPart ? "1" : "0");
            writer.WriteElementString("IQuantity", m_nQuantity.ToString());
            // XmlConvert writes culture-invariant numbers, such as 12.5 and never 12,5, unlike the
            // unit-formatted DSTV values.
            writer.WriteElementString("IWeight", XmlConvert.ToString(m_dfWeight));
            writer.WriteElementString("IExactWeight", XmlConvert.ToString(m_dfExactWeight));
            writer.WriteElementString("ITotalWeight", XmlConvert.ToString(m_dfTotalWeight));
            writer.WriteElementString("ITotalExactWeight", XmlConvert.ToString(m_dfTotalExactWeight));
            writer.WriteElementString("IGlobalWeight", XmlConvert.ToString(m_dfGroupWeight));
            writer.WriteElementString("IGlobalQuantity", m_nGroupQuantity.ToString());
            // Reads External[0..3], so External needs at least four entries.
            for (int i = 0; i < 4; i++)
            {
                writer.WriteElementString("IExternal" + (i + 1), m_myItem.External[i]);
            }
            writer.WriteElementString("UpdReqUsedIds", m_myItem.UpdReqUsedIds);
            // When ParentInfo is null, no summary is kept. The total weight is summed, not the
            // group weight.
            if (ParentInfo != null)
            {
                ParentInfo.ItemCount++;
                ParentInfo.TotalWeight += m_dfTotalWeight;
            }
        }

        /// <summary>
        /// The base writes no DSTV record; item kinds that appear in DSTV lists override this.
        /// </summary>
        public virtual void writeDstv(ref string writer, BomLogicAttributeSet parentAttrs, ref BomUnits bomUnits, ref BomDstvTemplate _dstvTemplate)
        {
        }

        public virtual void fillAttributes(ref BomLogicAttributeSet attrSet, ref BomUnits bomUnits)
        {
            // AddAttr keeps the first value a name gets. A value already in attrSet, for example
            // one copied from the parent set, is kept over these.
            attrSet.AddAttr("IName", m_myItem.Name);
            attrSet.AddAttr("IClass", m_myItem.ItemClass);
            // Set by the caller before filling; 0 if never set.
            attrSet.AddAttr("IOrder", m_nDstvItemOrder.ToString());
            attrSet.AddAttr("INum", m_myItem.Num);
            attrSet.AddAttr("IPNum", m_myItem.Num);
            attrSet.AddAttr("IMaterial", m_myItem.MaterialName);
            attrSet.AddAttr("ICoating", m_myItem.CoatingName);
            // Stored as an int, not text; EvaluateDstvTagItem turns it into text with ToString.
            attrSet.AddAttr("IQuantity", m_nQuantity);
            // Formatted in the report's weight unit, with trailing zeros dropped when
            // TrimLastZeros is set.
            attrSet.AddAttr("IWeight", bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(m_dfWeight, bomUnits.TrimLastZeros));
            attrSet.AddAttr("ITotalWeight", bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(m_dfTotalWeight, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IGlobalQuantity", m_nGroupQuantity);
            for (int i = 0; i < 4; i++)
            {
                attrSet.AddAttr("IExternal" + (i + 1), m_myItem.External[i]);
            }
        }
    }
}
