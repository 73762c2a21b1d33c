using System;
using EbInstanceModel;
namespace IFC2X3 {
	/// <summary>
	/// <p>
	/// An IfcMaterialProperties is a collection of material properties that refers to the material it describes.
	/// </p>
	/// </summary>
	public class IfcMaterialProperties : EbInstanceModel.P21Instance {
		[EbInstanceModel.Immediate]
		public IfcMaterial Material;
		#region P21 File I/O
	    /// <summary>
	    /// Write this instance to the specified StreamWriter.
	    /// </summary>
        public override void WriteToP21(System.IO.StreamWriter p21File)
        {
            // The keyword is the runtime class name in upper case, so a subclass that does not
            // override this method would write its own name with only this one attribute.
            p21File.Write(this.GetType().Name.ToUpper()+"(");
			if (Material == null) {
                p21File.Write("$");
            } else if (Material.IsDerived) {
				p21File.Write("*");
			} else {
				p21File.Write("#" + Material.EIN.ToString());
			}
			// The record holds only the material reference, so the closing parenthesis follows it
			// directly.
			p21File.Write(")");
 		}
		#endregion
	}
} // namespace IFC2X3
