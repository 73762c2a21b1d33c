/*
 * Writes an I-shape profile record: three inherited profile values (ProfileType, ProfileName,
 * Position) followed by the five dimension fields declared here. The asymmetric profile subclass
 * repeats these same eight values before adding its own. Changing the order or count here
 * therefore needs the same change in its writer to keep the two layouts aligned.
 */
using System.IO;
using EbInstanceModel;
namespace IFC2X3
{
	public partial class IfcIShapeProfileDef : IfcParameterizedProfileDef
	{

		/// <summary>
		/// The five dimension fields below are written in declaration order, width first and fillet
		/// radius last.
		/// </summary>
		[EbInstanceModel.ImmediateAttribute]
		public  IfcPositiveLengthMeasure OverallWidth;
			
		[EbInstanceModel.ImmediateAttribute]
		public  IfcPositiveLengthMeasure OverallDepth;
			
		[EbInstanceModel.ImmediateAttribute]
		public  IfcPositiveLengthMeasure WebThickness;
			
		[EbInstanceModel.ImmediateAttribute]
		public  IfcPositiveLengthMeasure FlangeThickness;
			
		[EbInstanceModel.ImmediateAttribute]
		public  IfcPositiveLengthMeasure FilletRadius;
						
		public IfcIShapeProfileDef() : base()
		{}  
		
		#region Exposed Operations
		#endregion
						
		public override void WriteToP21(StreamWriter p21File)
		{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");				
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
			// Position is a reference and is written as '#' plus its EIN, unlike the inline
			// measure values around it.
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
			// There are eight values in total, giving seven commas. For example, with both names
			// null and a Position whose EIN is 5, the record begins IFCISHAPEPROFILEDEF($,$,#5,...
			p21File.Write(")");
		}

	}
}
