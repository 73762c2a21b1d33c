/*
 * Extends plate bill-of-materials output with grating data: each method first runs the plate and
 * common layers, then casts the wrapped item to BomGratingItem and adds its series, bar and
 * connector names, spacings, bar quantities and paint area. writeXml writes the numbers as raw
 * culture-invariant text, while fillAttributes formats distances and areas through the report's
 * unit manager so DSTV tag evaluation sees display strings. writeDstv builds a new attribute set
 * from the parent's and fills it through the virtual fillAttributes chain (grating, then plate,
 * then base). It then writes H/N records for a main part or W/N/A records otherwise, and finally
 * passes the evaluated tokens to the update tracker.
 */
namespace Autodesk.AdvanceSteel.AstBomReport
{
    using System;
    using System.Xml;
    using DSCROOTSCOMLib;
    using ASConstants = Autodesk.AdvanceSteel.ConstantData.Constants;
    using ASRDefines = Autodesk.AdvanceSteel.Recognition.Defines;

    /// <summary>
    /// class BomLogicItemGrating : BomLogicItemPlate
    /// </summary>
    // ReSharper restore InconsistentNaming
    // ReSharper restore EmptyNamespace
    // ReSharper restore CheckNamespace
    internal class BomLogicItemGrating : BomLogicItemPlate
    {
        /// <summary>
        /// Grating Item constructor
        /// </summary>
        public BomLogicItemGrating(LogicItemType nType, BomItem bomItem)
            : base(nType, bomItem)
        {
        }

        #region Methods

        /// <summary>
        /// Write the items to xml file
        /// </summary>
        public override void writeXml(ref XmlTextWriter writer, ref LogicSummaryInfo ParentInfo)
        {
            // Base output comes first, so the plate and common elements come before the grating
            // elements in each item's XML.
            base.writeXml(ref writer, ref ParentInfo);

            // This is a hard cast: it throws InvalidCastException if this logic item wraps
            // anything other than a BomGratingItem, so this class must only be paired with grating
            // items.
            BomGratingItem bomGratingItem = (BomGratingItem)m_myItem;

            // Name fields are written exactly as the item holds them, with no unit conversion.
            writer.WriteElementString("IBarGratingSeries", bomGratingItem.BarGratingSeries);
            writer.WriteElementString("IBearingBarThicknessName", bomGratingItem.BearingBarThicknessName);
            writer.WriteElementString("IBearingBarWidthName", bomGratingItem.BearingBarWidthName);
            writer.WriteElementString("ICrossBarName", bomGratingItem.CrossBarName);
            writer.WriteElementString("IProductName", bomGratingItem.ProductName);
            writer.WriteElementString("IGratingConnectorName", bomGratingItem.ConnectorName);
            writer.WriteElementString("IGratingConnectorQuantity", bomGratingItem.totalNumberOfGratingConnectors.ToString());

            // XmlConvert writes numbers without culture, so 2.5 stays "2.5" even under a
            // comma-decimal locale. The values are not unit-converted, unlike the display strings
            // that fillAttributes produces under the same names.
            writer.WriteElementString("IEDValue", XmlConvert.ToString(bomGratingItem.EDValue));
            writer.WriteElementString("IWidthExtensionLeft", XmlConvert.ToString(bomGratingItem.WidthExtensionLeft));
            writer.WriteElementString("IWidthExtensionRight", XmlConvert.ToString(bomGratingItem.WidthExtensionRight));
            writer.WriteElementString("IBarSpacing", XmlConvert.ToString(bomGratingItem.BarSpacing));
            writer.WriteElementString("ICrossBarSpacing", XmlConvert.ToString(bomGratingItem.CrossBarSpacing));
            writer.WriteElementString("IBarQuantity", XmlConvert.ToString(bomGratingItem.BarQuantity));
            writer.WriteElementString("ICrossBarQuantity", XmlConvert.ToString(bomGratingItem.CrossBarQuantity));
            writer.WriteElementString("IExactPaintArea", XmlConvert.ToString(bomGratingItem.ExactPaintArea));
        }

