/*
 * Writes a property's Name and Description as a Part 21 record. The three inverse lists are never
 * written by WriteToP21.
 */
using System;
using System.Collections.Generic;
using System.IO;

using EbInstanceModel;

namespace IFC2X3
{
	public class IfcProperty : P21Instance
	{
		[Immediate ]		public IfcIdentifier Name;
		[Immediate ]		public IfcText Description;
		[Inverse ]		public List<IfcPropertyDependencyRelationship> PropertyForDependance;
		[Inverse ]		public List<IfcPropertyDependencyRelationship> PropertyDependsOn;
		[Inverse ]		public List<IfcComplexProperty> PartOfComplex;


		public IfcProperty() {}

		public override void WriteToP21(StreamWriter p21File)
		{
			// The runtime type name is used, so a subclass without its own override would print
			// its own name but only these two fields.
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			if(Name == null) p21File.Write("$");
			else if(Name.IsDerived) p21File.Write("*");
			else Name.WriteToP21(p21File);
			p21File.Write(",");
			if(Description == null) p21File.Write("$");
			else if(Description.IsDerived) p21File.Write("*");
			else Description.WriteToP21(p21File);
			p21File.Write(")");
		}

	}
}
