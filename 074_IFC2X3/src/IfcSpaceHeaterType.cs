/*
 * Serializes a space heater type into a single STEP Part 21 entity record. The ten attribute
 * values appear in a fixed order, inherited ones first and PredefinedType last. Since each value
 * is identified by its position, the order of the writes below is significant. For each optional
 * attribute, null gives "$", derived gives "*", and anything else is delegated to that value's
 * writer.
 */
using System;
using EbInstanceModel;
namespace IFC2X3 {
	/// <summary>
	/// <p>
	/// An IfcSpaceHeaterType defines a particular type that is common to all occurrences of IfcSpaceHeater that reference the type in question.
	/// </p>
	/// </summary>
	public class IfcSpaceHeaterType : IfcEnergyConversionDeviceType {
		/// <summary>
		/// Declared here and written in the tenth, final slot.
		/// </summary>
		[EbInstanceModel.Immediate]
		public IfcSpaceHeaterTypeEnum PredefinedType;
		#region P21 File I/O
	    /// <summary>
	    /// Write this instance to the specified StreamWriter.
	    /// </summary>
        public override void WriteToP21(System.IO.StreamWriter p21File)
        {
            // The record opens with the upper-cased runtime type name, such as
            // "IFCSPACEHEATERTYPE(". The "#n=" prefix and semicolon are not produced by this
            // method.
            p21File.Write(this.GetType().Name.ToUpper()+"(");
			// IsDerived is consulted only after the null test succeeds. With GlobalId and
			// OwnerHistory unset, the output starts "IFCSPACEHEATERTYPE($,$,".
			if (GlobalId == null) {
                p21File.Write("$");
            } else if (GlobalId.IsDerived) {
				p21File.Write("*");
			} else {
				GlobalId.WriteToP21(p21File);
			}
			p21File.Write(",");
			if (OwnerHistory == null) {
                p21File.Write("$");
            } else if (OwnerHistory.IsDerived) {
				p21File.Write("*");
			} else {
				// OwnerHistory is referenced by "#" and its EIN instead of being written inline.
				p21File.Write("#" + OwnerHistory.EIN.ToString());
			}
			p21File.Write(",");
			if (Name == null) {
                p21File.Write("$");
            } else if (Name.IsDerived) {
				p21File.Write("*");
			} else {
				Name.WriteToP21(p21File);
			}
			p21File.Write(",");
			if (Description == null) {
                p21File.Write("$");
            } else if (Description.IsDerived) {
				p21File.Write("*");
			} else {
				Description.WriteToP21(p21File);
			}
			p21File.Write(",");
			if (ApplicableOccurrence == null) {
                p21File.Write("$");
            } else if (ApplicableOccurrence.IsDerived) {
				p21File.Write("*");
			} else {
				ApplicableOccurrence.WriteToP21(p21File);
			}
			p21File.Write(",");
			// Each collection is written by its own WriteToP21.
			HasPropertySets.WriteToP21(p21File);
			p21File.Write(",");
			RepresentationMaps.WriteToP21(p21File);
			p21File.Write(",");
			if (Tag == null) {
                p21File.Write("$");
            } else if (Tag.IsDerived) {
				p21File.Write("*");
			} else {
				Tag.WriteToP21(p21File);
			}
			p21File.Write(",");
			if (ElementType == null) {
                p21File.Write("$");
            } else if (ElementType.IsDerived) {
				p21File.Write("*");
			} else {
				ElementType.WriteToP21(p21File);
			}
			p21File.Write(",");
			if (PredefinedType == null) {
                p21File.Write("$");
            } else if (PredefinedType.IsDerived) {
				p21File.Write("*");
			} else {
				PredefinedType.WriteToP21(p21File);
			}
			// The closing parenthesis follows the tenth value, after nine commas.
			p21File.Write(")");
 		}
		#endregion
	}
} // namespace IFC2X3
