/*
 * Turns an anchor bill-of-materials item into report output: XML elements, a set of named display
 * attributes, and DSTV text records. fillAttributes builds its own attribute set instead of using
 * the bolt base's, formatting sizes and weights through the report's unit settings. In DSTV mode
 * it also numbers each distinct anchor through a shared global tracker. writeDstv depends on that:
 * it clears m_bExists, then calls fillAttributes, which sets the flag when the anchor was already
 * numbered. It then writes an S record only for the first occurrence and an A record every time.
 * The shop and site subclasses only forward their constructor arguments.
 */
using System.Collections.Generic;
using System.Windows;
using System.Xml;
using DSCROOTSCOMLib;

namespace Autodesk.AdvanceSteel.AstBomReport
{
    /// <summary>
    /// Reuses the bolt base for construction and for the inherited XML output, and overrides the
    /// attribute and DSTV steps to handle anchor-specific data.
    /// </summary>
    public class BomLogicItemAnchor : BomLogicItemBolt
    {
        public BomLogicItemAnchor(LogicItemType nType,
            BomItem bomItem) : base(nType, bomItem)
        {
        }

        /// <summary>
        /// Writes the bolt base's elements first, then appends IUnfoldedLength as an
        /// invariant-culture number through XmlConvert, so it follows all the inherited elements.
        /// </summary>
        public override void writeXml(ref XmlTextWriter writer, ref LogicSummaryInfo ParentInfo)
        {
            base.writeXml(ref writer, ref ParentInfo);

            // The cast assumes the wrapped item is a BomAnchorItem; any other item type throws
            // InvalidCastException here.
            BomAnchorItem item = (BomAnchorItem)m_myItem;

            writer.WriteElementString("IUnfoldedLength", XmlConvert.ToString(item.UnfoldedLength));
        }

