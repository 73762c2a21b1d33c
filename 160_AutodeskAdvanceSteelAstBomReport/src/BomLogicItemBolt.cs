/*
 * Turns one bolt item of the bill of materials into report output: quantities, an XML record and
 * DSTV text lines. calculateQuantities folds the item quantity into the explicit quantity and
 * derives the group quantity, which writeXml, fillAttributes and writeDstv then print. writeDstv
 * clears m_bExists and then calls fillAttributes. In DSTV mode fillAttributes numbers the bolt
 * through the shared BomDstvGlobalItemTracker and sets m_bExists when an identical bolt was
 * numbered before. writeDstv reads that flag to decide whether to emit the S line. Site bolts and
 * shop bolts draw their numbers from separate tracker lists and counters.
 */
using System;
using System.Xml;

namespace Autodesk.AdvanceSteel.AstBomReport
{
	/// <summary>
	/// Summary description for BomLogicItemBolt.
	/// </summary>
	public class BomLogicItemBolt : BomLogicItem
	{
		/// <summary>
		/// Set by fillAttributes when the tracker already holds a bolt with the same key fields,
		/// and read by writeDstv straight after; it is cleared at the start of every writeDstv
		/// call.
		/// </summary>
		protected bool m_bExists;

		public BomLogicItemBolt(LogicItemType nType, BomItem bomItem) : base(nType, bomItem)
		{
		}

		/// <summary>
		/// An explicit quantity of 0 counts as unset, so the item quantity becomes the explicit
		/// one; otherwise the two are multiplied. Example: explicit 2, quantity 4 and main-part
		/// quantity 3 give explicit 8, quantity 8 and group quantity 24; with explicit 0 the same
		/// item gives 4 and 12. Each call multiplies again, so the result depends on how many times
		/// it runs.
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
		/// Writes the bolt as a flat run of elements in a fixed order. INum and IPNum both carry
		/// the item's Num, and the unit weights repeat the plain weights.
		/// </summary>
		public override void writeXml(ref System.Xml.XmlTextWriter writer,
																	ref LogicSummaryInfo ParentInfo)
		{
			BomBoltItem myItem = (BomBoltItem)m_myItem;
			writer.WriteElementString("IName", myItem.Name);
			writer.WriteElementString("IClass", myItem.ItemClass);
			writer.WriteElementString("INum", myItem.Num);
			writer.WriteElementString("IPNum", myItem.Num);
			writer.WriteElementString("ISet", myItem.SetName);
			writer.WriteElementString("IStandard", myItem.Standard);
			writer.WriteElementString("IScrewName", myItem.NameBolt);
			writer.WriteElementString("IDiameter", XmlConvert.ToString(myItem.Diameter));
			// A bolt length of -1.0 leaves the ILength element out entirely rather than writing
			// -1.
			if (-1.0 != myItem.BoltLength)
			{
				writer.WriteElementString("ILength", XmlConvert.ToString(myItem.BoltLength));
			}
			writer.WriteElementString("IRadius", XmlConvert.ToString(myItem.Radius));
			writer.WriteElementString("IMaterial", myItem.MaterialName);
			writer.WriteElementString("ICoating", myItem.CoatingName);
			writer.WriteElementString("IAnnotation", myItem.Annotation);
			writer.WriteElementString("ICommodity", myItem.Commodity);
			writer.WriteElementString("IDenotation", myItem.Denotation);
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

			writer.WriteElementString("IJointName", m_myItem.JointName);

			// Both elements carry the same connected-main-parts text.
			writer.WriteElementString("IMNumConnOnSite", myItem.ConnectedMainparts);
			writer.WriteElementString("IConnectedAssembly", myItem.ConnectedMainparts);


			// We add to the xml, the evaluated custom attributes
			for (int i = 1; i <= 10; ++i)	// for numbers between 1.. 10, this4 is an tag for user attributes
			{
				// Produces IUserAttr1 through IUserAttr10, one element per index, from the item's
				// user attribute list.
				string sUserAttr = "IUserAttr" + i.ToString();
				writer.WriteElementString(sUserAttr, m_myItem.getUserAttrList(i));
			}

			// Each evaluated mapping attribute becomes an element named after its key with every
			// '#' replaced, so '#Code' is written as 'XXXCode'; each value must be non-null
			// because ToString is called on it.
			foreach (System.Collections.Generic.KeyValuePair<string, object> attrPair in m_EvaluatedMappingAttrs.getDictionary())
			{
				// the XML doesn't support tokens beginning with #, so we will add XXX
				string attrName = attrPair.Key.Replace("#","XXX");
				writer.WriteElementString(attrName, attrPair.Value.ToString());
			}
		}

