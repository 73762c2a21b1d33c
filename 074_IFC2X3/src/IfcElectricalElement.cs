/*
 * Writes an electrical element as one STEP physical-file (ISO 10303-21) entity body. The body is
 * the upper-cased class name, then the eight inherited attributes inside parentheses, separated by
 * commas. Each attribute is written as $ when null, * when flagged derived, or otherwise as its
 * value. OwnerHistory, ObjectPlacement and Representation are written as a # followed by the
 * target's EIN, and every other value writes itself through its own WriteToP21.
 */
using System;
using System.IO;
using EbInstanceModel;
using IFC2X3;


namespace IFC2X3
{
    public class IfcElectricalElement : IfcElement
    {
        public IfcElectricalElement( ) : base(  ) { }
		public override void WriteToP21(StreamWriter p21File)
        {
			// The name comes from the runtime type, so an instance with nothing set prints
			// IFCELECTRICALELEMENT($,$,$,$,$,$,$,$).
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			if (GlobalId == null)
				p21File.Write("$");
			else if (GlobalId.IsDerived)
				p21File.Write("*");
			else
				GlobalId.WriteToP21(p21File);
			p21File.Write(",");
			if (OwnerHistory == null)
				p21File.Write("$");
			else if (OwnerHistory.IsDerived)
				p21File.Write("*");
			else
				p21File.Write("#" + OwnerHistory.EIN.ToString());
			p21File.Write(",");
			if (Name == null)
				p21File.Write("$");
			else if (Name.IsDerived)
				p21File.Write("*");
			else
				Name.WriteToP21(p21File);
			p21File.Write(",");
			if (Description == null)
				p21File.Write("$");
			else if (Description.IsDerived)
				p21File.Write("*");
			else
				Description.WriteToP21(p21File);
			p21File.Write(",");
			if (ObjectType == null)
				p21File.Write("$");
			else if (ObjectType.IsDerived)
				p21File.Write("*");
			else
				ObjectType.WriteToP21(p21File);
			p21File.Write(",");
			if (ObjectPlacement == null)
				p21File.Write("$");
			else if (ObjectPlacement.IsDerived)
				p21File.Write("*");
			else
				p21File.Write("#" + ObjectPlacement.EIN.ToString());
			p21File.Write(",");
			if (Representation == null)
				p21File.Write("$");
			else if (Representation.IsDerived)
				p21File.Write("*");
			else
				p21File.Write("#" + Representation.EIN.ToString());
			p21File.Write(",");
			if (Tag == null)
				p21File.Write("$");
			else if (Tag.IsDerived)
				p21File.Write("*");
			else
				Tag.WriteToP21(p21File);
			// Only the closing parenthesis ends the body, with no instance label, semicolon or
			// line break written here.
			p21File.Write(")");
		}
	}
}
