/*
 * Reports straight beam items as XML elements with raw invariant-culture values, as a display
 * attribute set formatted through the report's unit settings, and as DSTV records. writeDstv calls
 * fillAttributes, turns the set into tokens, and then chooses records by part role. A main part
 * that does not come from an immaterial main part gets an H record, and any other beam gets W and
 * A records. Either kind also gets an N record when the item names an NC file, and the evaluated
 * tokens are then handed to the used-object tracker.
 */
using System.Windows;
using System.Xml;
using DSCROOTSCOMLib;

namespace Autodesk.AdvanceSteel.AstBomReport
{
    public class BomLogicItemBeam : BomLogicItem
    {
        /// <summary>
        /// Casts the wrapped item to BomBeamItem, so any other item type throws
        /// InvalidCastException at construction, and copies its saw length into m_sawLength.
        /// </summary>
        public BomLogicItemBeam(LogicItemType nType, BomItem bomItem) : base(nType, bomItem)
        {
            BomBeamItem item = (BomBeamItem)m_myItem;
            m_sawLength = item.SawLength;
        }

        /// <summary>
        /// Adds beam geometry after the base elements. Numeric values are written unformatted
        /// through XmlConvert, unlike fillAttributes, which converts them to display units.
        /// </summary>
        public override void writeXml(ref XmlTextWriter writer, ref LogicSummaryInfo ParentInfo)
        {
            base.writeXml(ref writer, ref ParentInfo);

            BomBeamItem item = (BomBeamItem)(m_myItem);
            writer.WriteElementString("IWebSawCutBitmapFilename", item.webSawCutBitmapFilename);
            writer.WriteElementString("IFlangeSawCutBitmapFilename", item.flageSawCutBitmapFilename);
            writer.WriteElementString("ISysLength", XmlConvert.ToString(item.SysLength));
            writer.WriteElementString("ISawLength", XmlConvert.ToString(item.SawLength));
            writer.WriteElementString("IAngleX1", XmlConvert.ToString(item.AngleX1));
            writer.WriteElementString("IAngleY1", XmlConvert.ToString(item.AngleY1));
            writer.WriteElementString("IAngleX2", XmlConvert.ToString(item.AngleX2));
            writer.WriteElementString("IAngleY2", XmlConvert.ToString(item.AngleY2));
            writer.WriteElementString("IRadius", XmlConvert.ToString(item.Radius));
            writer.WriteElementString("IWeightMetre", XmlConvert.ToString(item.MetreWeight));
            writer.WriteElementString("IPaintMetre", XmlConvert.ToString(item.MetrePaint));
            writer.WriteElementString("IBevelledNote", item.BevelledNote);
            writer.WriteElementString("IEf", XmlConvert.ToString(item.Ef));
            writer.WriteElementString("IEw", XmlConvert.ToString(item.Ew));
            writer.WriteElementString("IDf", XmlConvert.ToString(item.Df));
            writer.WriteElementString("IDw", XmlConvert.ToString(item.Dw));
            writer.WriteElementString("IBf", XmlConvert.ToString(item.Bf));
            writer.WriteElementString("IBw", XmlConvert.ToString(item.Bw));
            writer.WriteElementString("ICf", XmlConvert.ToString(item.Cf));
            writer.WriteElementString("ICw", XmlConvert.ToString(item.Cw));
        }

        /// <summary>
        /// Each record starts with a newline and its tag letter, and every template tag then adds
        /// the template separator and its evaluated value. With separator ',' and tags that
        /// evaluate to 10 and 250, a W record becomes W,10,250 on its own line.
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
                // Main parts not from an immaterial main part take the H record from
                // kDstvTagH_Beam and never get an A record.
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
                    // N is written only when NCFile is neither null nor empty, and it uses the
                    // same template part in both branches.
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
                // Non-main parts, and main parts from an immaterial main part, get W, then an
                // optional N, then A, in that fixed order.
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
                // Unlike the H branch, this branch always adds an A record.
                DstvTag[] tagsA = _dstvTemplate.getDstvTagAt(eDstvTemplatePart.kDstvTagA_Beam);
                for (int i = 0; i < tagsA.Length; i++)
                {
                    string sValue = attrSet.EvaluateDstvTagItem(ref attrTokens, ref tagsA[i], _dstvTemplate.PutSpaceForEmptyValues);
                    writer = writer + _dstvTemplate.Separator + sValue;
                }
            }
            // Runs after all records are appended, whichever branch was taken.
            BomUpdReqUsedObjDataTracker.addTokensFromItem(m_myItem, attrSet.EvaluatedDstvTokens);

        }

        /// <summary>
        /// Starts from the base attributes, then adds beam values converted for display, each
        /// honouring TrimLastZeros. Lengths and section dimensions use UnitOfDistance, the four end
        /// angles UnitOfAngle, weight per metre UnitOfWeightPerDistance and paint area per metre
        /// UnitOfAreaPerDistance.
        /// </summary>
        public override void fillAttributes(ref BomLogicAttributeSet attrSet, ref BomUnits bomUnits)
        {
            base.fillAttributes(ref attrSet, ref bomUnits);

            BomBeamItem item = (BomBeamItem)m_myItem;

            attrSet.AddAttr("ISysLength", bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(item.SysLength, bomUnits.TrimLastZeros));
            attrSet.AddAttr("ISawLength", bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(item.SawLength, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IAngleX1", bomUnits.UnitsManager.UnitOfAngle.GetDisplayString(item.AngleX1, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IAngleY1", bomUnits.UnitsManager.UnitOfAngle.GetDisplayString(item.AngleY1, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IAngleX2", bomUnits.UnitsManager.UnitOfAngle.GetDisplayString(item.AngleX2, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IAngleY2", bomUnits.UnitsManager.UnitOfAngle.GetDisplayString(item.AngleY2, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IRadius", bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(item.Radius, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IWeightMetre", bomUnits.UnitsManager.UnitOfWeightPerDistance.GetDisplayString(item.MetreWeight, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IPaintMetre", bomUnits.UnitsManager.UnitOfAreaPerDistance.GetDisplayString(item.MetrePaint, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IEf", bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(item.Ef, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IEw", bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(item.Ew, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IDf", bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(item.Df, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IDw", bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(item.Dw, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IBf", bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(item.Bf, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IBw", bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(item.Bw, bomUnits.TrimLastZeros));
            attrSet.AddAttr("ICf", bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(item.Cf, bomUnits.TrimLastZeros));
            attrSet.AddAttr("ICw", bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(item.Cw, bomUnits.TrimLastZeros));
            // FillEmptyTokens runs last so it sees the complete set, including the beam attributes
            // just added; subclasses that call this method add their own attributes after it.
            BomDbAccess.FillEmptyTokens(ref attrSet, false);
        }
    }

}
