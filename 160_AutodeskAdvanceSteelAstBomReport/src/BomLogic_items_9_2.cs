/*
 * Supplies the plate layer of bill-of-materials output, sitting between the common BomLogicItem
 * layer and subclasses such as gratings, slabs and walls. The constructor caches the plate's Area1
 * in m_area. writeXml appends thickness, width, area and contour as culture-invariant numbers, and
 * fillAttributes adds the same values as unit-formatted display strings for DSTV tag evaluation.
 * writeDstv fills a new attribute set through the virtual fillAttributes, so a subclass override
 * applies even when this method runs, then writes H/N records for a main part or W/N/A records
 * otherwise.
 */
namespace Autodesk.AdvanceSteel.AstBomReport
{
    using System;
    using System.Xml;
    using DSCROOTSCOMLib;
    using ASConstants = Autodesk.AdvanceSteel.ConstantData.Constants;
    using ASRDefines = Autodesk.AdvanceSteel.Recognition.Defines;

    // ReSharper restore InconsistentNaming
    // ReSharper restore EmptyNamespace
    // ReSharper restore CheckNamespace

    /// <summary>
    /// class BomLogicItemPlate : BomLogicItem
    /// </summary>
    public class BomLogicItemPlate : BomLogicItem
    {
        #region Constructor

