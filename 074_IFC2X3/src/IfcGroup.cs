/*
 * Writes a group record with the five inherited object values: GlobalId, OwnerHistory as a '#'
 * reference, Name, Description and ObjectType. It uses '$' for null and '*' for derived values.
 */
using System.IO;
using EbInstanceModel;
namespace IFC2X3
{
	public partial class IfcGroup : IfcObject
	{

		/// <summary>
		/// This field is marked as an inverse attribute and is not written by WriteToP21, so
		/// setting it never changes the group's record.
		/// </summary>
		[EbInstanceModel.InverseAttribute]
		public  IfcRelAssignsToGroup IsGroupedBy;
						
		public IfcGroup() : base()
		{}  
		
		#region Exposed Operations
		#endregion
						
		public override void WriteToP21(StreamWriter p21File)
		{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");				
			if (this.GlobalId == null)
				p21File.Write("$");
			else if(this.GlobalId.IsDerived )
				p21File.Write("*");
			else
				GlobalId.WriteToP21(p21File);			
			p21File.Write(",");				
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
			// The record closes after ObjectType, so IsGroupedBy has no slot.
			p21File.Write(")");
		}

	}
}
