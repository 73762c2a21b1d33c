/*
 * Turns one connector pattern item into report output: quantities, an XML record and DSTV text
 * lines. calculateQuantities follows the bolt rule, folding the item quantity into the explicit
 * quantity and deriving the group quantity. fillAttributes layers the connector fields over the
 * base item attributes. writeDstv instead uses fillAttributesDstv, which also adds externals and,
 * in DSTV mode, numbers the connector through BomDstvGlobalItemTracker. That numbering sets
 * m_bExists for a repeated connector, and writeDstv then writes only its A line.
 */
using System;
using System.Xml;

namespace Autodesk.AdvanceSteel.AstBomReport
{
	/// <summary>
	/// Summary description for BomLogicItemConnectorPattern.
	/// </summary>
	public class BomLogicItemConnectorPattern : BomLogicItem
	{

		/// <summary>
		/// Private to this class. fillAttributesDstv sets it to true for a connector whose key is
		/// already registered, and writeDstv clears it first.
		/// </summary>
		bool m_bExists;

		public BomLogicItemConnectorPattern(LogicItemType nType, BomItem bomItem) : base(nType, bomItem)
		{
		}



		/// <summary>
		/// Same rule as the bolt items: an explicit quantity of 0 means unset. Example: explicit 0,
		/// quantity 6 and main-part quantity 2 give quantity 6 and group quantity 12; explicit 3
		/// with the same inputs gives 18 and 36.
		/// </summary>
		public override void calculateQuantities()
		{
			if (0 == m_nExplicitQuantity)
			{
				m_nExplicitQuantity = m_nQuantity;
			}
			else
			{
				m_nExplicitQuantity *= m_nQuantity;
			}
			m_nQuantity = m_nExplicitQuantity;

			m_nGroupQuantity = m_nQuantity * m_nMainPartQuantity;
		}