        /// <summary>
        /// Plate Item Constructor
        /// </summary>
        public BomLogicItemPlate(LogicItemType nType, BomItem bomItem)
            : base(nType, bomItem)
        {
            // m_myItem is read right after the base constructor runs. An item that is not a
            // BomPlateItem throws InvalidCastException here, so no plate logic item can be built
            // around a non-plate item.
            BomPlateItem item = (BomPlateItem)(m_myItem);
            // The inherited m_area field is set from Area1 once, at construction.
            m_area = item.Area1;
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Write the items to xml file. Override functionality in child class if overrides are needed.
        /// </summary>
        public override void writeXml(ref XmlTextWriter writer, ref LogicSummaryInfo ParentInfo)
        {
            // Base elements are written first, and subclasses such as the grating append theirs
            // after these plate elements.
            base.writeXml(ref writer, ref ParentInfo);
            BomPlateItem item = (BomPlateItem)m_myItem;
            // Thickness is written under both IThick and IThickness, and ContourLength under both
            // IContour and IContourLength, so either name yields the same value.
            writer.WriteElementString("IThick", XmlConvert.ToString(item.Thickness));
            writer.WriteElementString("IThickness", XmlConvert.ToString(item.Thickness));
            writer.WriteElementString("IWidth", XmlConvert.ToString(item.Width));
            writer.WriteElementString("IArea1", XmlConvert.ToString(item.Area1));
            writer.WriteElementString("IContour", XmlConvert.ToString(item.ContourLength));
            writer.WriteElementString("IContourLength", XmlConvert.ToString(item.ContourLength));
        }

        /// <summary>
        /// writes the item properties to a dstv file 
        /// </summary>
        public override void writeDstv(ref string writer, BomLogicAttributeSet parentAttrs, ref BomUnits bomUnits, ref BomDstvTemplate _dstvTemplate)
        {
            BomLogicAttributeSet attrs = new BomLogicAttributeSet(parentAttrs);
            // Through virtual dispatch, a subclass instance such as a grating runs its own
            // fillAttributes override here.
            fillAttributes(ref attrs, ref bomUnits);

            GenericString gstrTokensToLookFor;
            // Tokens are taken only after the set is filled, and one token list serves every
            // record below.
            attrs.FillTokens(out gstrTokensToLookFor);

            // Main parts get an H record and an optional N record. Other items, including those
            // for which isFromImmaterialMainpart is true, get W, then an optional N, then A.
            if (m_myItem.IsMainPart && !isFromImmaterialMainpart())
            {
                // We can't have W plates or A parts from main part
                DstvTag[] dstvTagHTags = _dstvTemplate.getDstvTagAt(eDstvTemplatePart.kDstvTagH_Plate);
                // Each record is a newline and a letter, then one separator-prefixed value per
                // template tag. For example, with separator ";" and H tags that evaluate to "P1"
                // and "10", this appends "\nH;P1;10".
                writer += "\n" + "H";
                for (int i = 0; i < dstvTagHTags.Length; i++)
                {
                    string strValue = attrs.EvaluateDstvTagItem(ref gstrTokensToLookFor, ref dstvTagHTags[i], _dstvTemplate.PutSpaceForEmptyValues);
                    writer += _dstvTemplate.Separator + strValue;
                }

                // Both a null and an empty NCFile skip the N record.
                if (!String.IsNullOrEmpty(m_myItem.NCFile))
                {
                    DstvTag[] dstvTagNTags = _dstvTemplate.getDstvTagAt(eDstvTemplatePart.kDstvTagN_Beam);
                    writer += "\n" + "N";
                    for (int i = 0; i < dstvTagNTags.Length; i++)
                    {
                        string strValue = attrs.EvaluateDstvTagItem(ref gstrTokensToLookFor, ref dstvTagNTags[i], _dstvTemplate.PutSpaceForEmptyValues);
                        writer += _dstvTemplate.Separator + strValue;
                    }
                }
            }
            else
            {
                writer += "\n" + "W";
                DstvTag[] dstvTagWTags = _dstvTemplate.getDstvTagAt(eDstvTemplatePart.kDstvTagW_Plate);
                for (int i = 0; i < dstvTagWTags.Length; i++)
                {
                    string strValue = attrs.EvaluateDstvTagItem(ref gstrTokensToLookFor, ref dstvTagWTags[i], _dstvTemplate.PutSpaceForEmptyValues);
                    writer += _dstvTemplate.Separator + strValue;
                }

                if (!String.IsNullOrEmpty(m_myItem.NCFile))
                {
                    DstvTag[] dstvTagNTags = _dstvTemplate.getDstvTagAt(eDstvTemplatePart.kDstvTagN_Beam);
                    writer += "\n" + "N";
                    for (int i = 0; i < dstvTagNTags.Length; i++)
                    {
                        string strValue = attrs.EvaluateDstvTagItem(ref gstrTokensToLookFor, ref dstvTagNTags[i], _dstvTemplate.PutSpaceForEmptyValues);
                        writer += _dstvTemplate.Separator + strValue;
                    }
                }

                // Add parts
                writer += "\n" + "A";
                // The A record is always written in this branch, after any N record.
                DstvTag[] dstvTagATags = _dstvTemplate.getDstvTagAt(eDstvTemplatePart.kDstvTagA_Plate);
                for (int i = 0; i < dstvTagATags.Length; i++)
                {
                    string strValue = attrs.EvaluateDstvTagItem(ref gstrTokensToLookFor, ref dstvTagATags[i], _dstvTemplate.PutSpaceForEmptyValues);
                    writer += _dstvTemplate.Separator + strValue;
                }
            }

            // Once all records are written, the tokens evaluated for this item are passed to the
            // update tracker.
            BomUpdReqUsedObjDataTracker.addTokensFromItem(m_myItem, attrs.EvaluatedDstvTokens);
        }

        /// <summary>
        /// Adds the plate attributes as unit-formatted display strings, unlike the invariant
        /// numbers that writeXml writes under the same names.
        /// </summary>
        public override void fillAttributes(ref BomLogicAttributeSet attrSet, ref BomUnits bomUnits)
        {
            // The base call comes first, so common attributes are already in the set before plate
            // values are added.
            base.fillAttributes(ref attrSet, ref bomUnits);

            BomPlateItem bomPlateItem = (BomPlateItem)m_myItem;

            // Distances are formatted with UnitOfDistance and the report's TrimLastZeros setting,
            // so the text follows the report's display units.
            attrSet.AddAttr("IThickness", bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(bomPlateItem.Thickness, bomUnits.TrimLastZeros, false, false));
            attrSet.AddAttr("IWidth", bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(bomPlateItem.Width, bomUnits.TrimLastZeros, false, false));
            // Area1 uses the area formatter, not the distance formatter.
            attrSet.AddAttr("IArea1", bomUnits.UnitsManager.UnitOfArea.GetDisplayString(bomPlateItem.Area1, bomUnits.TrimLastZeros, false, false));
            attrSet.AddAttr("IContourLength", bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(bomPlateItem.ContourLength, bomUnits.TrimLastZeros, false, false));
            // IContour carries the same formatted ContourLength as IContourLength, so templates
            // may use either name.
            attrSet.AddAttr("IContour", bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(bomPlateItem.ContourLength, bomUnits.TrimLastZeros, false, false));

            // Fill voids
            BomDbAccess.FillEmptyTokens(ref attrSet, false);
        }

        #endregion Methods
    }
}
