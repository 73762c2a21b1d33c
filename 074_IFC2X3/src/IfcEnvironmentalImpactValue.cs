using System;
using EbInstanceModel;
using System.IO;

namespace IFC2X3 {
	/// <summary>
	/// <p> 
	///  This entity defines a specific value for an environmental impact as part of an environmental impact assessment. For example, each type of energy usage for the entire building would be defined by an environmental impact value.</p><p> 
	///  <b> Definitions</b></p><p> 
	///   EXPRESS specification: 
	/// <pre>
	/// ENTITY IfcEnvironmentalImpactValue
	///   SUBTYPE OF (IfcAppliedValue);
	///   ImpactType : IfcLabel;
	///   Category : IfcEnvironmentalImpactCategoryEnum;
	///   UserDefinedCategory : OPTIONAL IfcLabel;
	/// END_ENTITY;
	/// </pre></p>
	/// </summary>
    public class IfcEnvironmentalImpactValue : IfcAppliedValue {
        /// <summary>
		/// The type of environmental impact represented by the impact value, for example the natural gas usage in MJ for the environmental impact being measured.
		/// </summary>
		[ImmediateAttribute]
        public IfcLabel ImpactType;
        /// <summary>
		/// The environmental impact category that is assigned to this impact and value.
		/// </summary>
		[ImmediateAttribute]
        public IfcEnvironmentalImpactCategoryEnum Category;
        /// <summary>
		/// User defined category. Only needed in the case of a user defined environmental impact category.
		/// </summary>
		[ImmediateAttribute]
        public IfcLabel UserDefinedCategory;
        /// <summary>
		/// parameterless constructor.
		/// </summary>
		public IfcEnvironmentalImpactValue()
        {
        }
        /// <summary>
        /// Writes one exchange-file entry: the upper-cased class name, then every attribute in
        /// schema order, with the inherited ones first. A missing value is written as "$" and a
        /// derived value as "*". The reader matches values by their position, so a reordered or
        /// dropped comma shifts every later attribute.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
			// write the type
            p21File.Write(GetType().Name.ToUpper());
			p21File.Write("(");
			if (Name == null) p21File.Write("$");
			else if (Name.IsDerived) p21File.Write("*");
			else Name.WriteToP21(p21File);
			p21File.Write(",");
			if (Description == null) p21File.Write("$");
			else if (Description.IsDerived) p21File.Write("*");
			else Description.WriteToP21(p21File);
			p21File.Write(",");
			// AppliedValue is a select, so the null and derived checks look at its wrapped Value
			// and not at the select itself. If the select field is null, this line throws rather
			// than writing "$".
			if (AppliedValue.Value == null) p21File.Write("$");
			else if (AppliedValue.Value.IsDerived) p21File.Write("*");
			else AppliedValue.WriteToP21(p21File);
			p21File.Write(",");
			// UnitBasis is an entity reference, so it is written as "#" followed by its instance
			// number and not inline.
			if (UnitBasis == null) p21File.Write("$");
			else if (UnitBasis.IsDerived) p21File.Write("*");
			else p21File.Write("#" + UnitBasis.EIN);
			p21File.Write(",");
			if (ApplicableDate.Value == null) p21File.Write("$");
			else if (ApplicableDate.Value.IsDerived) p21File.Write("*");
			else ApplicableDate.WriteToP21(p21File);
			p21File.Write(",");
			if (FixedUntilDate.Value == null) p21File.Write("$");
			else if (FixedUntilDate.Value.IsDerived) p21File.Write("*");
			else FixedUntilDate.WriteToP21(p21File);
			p21File.Write(",");
			// ImpactType and Category follow the six inherited attributes and come before
			// UserDefinedCategory. This matches the order in the EXPRESS declaration.
			if (ImpactType == null) p21File.Write("$");
			else if (ImpactType.IsDerived) p21File.Write("*");
			else ImpactType.WriteToP21(p21File);
			p21File.Write(",");
			if (Category == null) p21File.Write("$");
			else if (Category.IsDerived) p21File.Write("*");
			else Category.WriteToP21(p21File);
			p21File.Write(",");
			if (UserDefinedCategory == null) p21File.Write("$");
			else if (UserDefinedCategory.IsDerived) p21File.Write("*");
			else UserDefinedCategory.WriteToP21(p21File);
			p21File.Write(")");
		}
    }
}