        /// <summary>
        /// Fills the set directly rather than through base.fillAttributes, so every anchor
        /// attribute must be added here. Lengths go through UnitOfDistance and weights through
        /// UnitOfWeight, both honouring TrimLastZeros. Quantities and IUnfoldedLength are added as
        /// raw values.
        /// </summary>
        public override void fillAttributes(ref BomLogicAttributeSet attrSet, ref BomUnits bomUnits)
        {
            BomAnchorItem item = (BomAnchorItem)m_myItem;

            // The name is stored with an @ prefix.
            string sName = "@" + item.Name;
            
            attrSet.AddAttr("IName", sName);
            attrSet.AddAttr("IClass", item.ItemClass);
            attrSet.AddAttr("ISet", item.SetName);
            attrSet.AddAttr("IStandard", item.Standard);
            attrSet.AddAttr("IScrewName", item.NameBolt);
            attrSet.AddAttr("IMaterial", item.MaterialName);
            attrSet.AddAttr("ICoating", item.CoatingName);
            attrSet.AddAttr("IDiameter", bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(item.Diameter , bomUnits.TrimLastZeros));
            attrSet.AddAttr("ILength", bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(item.BoltLength, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IRadius", bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(item.Radius, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IQuantity", m_nQuantity);
            attrSet.AddAttr("IWeight", bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(m_dfWeight, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IExactWeight", bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(m_dfExactWeight, bomUnits.TrimLastZeros));
            attrSet.AddAttr("ITotalWeight", bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(m_dfTotalWeight, bomUnits.TrimLastZeros));
            attrSet.AddAttr("ITotalExactWeight", bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(m_dfTotalExactWeight, bomUnits.TrimLastZeros));
            // The unit weights repeat the per-item values m_dfWeight and m_dfExactWeight under a
            // second pair of keys.
            attrSet.AddAttr("IUnitWeight", bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(m_dfWeight, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IUnitExactWeight", bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(m_dfExactWeight, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IGlobalWeight", bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(m_dfGroupWeight, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IGlobalExactWeight", bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(m_dfGroupExactWeight, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IGlobalQuantity", m_nGroupQuantity);
            attrSet.AddAttr("IUnfoldedLength", item.UnfoldedLength);

            // The numbering below runs only when a DSTV template is active, and it changes shared
            // static tracker state and m_bExists, so its order relative to writeDstv matters.
            if (BomModelExtractRepr.IsDstvTemplate())
            {
                // these are the parameters that are used to track used anchors.
                BomDstvGlobalItemTracker.AnchorData rAnchor;
                // The lookup key is length, standard, set, diameter, the first and third external
                // values and the unfolded length; nNumber starts at 0 and is set only for a new
                // entry.
                rAnchor.dBoltLength = item.BoltLength;
                rAnchor.sStandard = item.Standard;
                rAnchor.sSetName = item.SetName;
                rAnchor.dDiameter = item.Diameter;
                // Indexing External up to [3] in this block assumes at least four entries; fewer
                // throw IndexOutOfRangeException.
                rAnchor.sExternal1 = item.External[0];
                rAnchor.sExternal3 = item.External[2];
                rAnchor.dUnfoldedLength = item.UnfoldedLength;
                rAnchor.nNumber = 0;

                long nNumber;

                // A result of -1 means no match: the global counter is incremented and its new
                // value becomes this anchor's number, so a counter of 4 gives number 5, which is
                // stored with the entry. Any other result is used as the number itself, so
                // matching anchors share one INum.
                if ((nNumber = BomDstvGlobalItemTracker.IsAnchorUsed(rAnchor)) == -1)
                {
                    BomDstvGlobalItemTracker.AnchorNumber = BomDstvGlobalItemTracker.AnchorNumber + 1;
                    nNumber = BomDstvGlobalItemTracker.AnchorNumber;
                    rAnchor.nNumber = nNumber;
                    BomDstvGlobalItemTracker.AddUsedAnchor(rAnchor);
                }
                else
                    m_bExists = true; // this is very important to decide if the S tag for this bolt should be outputted.

                // INum and IPNum both receive the tracker number, and IOrder receives the item's
                // DSTV order.
                attrSet.AddAttr("IOrder", m_nDstvItemOrder.ToString());
                attrSet.AddAttr("INum", nNumber.ToString());
                attrSet.AddAttr("IPNum", nNumber.ToString());
                // sName is reused here for the first external value, again with an @ prefix.
                sName = "@" + item.External[0];
                attrSet.AddAttr("IExternal1", sName);
                attrSet.AddAttr("IExternal2", item.External[1]);
                attrSet.AddAttr("IExternal3", item.External[2]);
                attrSet.AddAttr("IExternal4", item.External[3]);
            }
        }

        /// <summary>
        /// Appends this anchor's DSTV records to writer. Each record is a newline and a tag letter,
        /// then the separator and evaluated value for each template tag; with separator ',' and
        /// values 20 and 300, an A record adds a line reading A,20,300.
        /// </summary>
        public override void writeDstv(ref string writer, BomLogicAttributeSet parentAttrs,
            ref BomUnits bomUnits, ref BomDstvTemplate _dstvTemplate)
        {
            // The reset must come before fillAttributes, which sets m_bExists again only when the
            // tracker already knows this anchor; otherwise a flag left from an earlier export
            // would suppress the S record.
            m_bExists = false; //reset flag to false before re-exporting it
                               // this is assuming that the anchors are cloned with the same reference set and data (that is different)
                               // i.e. two anchors cloned will have the same # and be treated as just one new anchor for NC export file purpose

            BomLogicAttributeSet attrSet = new BomLogicAttributeSet(parentAttrs);

            fillAttributes(ref attrSet, ref bomUnits);

            GenericString attrTokens;
            // The tokens are built once and shared by every tag evaluation below.
            attrSet.FillTokens(out attrTokens);

            // Begin dump of bolt information

            if (((BomAnchorItem)m_myItem).isExplodable())
            {
                //-process 's' tag
                if (!m_bExists) // we only need S tag record if it has not been output before, i.e. the item is not identical to a cloned one
                {
                    writer = writer + "\nS";
                    // Explodable anchors read their S and A tag lists from the BoltE template
                    // parts.
                    DstvTag[] tagsS = _dstvTemplate.getDstvTagAt(eDstvTemplatePart.kDstvTagS_BoltE);
                    for (int i = 0; i < tagsS.Length; i++)
                    {
                        string sValue = attrSet.EvaluateDstvTagItem(ref attrTokens, ref tagsS[i], _dstvTemplate.PutSpaceForEmptyValues);
                        writer = writer + _dstvTemplate.Separator + sValue;
                    }
                }

                //-process 'A' tag
                writer = writer + "\nA";
                DstvTag[] tagsA = _dstvTemplate.getDstvTagAt(eDstvTemplatePart.kDstvTagA_BoltE);
                for (int i = 0; i < tagsA.Length; i++)
                {
                    string sValue = attrSet.EvaluateDstvTagItem(ref attrTokens, ref tagsA[i], _dstvTemplate.PutSpaceForEmptyValues);
                    writer = writer + _dstvTemplate.Separator + sValue;
                }
            }
            else if (getType() == LogicItemType.kBoltSite)
            {
                if (!m_bExists) // we only need S tag record if it has not been output before, i.e. the item is not identical to a cloned one
                {
                    writer = writer + "\nS";
                    // Site-type items, where getType() is kBoltSite, use the BoltS template parts;
                    // because the branches are tested in order, an explodable site anchor still
                    // takes the BoltE branch above.
                    DstvTag[] tagsS = _dstvTemplate.getDstvTagAt(eDstvTemplatePart.kDstvTagS_BoltS);
                    for (int i = 0; i < tagsS.Length; i++)
                    {
                        string sValue = attrSet.EvaluateDstvTagItem(ref attrTokens, ref tagsS[i], _dstvTemplate.PutSpaceForEmptyValues);
                        writer = writer + _dstvTemplate.Separator + sValue;
                    }
                }

                writer = writer + "\nA";
                DstvTag[] tagsA = _dstvTemplate.getDstvTagAt(eDstvTemplatePart.kDstvTagA_BoltS);
                for (int i = 0; i < tagsA.Length; i++)
                {
                    string sValue = attrSet.EvaluateDstvTagItem(ref attrTokens, ref tagsA[i], _dstvTemplate.PutSpaceForEmptyValues);
                    writer = writer + _dstvTemplate.Separator + sValue;
                }
            }
            else
            {
                if (!m_bExists) // we only need S tag record if it has not been output before, i.e. the item is not identical to a cloned one
                {
                    writer = writer + "\nS";
                    // All other anchors use the plain Bolt template parts.
                    DstvTag[] tagsS = _dstvTemplate.getDstvTagAt(eDstvTemplatePart.kDstvTagS_Bolt);
                    for (int i = 0; i < tagsS.Length; i++)
                    {
                        string sValue = attrSet.EvaluateDstvTagItem(ref attrTokens, ref tagsS[i], _dstvTemplate.PutSpaceForEmptyValues);
                        writer = writer + _dstvTemplate.Separator + sValue;
                    }
                }

                writer = writer + "\nA";
                DstvTag[] tagsA = _dstvTemplate.getDstvTagAt(eDstvTemplatePart.kDstvTagA_Bolt);
                for (int i = 0; i < tagsA.Length; i++)
                {
                    string sValue = attrSet.EvaluateDstvTagItem(ref attrTokens, ref tagsA[i], _dstvTemplate.PutSpaceForEmptyValues);
                    writer = writer + _dstvTemplate.Separator + sValue;
                }
            }
            // Records the tokens evaluated during this export against the item, after every record
            // for it has been appended.
            BomUpdReqUsedObjDataTracker.addTokensFromItem(m_myItem, attrSet.EvaluatedDstvTokens);
        }
    }

    /// <summary>
    /// Adds nothing to BomLogicItemAnchor and serves only as a distinct shop type.
    /// </summary>
    public class BomLogicItemAnchorShop : BomLogicItemAnchor
    {
        public BomLogicItemAnchorShop(LogicItemType nType,
            BomItem bomItem) : base(nType, bomItem)
        {
        }
    }

    /// <summary>
    /// Adds nothing to BomLogicItemAnchor and serves only as a distinct site type.
    /// </summary>
    public class BomLogicItemAnchorSite : BomLogicItemAnchor
    {
        public BomLogicItemAnchorSite(LogicItemType nType,
            BomItem bomItem) : base(nType, bomItem)
        {
        }
    }
}
