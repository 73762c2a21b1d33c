using System;
using EbInstanceModel;
using System.IO;

namespace IFC2X3 {
	/// <summary>
	/// <p> 
	///  An asset is an object that has value. <see cref="IfcAsset"/> provides a mechanism to handle the common information of an object that is measured in monetary terms, as part of income, depreciation or tax calculations. It handles the relationship between physical objects and the resources used and cost incurred to provide them.</p><p> 
	/// NOTE: An Asset is often referred to as Capital Item. The word Capital is rarely used in IFC to limit the number of ambiguous terms in literal translation of the object names. The term Asset is preferred.</p><p> 
	/// NOTE: The value for an asset can change within a building information model. Therefore, the asset and its <see cref="IfcCostValue"/>s could come from several different resource exchanges, OPR exchanges, or exchange transactions. The time dependent values are assigned as IfcPropertySet and IfcCostValue.</p><p> 
	///  HISTORY New entity in IFC 2x.</p><p> 
	///  <b> Definitions</b></p><p> 
	///   EXPRESS specification: 
	/// <pre>
	/// ENTITY IfcAsset
	///   SUBTYPE OF (IfcGroup);
	///   AssetID : IfcIdentifier;
	///   OriginalValue : IfcCostValue;
	///   CurrentValue : IfcCostValue;
	///   TotalReplacementCost : IfcCostValue;
	///   Owner : IfcActorSelect;
	///   User : IfcActorSelect;
	///   ResponsiblePerson : IfcPerson;
	///   IncorporationDate : IfcCalendarDate;
	///   DepreciatedValue : IfcCostValue;
	/// END_ENTITY;
	/// </pre></p>
	/// </summary>
    public class IfcAsset : IfcGroup {
		[ImmediateAttribute]
        public IfcIdentifier AssetID;
		[ImmediateAttribute]
        public IfcCostValue OriginalValue;
		[ImmediateAttribute]
        public IfcCostValue CurrentValue;
		[ImmediateAttribute]
        public IfcCostValue TotalReplacementCost;
		[ImmediateAttribute]
        public IfcActorSelect Owner;
		[ImmediateAttribute]
        public IfcActorSelect User;
		[ImmediateAttribute]
        public IfcPerson ResponsiblePerson;
		[ImmediateAttribute]
        public IfcCalendarDate IncorporationDate;
		[ImmediateAttribute]
        public IfcCostValue DepreciatedValue;
        /// <summary>
		/// parameterless constructor.
		/// </summary>
		public IfcAsset()
        {
        }
        /// <summary>
        /// Writes the five inherited object attributes (GlobalId, OwnerHistory, Name, Description,
        /// ObjectType), then the nine asset attributes in EXPRESS order. That makes fourteen values
        /// in total, and any reordering misaligns the reader.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
			// write the type
            p21File.Write(GetType().Name.ToUpper());
			p21File.Write("(");
			// GlobalId is written inline, while OwnerHistory is a reference to another entry.
			if (GlobalId == null) p21File.Write("$");
			else if (GlobalId.IsDerived) p21File.Write("*");
			else GlobalId.WriteToP21(p21File);
			p21File.Write(",");
			if (OwnerHistory == null) p21File.Write("$");
			else if (OwnerHistory.IsDerived) p21File.Write("*");
			else p21File.Write("#" + OwnerHistory.EIN);
			p21File.Write(",");
			if (Name == null) p21File.Write("$");
			else if (Name.IsDerived) p21File.Write("*");
			else Name.WriteToP21(p21File);
			p21File.Write(",");
			if (Description == null) p21File.Write("$");
			else if (Description.IsDerived) p21File.Write("*");
			else Description.WriteToP21(p21File);
			p21File.Write(",");
			if (ObjectType == null) p21File.Write("$");
			else if (ObjectType.IsDerived) p21File.Write("*");
			else ObjectType.WriteToP21(p21File);
			p21File.Write(",");
			if (AssetID == null) p21File.Write("$");
			else if (AssetID.IsDerived) p21File.Write("*");
			else AssetID.WriteToP21(p21File);
			p21File.Write(",");
			// Every cost value is a separate entry written as "#" and its instance number. The
			// fields may be set or left null independently of one another.
			if (OriginalValue == null) p21File.Write("$");
			else if (OriginalValue.IsDerived) p21File.Write("*");
			else p21File.Write("#" + OriginalValue.EIN);
			p21File.Write(",");
			if (CurrentValue == null) p21File.Write("$");
			else if (CurrentValue.IsDerived) p21File.Write("*");
			else p21File.Write("#" + CurrentValue.EIN);
			p21File.Write(",");
			if (TotalReplacementCost == null) p21File.Write("$");
			else if (TotalReplacementCost.IsDerived) p21File.Write("*");
			else p21File.Write("#" + TotalReplacementCost.EIN);
			p21File.Write(",");
			// Owner and User are selects, so the checks are on their Value. If either select field
			// is null, this line throws instead of writing "$".
			if (Owner.Value == null) p21File.Write("$");
			else if (Owner.Value.IsDerived) p21File.Write("*");
			else Owner.WriteToP21(p21File);
			p21File.Write(",");
			if (User.Value == null) p21File.Write("$");
			else if (User.Value.IsDerived) p21File.Write("*");
			else User.WriteToP21(p21File);
			p21File.Write(",");
			// ResponsiblePerson and IncorporationDate are entity references and are written as "#"
			// references, not inline.
			if (ResponsiblePerson == null) p21File.Write("$");
			else if (ResponsiblePerson.IsDerived) p21File.Write("*");
			else p21File.Write("#" + ResponsiblePerson.EIN);
			p21File.Write(",");
			if (IncorporationDate == null) p21File.Write("$");
			else if (IncorporationDate.IsDerived) p21File.Write("*");
			else p21File.Write("#" + IncorporationDate.EIN);
			p21File.Write(",");
			// DepreciatedValue is the last attribute, written after the date, which matches the
			// schema declaration order.
			if (DepreciatedValue == null) p21File.Write("$");
			else if (DepreciatedValue.IsDerived) p21File.Write("*");
			else p21File.Write("#" + DepreciatedValue.EIN);
			p21File.Write(")");
		}
    }
}
