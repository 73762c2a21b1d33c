/*
 * Base for connection conditions that holds an optional label Name and writes it as a
 * one-attribute STEP record; the failure condition subclass writes Name before its own fields.
 */
namespace IFC2X3
{
	public class IfcStructuralConnectionCondition : EbInstanceModel.P21Instance  {

		[EbInstanceModel.ImmediateAttribute]
		public IfcLabel Name;

		public IfcStructuralConnectionCondition() : base() { }

		public override void WriteToP21(System.IO.StreamWriter p21File)
		{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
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
			p21File.Write(")");
		}
	}
}
