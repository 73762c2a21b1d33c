using System;
using EbInstanceModel;
using System.IO;

namespace IFC2X3 {
	/// <summary>
	/// <p> 
	///  A 2d center line profile placed in the x-y plane and defined as a center line curve with a constant material thickness.</p><p> 
	///    HISTORY New entity in IFC2x2 Addendum 1.</p><p> 
	///  <b> Definitions</b></p><p> 
	///   EXPRESS specification: 
	/// <pre>
	/// ENTITY IfcCenterLineProfileDef
	///   SUBTYPE OF (IfcArbitraryOpenProfileDef);
	///   Thickness : IfcPositiveLengthMeasure;
	/// END_ENTITY;
	/// </pre></p>
	/// </summary>
    public class IfcCenterLineProfileDef : IfcArbitraryOpenProfileDef {
		[ImmediateAttribute]
        public IfcPositiveLengthMeasure Thickness;
        /// <summary>
		/// parameterless constructor.
		/// </summary>
		public IfcCenterLineProfileDef()
        {
        }
        /// <summary>
        /// Writes the inherited open-profile attributes in their order, then Thickness as an inline
        /// value.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
			// write the type
            p21File.Write(GetType().Name.ToUpper());
			p21File.Write("(");
			if (ProfileType == null) p21File.Write("$");
			else if (ProfileType.IsDerived) p21File.Write("*");
			else ProfileType.WriteToP21(p21File);
			p21File.Write(",");
			if (ProfileName == null) p21File.Write("$");
			else if (ProfileName.IsDerived) p21File.Write("*");
			else ProfileName.WriteToP21(p21File);
			p21File.Write(",");
			if (Curve == null) p21File.Write("$");
			else if (Curve.IsDerived) p21File.Write("*");
			else p21File.Write("#" + Curve.EIN);
			p21File.Write(",");
			// Thickness is a measure written inline, not a reference. The positive-length rule
			// comes from its type in the schema and is not checked here.
			if (Thickness == null) p21File.Write("$");
			else if (Thickness.IsDerived) p21File.Write("*");
			else Thickness.WriteToP21(p21File);
			p21File.Write(")");
		}
    }
}
