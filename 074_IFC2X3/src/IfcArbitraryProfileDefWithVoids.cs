using System;
using EbInstanceModel;
using System.Collections.Generic;
using System.IO;

namespace IFC2X3 {

	/// <summary>
	/// <p> 
	///   An arbitrary closed profile with voids. The outer boundary is given by the outer curve, each void by one of the inner curves.</p><p> 
	///  <b> Definitions</b></p><p> 
	///   EXPRESS specification: 
	/// <pre>
	/// ENTITY IfcArbitraryProfileDefWithVoids
	///   SUBTYPE OF (IfcArbitraryClosedProfileDef);
	///   InnerCurves : SET [1:?] OF IfcCurve;
	/// END_ENTITY;
	/// </pre></p>
	/// </summary>
    public class IfcArbitraryProfileDefWithVoids : IfcArbitraryClosedProfileDef {
		[ImmediateAttribute]
        public List<IfcCurve> InnerCurves;
        /// <summary>
		/// parameterless constructor.
		/// </summary>
		public IfcArbitraryProfileDefWithVoids()
        {
        }
        /// <summary>
        /// Repeats the base and outer-curve attributes, then appends the set of inner curves. Each
        /// inner curve stands for one void.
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
			if (OuterCurve == null) p21File.Write("$");
			else if (OuterCurve.IsDerived) p21File.Write("*");
			else p21File.Write("#" + OuterCurve.EIN);
			p21File.Write(",");
			// InnerCurves has no null or derived check. The schema requires at least one curve,
			// and the list must be non-null before writing.
			InnerCurves.WriteToP21(p21File);
			p21File.Write(")");
		}
    }
}
