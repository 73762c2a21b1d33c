using System;
using EbInstanceModel;
using System.IO;

namespace IFC2X3 {
	/// <summary>
	/// <p> 
	///  One open free-form profile using a bounded curve in two dimensions.</p><p> 
	///  <b> Definitions</b></p><p> 
	///   EXPRESS specification: 
	/// <pre>
	/// ENTITY IfcArbitraryOpenProfileDef
	///   SUBTYPE OF (IfcProfileDef);
	///   Curve : IfcBoundedCurve;
	/// END_ENTITY;
	/// </pre></p>
	/// </summary>
    public class IfcArbitraryOpenProfileDef : IfcProfileDef {
		[ImmediateAttribute]
        public IfcBoundedCurve Curve;
        /// <summary>
		/// parameterless constructor.
		/// </summary>
		public IfcArbitraryOpenProfileDef()
        {
        }
        /// <summary>
        /// Writes the base profile attributes, then the bounded curve as an instance reference.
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
			// Curve is an entity, so it is written as a reference; the null and derived checks
			// apply to the reference itself.
			if (Curve == null) p21File.Write("$");
			else if (Curve.IsDerived) p21File.Write("*");
			else p21File.Write("#" + Curve.EIN);
			p21File.Write(")");
		}
    }
}