		/// <summary>
		/// Writes the connector as a flat run of elements. It starts with an id element and
		/// includes IDStV, neither of which the bolt record has. IStandard carries StandardKey, and
		/// ILength is always written, whatever the length.
		/// </summary>
		public override void writeXml(ref System.Xml.XmlTextWriter writer,
				ref LogicSummaryInfo ParentInfo)
		{
			BomConnectorPatternItem myItem = (BomConnectorPatternItem)m_myItem;

			writer.WriteElementString("id", myItem.Id);

			writer.WriteElementString("IName", myItem.Name);
			writer.WriteElementString("IClass", myItem.ItemClass);
			// Both numbers come from the item's Num; the DSTV path uses tracker numbers instead.
			writer.WriteElementString("INum", myItem.Num);
			writer.WriteElementString("IPNum", myItem.Num);
			writer.WriteElementString("IDStV", myItem.DStV);
			writer.WriteElementString("IStandard", myItem.StandardKey);
			writer.WriteElementString("IScrewName", myItem.NameBolt);
			writer.WriteElementString("IDiameter", XmlConvert.ToString(myItem.Diameter));
			writer.WriteElementString("ILength", XmlConvert.ToString(myItem.BoltLength));

			writer.WriteElementString("IRadius", XmlConvert.ToString(myItem.Radius));

			writer.WriteElementString("IMaterial", myItem.MaterialName);

			writer.WriteElementString("IAnnotation", myItem.Annotation);
			writer.WriteElementString("ICommodity", myItem.Commodity);
			writer.WriteElementString("IDenotation", myItem.Denotation);
			writer.WriteElementString("ICoating", myItem.CoatingName);
			writer.WriteElementString("IIsMP", (myItem.IsMainPart == true ? "1" : "0"));
			writer.WriteElementString("IQuantity", m_nQuantity.ToString());
			writer.WriteElementString("IWeight", XmlConvert.ToString(m_dfWeight));
			writer.WriteElementString("IExactWeight", XmlConvert.ToString(m_dfExactWeight));
			writer.WriteElementString("ITotalWeight", XmlConvert.ToString(m_dfTotalWeight));
			writer.WriteElementString("ITotalExactWeight", XmlConvert.ToString(m_dfTotalExactWeight));
			writer.WriteElementString("IUnitWeight", XmlConvert.ToString(m_dfWeight));
			writer.WriteElementString("IUnitExactWeight", XmlConvert.ToString(m_dfExactWeight));
			writer.WriteElementString("IGlobalWeight", XmlConvert.ToString(m_dfGroupWeight));
			writer.WriteElementString("IGlobalExactWeight", XmlConvert.ToString(m_dfGroupExactWeight));
			writer.WriteElementString("IGlobalQuantity", m_nGroupQuantity.ToString());
			writer.WriteElementString("IExternal1", m_myItem.External[0]);
			writer.WriteElementString("IExternal2", m_myItem.External[1]);
			writer.WriteElementString("IExternal3", m_myItem.External[2]);
			writer.WriteElementString("IExternal4", m_myItem.External[3]);
			writer.WriteElementString("UpdReqUsedIds", m_myItem.UpdReqUsedIds);

			// We add to the xml, the evaluated custom attributes
			for (int i = 1; i <= 10; ++i)	// for numbers between 1.. 10, this4 is an tag for user attributes
			{
				// Produces IUserAttr1 to IUserAttr10, one element per index.
				string sUserAttr = "IUserAttr" + i.ToString();
				writer.WriteElementString(sUserAttr, m_myItem.getUserAttrList(i));
			}

			// In this record IJointName follows the user attributes, whereas the bolt record
			// writes it before them.
			writer.WriteElementString("IJointName", m_myItem.JointName);

			// Mapping attributes become elements named by their key, with '#' replaced by 'XXX';
			// each value must be non-null because ToString is called on it.
			foreach (System.Collections.Generic.KeyValuePair<string, object> attrPair in m_EvaluatedMappingAttrs.getDictionary())
			{
				// the XML doesn't support tokens beginning with #, so we will add XXX
				string attrName = attrPair.Key.Replace("#", "XXX");
				writer.WriteElementString(attrName, attrPair.Value.ToString());
			}


		}
		/// <summary>
		/// Both branches write the same A line. A connector seen for the first time also gets an S
		/// line from the S_Other tags before that A line. Each line starts with a newline and its
		/// letter, and every tag value is preceded by the template separator.
		/// </summary>
		public override void writeDstv(ref string writer, BomLogicAttributeSet parentAttrs, ref BomUnits bomUnits, ref BomDstvTemplate _dstvTemplate)
		{
			// Cleared before fillAttributesDstv, the only code here that sets it.
			m_bExists = false;
			BomLogicAttributeSet attrs = new BomLogicAttributeSet(parentAttrs);
			// Uses fillAttributesDstv rather than fillAttributes, so the base item attributes are
			// not added to this set, while the externals and DSTV numbers are.
			fillAttributesDstv(ref attrs, ref bomUnits);
			DSCROOTSCOMLib.GenericString usedTokens;

			// usedTokens is filled once and shared by reference across every tag evaluation below.
			attrs.FillTokens(out usedTokens);

			if (m_bExists == false)
			{
				writer += "\nS";
				DstvTag[] atags = _dstvTemplate.getDstvTagAt(eDstvTemplatePart.kDstvTagS_Other);
				for (int j = 0; j < atags.Length; j++)
				{
					string tagItemValue = attrs.EvaluateDstvTagItem(ref usedTokens, ref atags[j], _dstvTemplate.PutSpaceForEmptyValues);
					writer += _dstvTemplate.Separator + tagItemValue;
				}
				writer += "\nA";
				DstvTag[] sTags = _dstvTemplate.getDstvTagAt(eDstvTemplatePart.kDstvTagA_Other);
				for (int ja = 0; ja < sTags.Length; ja++)
				{
					string tagItemValue = attrs.EvaluateDstvTagItem(ref usedTokens, ref sTags[ja], _dstvTemplate.PutSpaceForEmptyValues);
					writer += _dstvTemplate.Separator + tagItemValue;
				}
			}
			else
			{
				writer += "\nA";
				DstvTag[] sTags = _dstvTemplate.getDstvTagAt(eDstvTemplatePart.kDstvTagA_Other);
				for (int ja = 0; ja < sTags.Length; ja++)
				{
					string tagItemValue = attrs.EvaluateDstvTagItem(ref usedTokens, ref sTags[ja], _dstvTemplate.PutSpaceForEmptyValues);
					writer += _dstvTemplate.Separator + tagItemValue;
				}
			}

			// Records the tokens evaluated for this connector against its item once both lines are
			// written.
			BomUpdReqUsedObjDataTracker.addTokensFromItem(m_myItem, attrs.EvaluatedDstvTokens);


		}