		/// <summary>
		/// Appends DSTV lines to the writer string. First comes an S line with the template's S
		/// tags, unless this bolt was already numbered, and then always an A line with the A tags.
		/// Each line starts with a newline and its letter, and every tag value is preceded by the
		/// template separator.
		/// </summary>
		public override void writeDstv(ref string writer, BomLogicAttributeSet parentAttrs, ref BomUnits bomUnits, ref BomDstvTemplate _dstvTemplate)
		{
			// Must be cleared before fillAttributes, which only ever sets it to true, and only for
			// a repeated bolt.
			m_bExists = false;
			// Tags are evaluated against a new set built from the parent's attributes, plus this
			// bolt's own attributes added by fillAttributes.
			BomLogicAttributeSet attrs = new BomLogicAttributeSet(parentAttrs);
			fillAttributes(ref attrs, ref bomUnits);
			DSCROOTSCOMLib.GenericString usedTokens;
			// usedTokens is filled once here and passed by reference to every tag evaluation
			// below.
			attrs.FillTokens(out usedTokens);
			// An explodable bolt takes the BoltE tag pair even when its type is kBoltSite, because
			// this test comes first; site and then plain bolt tags are checked only after it.
			if ((m_myItem as BomBoltItem).isExplodable())
			{
				if (m_bExists == false)
				{
					writer += "\nS";
					DstvTag[] tags = (_dstvTemplate.getDstvTagAt(eDstvTemplatePart.kDstvTagS_BoltE));
					for (int j = 0; j < tags.Length; j++)
					{
						string tagItemValue = attrs.EvaluateDstvTagItem(ref usedTokens, ref tags[j], _dstvTemplate.PutSpaceForEmptyValues);
						writer += _dstvTemplate.Separator + tagItemValue;
					}
				}
				writer += "\nA";
				DstvTag[] atags = _dstvTemplate.getDstvTagAt(eDstvTemplatePart.kDstvTagA_BoltE);
				for (int ja = 0; ja < atags.Length; ja++)
				{
					string tagItemValue = attrs.EvaluateDstvTagItem(ref usedTokens, ref atags[ja], _dstvTemplate.PutSpaceForEmptyValues);
					writer += _dstvTemplate.Separator + tagItemValue;
				}
			}
			else if (getType() == LogicItemType.kBoltSite)
			{
				if (m_bExists == false)
				{
					writer += "\nS";
					DstvTag[] sTags = (_dstvTemplate.getDstvTagAt(eDstvTemplatePart.kDstvTagS_BoltS));
					for (int j = 0; j < sTags.Length; j++)
					{
						string tagItemValue = attrs.EvaluateDstvTagItem(ref usedTokens, ref sTags[j], _dstvTemplate.PutSpaceForEmptyValues);
						writer += _dstvTemplate.Separator + tagItemValue;
					}
				}
				writer += "\nA";
				DstvTag[] atags = _dstvTemplate.getDstvTagAt(eDstvTemplatePart.kDstvTagA_BoltS);
				for (int ja = 0; ja < atags.Length; ja++)
				{
					string tagItemValue = attrs.EvaluateDstvTagItem(ref usedTokens, ref atags[ja], _dstvTemplate.PutSpaceForEmptyValues);
					writer += _dstvTemplate.Separator + tagItemValue;
				}

			}
			else
			{
				if (m_bExists == false)
				{
					writer += "\nS";
					DstvTag[] sTags = (_dstvTemplate.getDstvTagAt(eDstvTemplatePart.kDstvTagS_Bolt));
					for (int j = 0; j < sTags.Length; j++)
					{
						string tagItemValue = attrs.EvaluateDstvTagItem(ref usedTokens, ref sTags[j], _dstvTemplate.PutSpaceForEmptyValues);
						writer += _dstvTemplate.Separator + tagItemValue;
					}
				}
				writer += "\nA";
				DstvTag[] atags = _dstvTemplate.getDstvTagAt(eDstvTemplatePart.kDstvTagA_Bolt);
				for (int ja = 0; ja < atags.Length; ja++)
				{
					string tagItemValue = attrs.EvaluateDstvTagItem(ref usedTokens, ref atags[ja], _dstvTemplate.PutSpaceForEmptyValues);
					writer += _dstvTemplate.Separator + tagItemValue;
				}
			}
			// Records the tokens evaluated for this bolt against its item, after all lines have
			// been written.
			BomUpdReqUsedObjDataTracker.addTokensFromItem(m_myItem, attrs.EvaluatedDstvTokens);

		}

