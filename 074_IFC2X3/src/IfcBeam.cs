/*
 * Writes a beam record with eight values, all inherited: GlobalId, OwnerHistory, Name,
 * Description, ObjectType, ObjectPlacement, Representation and Tag. The class adds no fields, so
 * the record is just its base attributes in base-first order under the beam's type name.
 */
using System.IO;
using EbInstanceModel;
namespace IFC2X3
{
	public partial class IfcBeam : IfcBuildingElement
	{
						
		public IfcBeam() : base()
		{}  
		
		#region Exposed Operations
		#endregion
						
		public override void WriteToP21(StreamWriter p21File)
		{
			// The name comes from GetType, so a beam writes IFCBEAM here.
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");				
			if (this.GlobalId == null)
				p21File.Write("$");
			else if(this.GlobalId.IsDerived )
				p21File.Write("*");
			else
				GlobalId.WriteToP21(p21File);			
			p21File.Write(",");				
			// OwnerHistory, ObjectPlacement and Representation refer to other instances and become
			// '#' plus EIN, while the other five values write their own text.
			if (this.OwnerHistory == null)
				p21File.Write("$");
			else if(this.OwnerHistory.IsDerived )
				p21File.Write("*");
			else
				p21File.Write("#" + OwnerHistory.EIN);			
			p21File.Write(",");				
			if (this.Name == null)
				p21File.Write("$");
			else if(this.Name.IsDerived )
				p21File.Write("*");
			else
				Name.WriteToP21(p21File);			
			p21File.Write(",");				
			if (this.Description == null)
				p21File.Write("$");
			else if(this.Description.IsDerived )
				p21File.Write("*");
			else
				Description.WriteToP21(p21File);			
			p21File.Write(",");				
			if (this.ObjectType == null)
				p21File.Write("$");
			else if(this.ObjectType.IsDerived )
				p21File.Write("*");
			else
				ObjectType.WriteToP21(p21File);			
			p21File.Write(",");				
			if (this.ObjectPlacement == null)
				p21File.Write("$");
			else if(this.ObjectPlacement.IsDerived )
				p21File.Write("*");
			else
				p21File.Write("#" + ObjectPlacement.EIN);			
			p21File.Write(",");				
			if (this.Representation == null)
				p21File.Write("$");
			else if(this.Representation.IsDerived )
				p21File.Write("*");
			else
				p21File.Write("#" + Representation.EIN);			
			p21File.Write(",");				
			if (this.Tag == null)
				p21File.Write("$");
			else if(this.Tag.IsDerived )
				p21File.Write("*");
			else
				Tag.WriteToP21(p21File);			
			// The record ends with ')' only; no newline or other separator is written here.
			p21File.Write(")");
		}

	}
}
