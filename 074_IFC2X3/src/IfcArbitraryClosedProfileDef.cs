using System;
using EbInstanceModel;
using System.IO;

namespace IFC2X3 {
	/// <summary>
	/// <p> 
	///  The closed profile is defined by a single outer boundary curve.</p><p> 
	///  <b> Definitions</b></p><p> 
	///   EXPRESS specification: 
	/// <pre>
	/// ENTITY IfcArbitraryClosedProfileDef
	///   SUBTYPE OF (IfcProfileDef);
	///   OuterCurve : IfcCurve;
	/// END_ENTITY;
	/// </pre></p>
	/// </summary>
    public class IfcArbitraryClosedProfileDef : IfcProfileDef {
        /// <summary>
		/// The closed boundary curve of the arbitrary profile.
		/// </summary>
		[ImmediateAttribute]
        public IfcCurve OuterCurve;
        /// <summary>
		/// parameterless constructor.
		/// </summary>
		public IfcArbitraryClosedProfileDef()
        {
        }
        /// <summary>
        /// Writes the two inherited profile attributes, then the outer curve as an instance
        /// reference. Each subtype writes the full attribute list itself rather than calling the
        /// base writer, so a change to the base attributes must be repeated in every subtype.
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
			// The curve is its own entry; only "#" and its instance number go here.
			if (OuterCurve == null) p21File.Write("$");
			else if (OuterCurve.IsDerived) p21File.Write("*");
			else p21File.Write("#" + OuterCurve.EIN);
			p21File.Write(")");
		}
    }
}
