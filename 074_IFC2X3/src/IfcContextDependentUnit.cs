/*
 * Writes a context-dependent unit as a Part 21 record holding Dimensions, UnitType and the Name
 * declared here, in that order.
 */
using System;

using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
	/// <summary>
	/// ENTITY IfcContextDependentUnit
	///  SUBTYPE OF IfcNamedUnit;
	///  Name : IfcLabel;
	/// END_ENTITY;
	/// </summary>
	public class IfcContextDependentUnit : IfcNamedUnit
	{

		[EbInstanceModel.ImmediateAttribute()]
		public IFC2X3.IfcLabel  Name;

		public IfcContextDependentUnit() { }
		public override void WriteToP21(StreamWriter p21File)
		{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			// Dimensions is written as a "#" reference to the instance's EIN, while UnitType and
			// Name serialize themselves. A null gives "$" and a derived value gives "*".
			if (this.Dimensions == null) p21File.Write("$"); else { if (this.Dimensions.IsDerived)p21File.Write("*"); else p21File.Write("#"+this.Dimensions.EIN); }
			p21File.Write(",");
			if (this.UnitType == null) p21File.Write("$"); else { if (this.UnitType.IsDerived)p21File.Write("*"); else this.UnitType.WriteToP21(p21File); }
			p21File.Write(",");
			if (this.Name == null) p21File.Write("$"); else { if (this.Name.IsDerived)p21File.Write("*"); else this.Name.WriteToP21(p21File); }
			p21File.Write(")");
		}




	} //Class

}  //Namespace
