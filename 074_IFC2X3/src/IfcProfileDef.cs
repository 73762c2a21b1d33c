using System;
using EbInstanceModel;
using System.IO;

namespace IFC2X3 {
	/// <summary>
	/// <p> 
	///  This entity provides a base type for all profiles. The profile type and the profile name are shared by all profile definitions.</p><p> 
	///  <b> Definitions</b></p><p> 
	///   EXPRESS specification: 
	/// <pre>
	/// ENTITY <see cref="IfcProfileDef"/>;
	///   ProfileType : IfcProfileTypeEnum;
	///   ProfileName : OPTIONAL IfcLabel;
	/// END_ENTITY;
	/// </pre></p><p> 
	///  <b> Formal Propositions:</b><table border="1" cellspacing="0" cellpadding="3"><tr valign="top"><td align="center"> <b>Name</b></td><td align="center"> <b>Description</b></td></tr><tr valign="top"><td> 
	///      WR1</td><td> 
	///   For all profiles, the attribute ProfileType with respect to the enumeration IfcProfileTypeEnum is used to distinguish area profiles and curve profiles. Area profiles are filled and result in a two-dimensional representation of an extrusion. Curve profiles are lines that result in a one-dimensional representation of an extrusion.</td></tr></table></p>
	/// </summary>
    public class IfcProfileDef : P21Instance {
        /// <summary>
		/// A descriptive attribute (enumeration) to distinguish between an area profile and a curve profile.
		/// </summary>
		[ImmediateAttribute]
        public IfcProfileTypeEnum ProfileType;
        /// <summary>
		/// Descriptive attribute to assign an optional name.
		/// </summary>
		[ImmediateAttribute]
        public IfcLabel ProfileName;
        /// <summary>
		/// parameterless constructor.
		/// </summary>
		public IfcProfileDef()
        {
        }
        /// <summary>
        /// Base writer: ProfileType then ProfileName. Subtypes must emit these two first and in
        /// this order, followed by their own attributes.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
			// write the type
            p21File.Write(GetType().Name.ToUpper());
			p21File.Write("(");
			// ProfileType is required by the schema but is written as "$" when null, and nothing
			// checks that it is set.
			if (ProfileType == null) p21File.Write("$");
			else if (ProfileType.IsDerived) p21File.Write("*");
			else ProfileType.WriteToP21(p21File);
			p21File.Write(",");
			if (ProfileName == null) p21File.Write("$");
			else if (ProfileName.IsDerived) p21File.Write("*");
			else ProfileName.WriteToP21(p21File);
			p21File.Write(")");
		}
    }
}
