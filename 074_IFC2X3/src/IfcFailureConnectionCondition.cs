/*
 * Holds six force values, tension and compression for each of the X, Y and Z axes, on top of the
 * inherited Name, and writes all seven as one STEP record in a fixed order. Every attribute is a
 * simple value written by its own writer, so no #EIN references appear. A null force becomes $, so
 * a condition with only TensionFailureZ set writes as
 * IFCFAILURECONNECTIONCONDITION($,$,$,v,$,$,$), where v is that measure's own output.
 */
namespace IFC2X3
{
	public class IfcFailureConnectionCondition : IFC2X3.IfcStructuralConnectionCondition  {

		/// <summary>
		/// Tension limits per axis; the X, Y, Z order here matches the order in which they are
		/// written below.
		/// </summary>
		[EbInstanceModel.ImmediateAttribute]
		public IfcForceMeasure TensionFailureX;
		[EbInstanceModel.ImmediateAttribute]
		public IfcForceMeasure TensionFailureY;
		[EbInstanceModel.ImmediateAttribute]
		public IfcForceMeasure TensionFailureZ;
		/// <summary>
		/// Compression limits per axis, written after all three tension values.
		/// </summary>
		[EbInstanceModel.ImmediateAttribute]
		public IfcForceMeasure CompressionFailureX;
		[EbInstanceModel.ImmediateAttribute]
		public IfcForceMeasure CompressionFailureY;
		[EbInstanceModel.ImmediateAttribute]
		public IfcForceMeasure CompressionFailureZ;

		public IfcFailureConnectionCondition() : base() { }

		public override void WriteToP21(System.IO.StreamWriter p21File)
		{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			// Name comes from the base class and is written first, where the base record also
			// places it.
			if(Name == null)
			{
				p21File.Write("$");
			}
			else if(Name.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				Name.WriteToP21(p21File);
			}
			p21File.Write(",");
			if(TensionFailureX == null)
			{
				p21File.Write("$");
			}
			else if(TensionFailureX.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				TensionFailureX.WriteToP21(p21File);
			}
			p21File.Write(",");
			if(TensionFailureY == null)
			{
				p21File.Write("$");
			}
			else if(TensionFailureY.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				TensionFailureY.WriteToP21(p21File);
			}
			p21File.Write(",");
			if(TensionFailureZ == null)
			{
				p21File.Write("$");
			}
			else if(TensionFailureZ.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				TensionFailureZ.WriteToP21(p21File);
			}
			p21File.Write(",");
			if(CompressionFailureX == null)
			{
				p21File.Write("$");
			}
			else if(CompressionFailureX.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				CompressionFailureX.WriteToP21(p21File);
			}
			p21File.Write(",");
			if(CompressionFailureY == null)
			{
				p21File.Write("$");
			}
			else if(CompressionFailureY.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				CompressionFailureY.WriteToP21(p21File);
			}
			p21File.Write(",");
			if(CompressionFailureZ == null)
			{
				p21File.Write("$");
			}
			else if(CompressionFailureZ.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				CompressionFailureZ.WriteToP21(p21File);
			}
			// Seven values are separated by six commas.
			p21File.Write(")");
		}
	}
}