        /// <summary>
        /// writes the item properties to a dstv file
        /// </summary>
        public override void writeDstv(ref string writer, BomLogicAttributeSet parentAttrs, ref BomUnits bomUnits, ref BomDstvTemplate _dstvTemplate)
        {
            // This item's attributes are added to a new set built from parentAttrs; the parent
            // object itself is only passed to the constructor.
            BomLogicAttributeSet attrs = new BomLogicAttributeSet(parentAttrs);
            // This is a virtual call. For a grating it runs the grating fillAttributes, which
            // first runs the plate and base versions, so the set holds all three layers before
            // tokens are taken.
            fillAttributes(ref attrs, ref bomUnits);

            GenericString gstrTokensToLookFor;
            // Tokens are taken only after the set is filled, and the same token list is passed by
            // ref to every tag evaluation below.
            attrs.FillTokens(out gstrTokensToLookFor);

            // Main parts get an H record, plus an N record only when an NC file name exists. Any
            // other item, including one for which isFromImmaterialMainpart is true, gets a W
            // record, an optional N record and then an A record.
            if (m_myItem.IsMainPart && !isFromImmaterialMainpart())
            {
                // We can't have W plates or A parts from main part
                DstvTag[] dstvTagHTags = _dstvTemplate.getDstvTagAt(eDstvTemplatePart.kDstvTagH_Plate);
                // Each record is a newline and a one-letter tag, followed by one
                // separator-prefixed value per template tag. For example, with separator ";" and
                // two H tags that evaluate to "G1" and "30", this appends "\nH;G1;30". An empty
                // tag array leaves just "\nH".
                writer += "\n" + "H";
                for (int i = 0; i < dstvTagHTags.Length; i++)
                {
                    // PutSpaceForEmptyValues is passed through, so the template decides how empty
                    // tag values are rendered.
                    string strValue = attrs.EvaluateDstvTagItem(ref gstrTokensToLookFor, ref dstvTagHTags[i], _dstvTemplate.PutSpaceForEmptyValues);
                    writer += _dstvTemplate.Separator + strValue;
                }

                // String.IsNullOrEmpty treats both null and "" as no NC file, so neither produces
                // an N record.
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

                // In this branch the A record is written unconditionally after any N record, so
                // the output is always W, then the optional N, then A.
                writer += "\n" + "A";
                DstvTag[] dstvTagATags = _dstvTemplate.getDstvTagAt(eDstvTemplatePart.kDstvTagA_Plate);
                for (int i = 0; i < dstvTagATags.Length; i++)
                {
                    string strValue = attrs.EvaluateDstvTagItem(ref gstrTokensToLookFor, ref dstvTagATags[i], _dstvTemplate.PutSpaceForEmptyValues);
                    writer += _dstvTemplate.Separator + strValue;
                }
            }

            // This runs once per item, after every record is written, and passes the tokens
            // gathered by the evaluations above to the update tracker.
            BomUpdReqUsedObjDataTracker.addTokensFromItem(m_myItem, attrs.EvaluatedDstvTokens);            
        }

        /// <summary>
        /// Adds the grating attributes on top of the plate's. The writeDstv of this class and of
        /// BomLogicItemPlate both reach this method through virtual dispatch.
        /// </summary>
        public override void fillAttributes(ref BomLogicAttributeSet attrSet, ref BomUnits bomUnits)
        {
            // The base call comes first, so plate and common attributes are in the set before the
            // grating ones.
            base.fillAttributes(ref attrSet, ref bomUnits);

            BomGratingItem bomGratingItem = (BomGratingItem)m_myItem;

            attrSet.AddAttr("IBarGratingSeries", bomGratingItem.BarGratingSeries);
            attrSet.AddAttr("IBearingBarThicknessName", bomGratingItem.BearingBarThicknessName);
            attrSet.AddAttr("IBearingBarWidthName", bomGratingItem.BearingBarWidthName);
            attrSet.AddAttr("ICrossBarName", bomGratingItem.CrossBarName);
            attrSet.AddAttr("IProductName", bomGratingItem.ProductName);

            attrSet.AddAttr("IBarGratingSeries", bomGratingItem.BarGratingSeries);
            attrSet.AddAttr("IBearingBarThicknessName", bomGratingItem.BearingBarThicknessName);
            attrSet.AddAttr("IBearingBarWidthName", bomGratingItem.BearingBarWidthName);
            attrSet.AddAttr("ICrossBarName", bomGratingItem.CrossBarName);
            attrSet.AddAttr("IProductName", bomGratingItem.ProductName);
            attrSet.AddAttr("IGratingConnectorName", bomGratingItem.ConnectorName);
            // The connector quantity is a count, so it is written with ToString rather than
            // through a unit formatter.
            attrSet.AddAttr("IGratingConnectorQuantity", bomGratingItem.totalNumberOfGratingConnectors.ToString());

            // Distances go through UnitOfDistance with the report's TrimLastZeros setting, so the
            // string follows the display units rather than the raw value that writeXml emits. The
            // two trailing false flags are passed the same way for every distance in both plate
            // and grating.
            attrSet.AddAttr("IEDValue", bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(bomGratingItem.EDValue, bomUnits.TrimLastZeros, false, false));
            attrSet.AddAttr("IWidthExtensionLeft", bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(bomGratingItem.WidthExtensionLeft, bomUnits.TrimLastZeros, false, false));
            attrSet.AddAttr("IWidthExtensionRight", bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(bomGratingItem.WidthExtensionRight, bomUnits.TrimLastZeros, false, false));
            attrSet.AddAttr("IBarSpacing", bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(bomGratingItem.BarSpacing, bomUnits.TrimLastZeros, false, false));
            attrSet.AddAttr("ICrossBarSpacing", bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(bomGratingItem.CrossBarSpacing, bomUnits.TrimLastZeros, false, false));
            // Bar counts use XmlConvert, so they stay culture-invariant numbers even inside this
            // display-string set.
            attrSet.AddAttr("IBarQuantity", XmlConvert.ToString(bomGratingItem.BarQuantity)); // not a distance
            attrSet.AddAttr("ICrossBarQuantity", XmlConvert.ToString(bomGratingItem.CrossBarQuantity)); // not a distance
            // Paint area uses UnitOfArea, the same formatter the plate uses for IArea1.
            attrSet.AddAttr("IExactPaintArea", bomUnits.UnitsManager.UnitOfArea.GetDisplayString(bomGratingItem.ExactPaintArea, bomUnits.TrimLastZeros, false, false));

            // Fill voids
            BomDbAccess.FillEmptyTokens(ref attrSet, false);
        }

        #endregion Methods
    }
}
