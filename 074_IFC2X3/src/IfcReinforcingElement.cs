using System;
using EbInstanceModel;
using System.Linq;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime;
namespace IFC2X3
{
	/// <summary>
	///The reinforcing element is usually a steel bar (rebar) or mesh but may also apply to other materials such as carbon fiber rope. It is used for the two dimensional capture of elements such as welded mesh.
	/// </summary>
	/// <remarks>
	///Definition from ISO/CD 10303-218: The reinforcing element is usually a steel bar (rebar) or mesh but may also apply to other materials such as carbon fiber rope. It is used for the two dimensional capture of elements such as welded mesh.
	/// </remarks>
	/// <note type="HISTORY">
	/// New entity in IFC2x.
	/// </note>
	/// <note type="CHANGE">
	/// In contrast to ISO/CD 10303-218:1998 this entity is not defined as ABSTRACT SUPERTYPE and can be instantiated.
	/// </note>
	public class IfcReinforcingElement : IfcBuildingElementComponent 
	{

		/// <summary>
		///The grade of steel in the reinforcing element.
		/// </summary>
		/// <remarks>
		///This attribute specifies the grade of steel of the reinforcing element.
		/// </remarks>
		[ImmediateAttribute()]    
        
		public IfcLabel SteelGrade;

		/// <summary>
		/// SteelGrade and all inherited attributes start null and are written as "$" until set.
		/// </summary>
		public IfcReinforcingElement()
		{
		}
		/// <summary>
		/// Nine attributes are written, the eight of IfcElement followed by SteelGrade. The order
		/// must match the schema because Part 21 readers match attributes by position.
		/// </summary>
		public override void WriteToP21( StreamWriter p21File)
		{
			///skip writing a base class

			p21File.Write(GetType().Name.ToUpper() + "(");
			// Null gives "$", a derived value gives "*", otherwise the value is written. The null
			// test guards the IsDerived read.
			if (GlobalId == null) p21File.Write("$"); else 
				if (GlobalId.IsDerived )p21File.Write("*");  else
				{
					GlobalId.WriteToP21(p21File);
				}
			p21File.Write(",");
			if (OwnerHistory == null) p21File.Write("$"); else 
				if (OwnerHistory.IsDerived )p21File.Write("*");  else
				{
					p21File.Write("#" + OwnerHistory.EIN);
				}
			p21File.Write(",");
			if (Name == null) p21File.Write("$"); else 
				if (Name.IsDerived )p21File.Write("*");  else
				{
					Name.WriteToP21(p21File);
				}
			p21File.Write(",");
			if (Description == null) p21File.Write("$"); else 
				if (Description.IsDerived )p21File.Write("*");  else
				{
					Description.WriteToP21(p21File);
				}
			p21File.Write(",");
			if (ObjectType == null) p21File.Write("$"); else 
				if (ObjectType.IsDerived )p21File.Write("*");  else
				{
					ObjectType.WriteToP21(p21File);
				}
			p21File.Write(",");
			if (ObjectPlacement == null) p21File.Write("$"); else 
				if (ObjectPlacement.IsDerived )p21File.Write("*");  else
				{
					p21File.Write("#" + ObjectPlacement.EIN);
				}
			p21File.Write(",");
			if (Representation == null) p21File.Write("$"); else 
				if (Representation.IsDerived )p21File.Write("*");  else
				{
					p21File.Write("#" + Representation.EIN);
				}
			p21File.Write(",");
			if (Tag == null) p21File.Write("$"); else 
				if (Tag.IsDerived )p21File.Write("*");  else
				{
					Tag.WriteToP21(p21File);
				}
			// SteelGrade is the last attribute, so it is followed only by the closing parenthesis.
			p21File.Write(",");
			if (SteelGrade == null) p21File.Write("$"); else 
				if (SteelGrade.IsDerived )p21File.Write("*");  else
				{
					SteelGrade.WriteToP21(p21File);
				}
			p21File.Write(")");
		}

	}
}
