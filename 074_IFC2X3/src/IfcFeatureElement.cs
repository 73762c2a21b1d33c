/*
 * Writes a feature element as one STEP physical-file entity body: the upper-cased class name
 * followed by the eight inherited attributes, in fixed order, inside parentheses. Each attribute
 * is written as $ when null, * when flagged derived, or otherwise as its value. Entity references
 * are written as # plus the target's EIN.
 */
using System;
using System.IO;
using EbInstanceModel;
using IFC2X3;


namespace IFC2X3
{
    public class IfcFeatureElement : IfcElement
    {
        public IfcFeatureElement( ) : base(  ) { }
		public override void WriteToP21(StreamWriter p21File)
        {
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			// The null test must come before IsDerived is read, because reading IsDerived on a
			// null attribute would throw instead of writing $.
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
			// With every attribute null, the complete output is
			// IFCFEATUREELEMENT($,$,$,$,$,$,$,$).
			p21File.Write(")");
		}
	}
}
