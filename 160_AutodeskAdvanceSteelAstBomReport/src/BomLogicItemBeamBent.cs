/*
 * Reports bent beam items, and derives directly from BomLogicItem rather than from the straight
 * beam class. The XML output and the attribute set add system length, bend radius, weight per
 * metre and paint per metre to the base data. The XML holds raw invariant numbers, and the
 * attributes hold display-unit strings. writeDstv first fills attributes and builds tokens, then
 * follows the same H or W, N and A record scheme as straight beams, using the same beam template
 * parts.
 */
using System.Windows;
using System.Xml;
using DSCROOTSCOMLib;

namespace Autodesk.AdvanceSteel.AstBomReport
{
    public class BomLogicItemBeamBent : BomLogicItem
    {
        public BomLogicItemBeamBent(LogicItemType nType,
            BomItem bomItem) : base(nType, bomItem)
        {
        }

        public override void writeXml(ref XmlTextWriter writer, ref LogicSummaryInfo ParentInfo)
        {
            base.writeXml(ref writer, ref ParentInfo);
            
            // The cast requires a BomBentBeamItem; any other item type throws
            // InvalidCastException.
            BomBentBeamItem item = (BomBentBeamItem)m_myItem;
            // Dump additional information here
            writer.WriteElementString("ISysLength", XmlConvert.ToString(item.SysLength));
            // IRadius carries the bend radius here, under the same key a straight beam uses for
            // its radius.
            writer.WriteElementString("IRadius", XmlConvert.ToString(item.BentRadius));
            writer.WriteElementString("IWeightMetre", XmlConvert.ToString(item.MetreWeight));
            writer.WriteElementString("IPaintMetre", XmlConvert.ToString(item.MetrePaint));
        }

        /// <summary>
        /// A main part not from an immaterial main part gets H. Any other part gets W and A. In
        /// either case N follows only when NCFile is non-empty, and each record is a newline and
        /// tag letter, then a separator and evaluated value per template tag.
        /// </summary>
        public override void writeDstv(ref string writer, BomLogicAttributeSet parentAttrs, ref BomUnits bomUnits, ref BomDstvTemplate _dstvTemplate)
        {
            BomLogicAttributeSet attrSet = new BomLogicAttributeSet(parentAttrs);

            fillAttributes(ref attrSet, ref bomUnits);

            GenericString attrTokens;
            attrSet.FillTokens(out attrTokens);

            // Begin dump information

            // The main beam is exported using the H tag and the slice beams use the W tag
            if (m_myItem.IsMainPart && !isFromImmaterialMainpart())
            {
                // Uses the straight-beam H template part, so bent and straight main beams share
                // one H layout.
                DstvTag[] tagsH = _dstvTemplate.getDstvTagAt(eDstvTemplatePart.kDstvTagH_Beam);
                writer = writer + "\nH";
                for (int i = 0; i < tagsH.Length; i++)
                {
                    string sValue = attrSet.EvaluateDstvTagItem(ref attrTokens, ref tagsH[i], _dstvTemplate.PutSpaceForEmptyValues);
                    writer = writer + _dstvTemplate.Separator + sValue;
                }

                //-process 'N' tag
                if (!string.IsNullOrEmpty(m_myItem.NCFile))
                {
                    DstvTag[] tagsN = _dstvTemplate.getDstvTagAt(eDstvTemplatePart.kDstvTagN_Beam);
                    writer = writer + "\nN";
                    for (int i = 0; i < tagsN.Length; i++)
                    {
                        string sValue = attrSet.EvaluateDstvTagItem(ref attrTokens, ref tagsN[i], _dstvTemplate.PutSpaceForEmptyValues);
                        writer = writer + _dstvTemplate.Separator + sValue;
                    }
                }
            }
            else
            {
                //-process 'W' tag
                writer = writer + "\nW";
                // W, N and A also read the straight-beam template parts.
                DstvTag[] tagsW = _dstvTemplate.getDstvTagAt(eDstvTemplatePart.kDstvTagW_Beam);
                for (int i = 0; i < tagsW.Length; i++)
                {
                    string sValue = attrSet.EvaluateDstvTagItem(ref attrTokens, ref tagsW[i], _dstvTemplate.PutSpaceForEmptyValues);
                    writer = writer + _dstvTemplate.Separator + sValue;
                }

                //-process 'N' tag
                if (!string.IsNullOrEmpty(m_myItem.NCFile))
                {
                    DstvTag[] tagsN = _dstvTemplate.getDstvTagAt(eDstvTemplatePart.kDstvTagN_Beam);
                    writer = writer + "\nN";
                    for (int i = 0; i < tagsN.Length; i++)
                    {
                        string sValue = attrSet.EvaluateDstvTagItem(ref attrTokens, ref tagsN[i], _dstvTemplate.PutSpaceForEmptyValues);
                        writer = writer + _dstvTemplate.Separator + sValue;
                    }
                }

                //-process 'A' tag
                writer = writer + "\nA";
                DstvTag[] tagsA = _dstvTemplate.getDstvTagAt(eDstvTemplatePart.kDstvTagA_Beam);
                for (int i = 0; i < tagsA.Length; i++)
                {
                    string sValue = attrSet.EvaluateDstvTagItem(ref attrTokens, ref tagsA[i], _dstvTemplate.PutSpaceForEmptyValues);
                    writer = writer + _dstvTemplate.Separator + sValue;
                }
            }
            // Called once after whichever branch ran, with the tokens evaluated while writing.
            BomUpdReqUsedObjDataTracker.addTokensFromItem(m_myItem, attrSet.EvaluatedDstvTokens);

        }

        /// <summary>
        /// Adds the four bent-beam values on top of the base attributes; no FillEmptyTokens pass
        /// follows, unlike in the straight beam's fillAttributes.
        /// </summary>
        public override void fillAttributes(ref BomLogicAttributeSet attrSet, ref BomUnits bomUnits)
        {
            base.fillAttributes(ref attrSet, ref bomUnits);

            BomBentBeamItem item = (BomBentBeamItem)m_myItem;

            attrSet.AddAttr("ISysLength", bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(item.SysLength, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IRadius", bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(item.BentRadius, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IWeightMetre", bomUnits.UnitsManager.UnitOfWeightPerDistance.GetDisplayString(item.MetreWeight, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IPaintMetre", bomUnits.UnitsManager.UnitOfAreaPerDistance.GetDisplayString(item.MetrePaint, bomUnits.TrimLastZeros));
        }
    }
}
