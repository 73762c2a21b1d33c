using System;
using System.Collections.Generic;
using EbInstanceModel;
namespace IFC2X3 {
	/// <summary>
	/// <p>
	/// An IfcExtendedMaterialProperties is a collection of extended material properties for a material, held as a list of <code>IfcProperty</code> instances together with an optional name and description.
	/// </p>
	/// </summary>
	public class IfcExtendedMaterialProperties : IfcMaterialProperties {
		[EbInstanceModel.Immediate]
		public List<IfcProperty> ExtendedProperties;
		[EbInstanceModel.Immediate]
		public IfcText Description;
		[EbInstanceModel.Immediate]
		public IfcLabel Name;
		#region P21 File I/O
	    /// <summary>
	    /// Write this instance to the specified StreamWriter.
	    /// </summary>
        public override void WriteToP21(System.IO.StreamWriter p21File)
        {
            // This override writes the inherited material first and then the three attributes in a
            // fixed order, because the file format is positional.
            p21File.Write(this.GetType().Name.ToUpper()+"(");
			// The material is written as a reference "#" plus its instance number, "$" when null,
			// or "*" when derived.
			if (Material == null) {
                p21File.Write("$");
            } else if (Material.IsDerived) {
				p21File.Write("*");
			} else {
				p21File.Write("#" + Material.EIN.ToString());
			}
			p21File.Write(",");
			// The property list is written by the list itself, with no "$" or "*" branch here.
			ExtendedProperties.WriteToP21(p21File);
			p21File.Write(",");
			// The description comes before the name, matching the field order of this record.
			if (Description == null) {
                p21File.Write("$");
            } else if (Description.IsDerived) {
				p21File.Write("*");
			} else {
				Description.WriteToP21(p21File);
			}
			p21File.Write(",");
			if (Name == null) {
                p21File.Write("$");
            } else if (Name.IsDerived) {
				p21File.Write("*");
			} else {
				Name.WriteToP21(p21File);
			}
			p21File.Write(")");
 		}
		#endregion
	}
} // namespace IFC2X3
