/*
 * Writes an element assembly as one STEP physical-file entity body: the upper-cased class name
 * followed by ten comma-separated attributes in parentheses. The eight inherited attributes come
 * first, followed by AssemblyPlace and PredefinedType. Each slot is written as $ when null, * when
 * flagged derived, or otherwise as its value. References write # and the target's EIN, while other
 * values write themselves.
 */
using System;
using System.IO;
using EbInstanceModel;
using IFC2X3;


namespace IFC2X3
{
    public class IfcElementAssembly : IfcElement
    {
		/// <summary>
		/// The two fields declared here fill the ninth and tenth positions after Tag, and the order
		/// in WriteToP21 sets their place in the written record.
		/// </summary>
		[ImmediateAttribute]
		public IfcAssemblyPlaceEnum AssemblyPlace;
		[ImmediateAttribute]
		public IfcElementAssemblyTypeEnum PredefinedType;
		
        public IfcElementAssembly( ) : base(  ) { }
		public override void WriteToP21(StreamWriter p21File)
        {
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
			// This comma opens the ninth slot, so an assembly with only AssemblyPlace set prints
			// IFCELEMENTASSEMBLY($,$,$,$,$,$,$,$,<place>,$), where <place> is whatever
			// AssemblyPlace writes.
			p21File.Write(",");
			if (AssemblyPlace == null)
				p21File.Write("$");
			else if (AssemblyPlace.IsDerived)
				p21File.Write("*");
			else
				AssemblyPlace.WriteToP21(p21File);
			p21File.Write(",");
			if (PredefinedType == null)
				p21File.Write("$");
			else if (PredefinedType.IsDerived)
				p21File.Write("*");
			else
				PredefinedType.WriteToP21(p21File);
			p21File.Write(")");
		}
	}
}
