/*
 * Serializes an asymmetric I-shape profile as one entity record. The record is the upper-cased
 * runtime type name followed by a parenthesized, comma-separated list of twelve values. The first
 * eight are the inherited profile and I-shape fields in base-first order. The last four are the
 * fields declared here. Each value's written position depends only on this sequence, not on field
 * names.
 */
using System.IO;
using EbInstanceModel;
namespace IFC2X3
{
	public partial class IfcAsymmetricIShapeProfileDef : IfcIShapeProfileDef
	{

		/// <summary>
		/// The four fields below are appended after the inherited I-shape values, so adding or
		/// reordering them shifts every later position in the written record.
		/// </summary>
		[EbInstanceModel.ImmediateAttribute]
		public  IfcPositiveLengthMeasure TopFlangeWidth;
			
		[EbInstanceModel.ImmediateAttribute]
		public  IfcPositiveLengthMeasure TopFlangeThickness;
			
		[EbInstanceModel.ImmediateAttribute]
		public  IfcPositiveLengthMeasure TopFlangeFilletRadius;
			
		[EbInstanceModel.ImmediateAttribute]
		public  IfcPositiveLengthMeasure CentreOfGravityInY;
						
		public IfcAsymmetricIShapeProfileDef() : base()
		{}  
		
		#region Exposed Operations
		#endregion
						
		public override void WriteToP21(StreamWriter p21File)
		{
			// The runtime type name is used, so an instance writes IFCASYMMETRICISHAPEPROFILEDEF
			// followed directly by '(' with no separator.
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");				
			// Every attribute follows one pattern: null writes '$', IsDerived writes '*', and
			// otherwise the value writes itself. Because null is checked first, a null value never
			// reaches the IsDerived test.
			if (this.ProfileType == null)
				p21File.Write("$");
			else if(this.ProfileType.IsDerived )
				p21File.Write("*");
			else
				ProfileType.WriteToP21(p21File);			
			p21File.Write(",");				
			if (this.ProfileName == null)
				p21File.Write("$");
			else if(this.ProfileName.IsDerived )
				p21File.Write("*");
			else
				ProfileName.WriteToP21(p21File);			
			p21File.Write(",");				
			// Position refers to another instance, so it is written as '#' plus its EIN instead of
			// its own contents.
			if (this.Position == null)
				p21File.Write("$");
			else if(this.Position.IsDerived )
				p21File.Write("*");
			else
				p21File.Write("#" + Position.EIN);			
			p21File.Write(",");				
			if (this.OverallWidth == null)
				p21File.Write("$");
			else if(this.OverallWidth.IsDerived )
				p21File.Write("*");
			else
				OverallWidth.WriteToP21(p21File);			
			p21File.Write(",");				
			if (this.OverallDepth == null)
				p21File.Write("$");
			else if(this.OverallDepth.IsDerived )
				p21File.Write("*");
			else
				OverallDepth.WriteToP21(p21File);			
			p21File.Write(",");				
			if (this.WebThickness == null)
				p21File.Write("$");
			else if(this.WebThickness.IsDerived )
				p21File.Write("*");
			else
				WebThickness.WriteToP21(p21File);			
			p21File.Write(",");				
			if (this.FlangeThickness == null)
				p21File.Write("$");
			else if(this.FlangeThickness.IsDerived )
				p21File.Write("*");
			else
				FlangeThickness.WriteToP21(p21File);			
			p21File.Write(",");				
			if (this.FilletRadius == null)
				p21File.Write("$");
			else if(this.FilletRadius.IsDerived )
				p21File.Write("*");
			else
				FilletRadius.WriteToP21(p21File);			
			p21File.Write(",");				
			if (this.TopFlangeWidth == null)
				p21File.Write("$");
			else if(this.TopFlangeWidth.IsDerived )
				p21File.Write("*");
			else
				TopFlangeWidth.WriteToP21(p21File);			
			p21File.Write(",");				
			if (this.TopFlangeThickness == null)
				p21File.Write("$");
			else if(this.TopFlangeThickness.IsDerived )
				p21File.Write("*");
			else
				TopFlangeThickness.WriteToP21(p21File);			
			p21File.Write(",");				
			if (this.TopFlangeFilletRadius == null)
				p21File.Write("$");
			else if(this.TopFlangeFilletRadius.IsDerived )
				p21File.Write("*");
			else
				TopFlangeFilletRadius.WriteToP21(p21File);			
			p21File.Write(",");				
			if (this.CentreOfGravityInY == null)
				p21File.Write("$");
			else if(this.CentreOfGravityInY.IsDerived )
				p21File.Write("*");
			else
				CentreOfGravityInY.WriteToP21(p21File);			
			p21File.Write(")");
		}

	}
}