		/// <summary>
		/// Adds the bolt's text fields, and its distances and weights as display strings in the
		/// current units, so these can differ from the raw numbers writeXml prints. ILength is
		/// added here even for a length of -1.0. Numbering and externals are added only when a DSTV
		/// template is in use.
		/// </summary>
		public override void fillAttributes(ref BomLogicAttributeSet attrSet, ref BomUnits bomUnits)
		{
			BomBoltItem myItem = (BomBoltItem)m_myItem;

			attrSet.AddAttr("IName", myItem.Name);
			attrSet.AddAttr("IClass", myItem.ItemClass);
			attrSet.AddAttr("ISet", myItem.SetName);
			attrSet.AddAttr("IStandard", myItem.Standard);
			attrSet.AddAttr("IScrewName", myItem.NameBolt);
			attrSet.AddAttr("IMaterial", myItem.MaterialName);
			attrSet.AddAttr("ICoating", myItem.CoatingName);

			attrSet.AddAttr("IDiameter", bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(myItem.Diameter, bomUnits.TrimLastZeros, false, false));
			attrSet.AddAttr("ILength", bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(myItem.BoltLength, bomUnits.TrimLastZeros, false, false));
			attrSet.AddAttr("IRadius", bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(myItem.Radius, bomUnits.TrimLastZeros, false, false));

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

			if (BomModelExtractRepr.IsDstvTemplate())
			{
				// The tracker key is length, standard, set name, diameter and the first and third
				// external values; nNumber stays 0 until a new number is assigned.
				BomDstvGlobalItemTracker.BoltData bConnStruc = new BomDstvGlobalItemTracker.BoltData();
				bConnStruc.dBoltLength = myItem.BoltLength;
				bConnStruc.sStandard = myItem.Standard;
				bConnStruc.sSetName = myItem.SetName;
				bConnStruc.dDiameter = myItem.Diameter;
				bConnStruc.sExternal1 = myItem.External[0];
				bConnStruc.sExternal3 = myItem.External[2];
				bConnStruc.nNumber = 0;

				// Site bolts (ShopBolt false) and shop bolts are looked up and numbered in
				// separate lists with separate counters.
				if (myItem.ShopBolt == false)
				{
					// -1 means no registered site bolt matches. The counter is then advanced and
					// the new value stored with the key, so with BoltSiteNumber at 4 this bolt
					// gets 5. A match reuses the stored number and marks the bolt as existing.
					Int64 nBoltSiteNum = BomDstvGlobalItemTracker.IsBoltSiteUsed(bConnStruc);
					if (-1 == nBoltSiteNum)
					{
						BomDstvGlobalItemTracker.BoltSiteNumber++;
						nBoltSiteNum = BomDstvGlobalItemTracker.BoltSiteNumber;
						bConnStruc.nNumber = nBoltSiteNum;
						BomDstvGlobalItemTracker.AddUsedBoltSite(bConnStruc);

					}
					else
					{
						m_bExists = true;
					}
					// INum and IPNum both get the tracker number here, not the item's Num that
					// writeXml prints.
					attrSet.AddAttr("IOrder", m_nDstvItemOrder.ToString());
					attrSet.AddAttr("INum", nBoltSiteNum.ToString());
					attrSet.AddAttr("IPNum", nBoltSiteNum.ToString());


				}
				else
				{
					// Same scheme as for site bolts, but against the shop bolt list and BoltNumber
					// counter.
					Int64 nBoltNum = BomDstvGlobalItemTracker.IsBoltUsed(bConnStruc);
					if (-1 == nBoltNum)
					{
						BomDstvGlobalItemTracker.BoltNumber++;
						nBoltNum = BomDstvGlobalItemTracker.BoltNumber;
						bConnStruc.nNumber = nBoltNum;
						BomDstvGlobalItemTracker.AddUsedBolt(bConnStruc);

					}
					else
					{
						m_bExists = true;
					}
					attrSet.AddAttr("IOrder", m_nDstvItemOrder.ToString());
					attrSet.AddAttr("INum", nBoltNum.ToString());
					attrSet.AddAttr("IPNum", nBoltNum.ToString());


				}

				attrSet.AddAttr("IExternal1", myItem.External[0]);
				attrSet.AddAttr("IExternal2", myItem.External[1]);
				attrSet.AddAttr("IExternal3", myItem.External[2]);
				attrSet.AddAttr("IExternal4", myItem.External[3]);

			}

		}


	}
}