		/// <summary>
		/// Adds the base item attributes first, then the connector's own fields, and its distances
		/// and weights as display strings in the current units. It adds no externals and does no
		/// DSTV numbering. ILength goes through SetAttr, while the other fields use AddAttr.
		/// </summary>
		public override void fillAttributes(ref BomLogicAttributeSet attrSet, ref BomUnits bomUnits)
		{
			// We add the inherit attributes
			base.fillAttributes(ref attrSet, ref bomUnits);

			BomConnectorPatternItem myItem = (BomConnectorPatternItem)m_myItem;

			attrSet.AddAttr("id", myItem.Id);
			attrSet.AddAttr("IName", myItem.Name);
			attrSet.AddAttr("IClass", myItem.ItemClass);
			attrSet.AddAttr("IDStV", myItem.DStV);
			attrSet.AddAttr("IStandard", myItem.StandardKey);
			attrSet.AddAttr("IScrewName", myItem.NameBolt);

			attrSet.AddAttr("IDiameter", bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(myItem.Diameter, bomUnits.TrimLastZeros, false, false));
			attrSet.SetAttr("ILength", bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(myItem.BoltLength, bomUnits.TrimLastZeros, false, false));

			attrSet.AddAttr("IRadius", bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(myItem.Radius, bomUnits.TrimLastZeros, false, false));
			attrSet.AddAttr("IMaterial", myItem.MaterialName);

			attrSet.AddAttr("ICoating", myItem.CoatingName);
			attrSet.AddAttr("IQuantity", m_nQuantity);
			attrSet.AddAttr("IWeight", bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(m_dfWeight, bomUnits.TrimLastZeros, false, false));
			attrSet.AddAttr("IExactWeight", bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(m_dfExactWeight, bomUnits.TrimLastZeros, false, false));
			attrSet.AddAttr("ITotalWeight", bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(m_dfTotalWeight, bomUnits.TrimLastZeros, false, false));
			attrSet.AddAttr("ITotalExactWeight", bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(m_dfTotalExactWeight, bomUnits.TrimLastZeros, false, false));
			attrSet.AddAttr("IUnitWeight", bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(m_dfWeight, bomUnits.TrimLastZeros, false, false));
			attrSet.AddAttr("IUnitExactWeight", bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(m_dfExactWeight, bomUnits.TrimLastZeros, false, false));
			attrSet.AddAttr("IGlobalWeight", bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(m_dfGroupWeight, bomUnits.TrimLastZeros, false, false));
			attrSet.AddAttr("IGlobalExactWeight", bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(m_dfGroupExactWeight, bomUnits.TrimLastZeros, false, false));
			attrSet.AddAttr("IGlobalQuantity", m_nGroupQuantity);
		}
		/// <summary>
		/// Attribute fill used by writeDstv. It adds the same connector fields as fillAttributes
		/// but without the base attributes, plus the four externals and, when a DSTV template is in
		/// use, the tracker number.
		/// </summary>
		public void fillAttributesDstv(ref BomLogicAttributeSet attrSet, ref BomUnits bomUnits)
		{
			BomConnectorPatternItem myItem = (BomConnectorPatternItem)m_myItem;

			attrSet.AddAttr("id", myItem.Id);
			attrSet.AddAttr("IName", myItem.Name);
			attrSet.AddAttr("IClass", myItem.ItemClass);
			attrSet.AddAttr("IDStV", myItem.DStV);
			attrSet.AddAttr("IStandard", myItem.StandardKey);
			attrSet.AddAttr("IScrewName", myItem.NameBolt);

			attrSet.AddAttr("IDiameter", bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(myItem.Diameter, bomUnits.TrimLastZeros, false, false));
			attrSet.SetAttr("ILength", bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(myItem.BoltLength, bomUnits.TrimLastZeros, false, false));
			attrSet.AddAttr("IRadius", bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(myItem.Radius, bomUnits.TrimLastZeros, false, false));

			attrSet.AddAttr("IMaterial", myItem.MaterialName);

			attrSet.AddAttr("ICoating", myItem.CoatingName);
			attrSet.AddAttr("IQuantity", m_nQuantity);
			attrSet.AddAttr("IWeight", bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(m_dfWeight, bomUnits.TrimLastZeros, false, false));
			attrSet.AddAttr("IExactWeight", bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(m_dfExactWeight, bomUnits.TrimLastZeros, false, false));
			attrSet.AddAttr("ITotalWeight", bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(m_dfTotalWeight, bomUnits.TrimLastZeros, false, false));
			attrSet.AddAttr("ITotalExactWeight", bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(m_dfTotalExactWeight, bomUnits.TrimLastZeros, false, false));
			attrSet.AddAttr("IUnitWeight", bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(m_dfWeight, bomUnits.TrimLastZeros, false, false));
			attrSet.AddAttr("IUnitExactWeight", bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(m_dfExactWeight, bomUnits.TrimLastZeros, false, false));
			attrSet.AddAttr("IGlobalWeight", bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(m_dfGroupWeight, bomUnits.TrimLastZeros, false, false));
			attrSet.AddAttr("IGlobalExactWeight", (bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(m_dfGroupExactWeight, bomUnits.TrimLastZeros, false, false)));
			attrSet.AddAttr("IGlobalQuantity", m_nGroupQuantity);
			attrSet.AddAttr("IExternal1", myItem.External[0]);
			attrSet.AddAttr("IExternal2", myItem.External[1]);
			attrSet.AddAttr("IExternal3", myItem.External[2]);
			attrSet.AddAttr("IExternal4", myItem.External[3]);

			if (BomModelExtractRepr.IsDstvTemplate())
			{
				// The tracker key is only standard key, diameter and length; nNumber stays 0 until
				// a new number is assigned.
				BomDstvGlobalItemTracker.ConnectorData bConnStruc = new BomDstvGlobalItemTracker.ConnectorData();
				bConnStruc.sStandard = myItem.StandardKey;
				bConnStruc.dDiameter = myItem.Diameter;
				bConnStruc.dLength = myItem.BoltLength;
				bConnStruc.nNumber = 0;


				// -1 means no registered connector matches: the counter advances and the new
				// number is stored with the key, so with ConnectorNumber at 7 this connector gets
				// 8. A match reuses its stored number and sets m_bExists, which makes writeDstv
				// skip the S line.
				Int64 nConnNum = BomDstvGlobalItemTracker.IsConnectorUsed(bConnStruc);
				if (-1 == nConnNum)
				{
					BomDstvGlobalItemTracker.ConnectorNumber++;
					nConnNum = BomDstvGlobalItemTracker.ConnectorNumber;
					bConnStruc.nNumber = nConnNum;
					BomDstvGlobalItemTracker.AddUsedConnector(bConnStruc);

				}
				else
				{
					m_bExists = true;
				}
				// IOrder, INum and IPNum are set through SetAttr, and INum and IPNum both get the
				// tracker number.
				attrSet.SetAttr("IOrder", m_nDstvItemOrder.ToString());
				attrSet.SetAttr("INum", nConnNum.ToString());
				attrSet.SetAttr("IPNum", nConnNum.ToString());
			}
		}
	}
}
