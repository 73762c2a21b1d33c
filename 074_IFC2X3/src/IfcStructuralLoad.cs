namespace IFC2X3
{
	using System;
	using System.IO;
	using EbInstanceModel;

	/// <summary>
	/// Root load record. It has a single attribute, Name, so the record is written with no comma.
	/// </summary>
	public class IfcStructuralLoad: P21Instance
	{
		
		[ImmediateAttribute]
		public IfcLabel Name;
		public IfcStructuralLoad() : base () { }

		
		/// <summary>
		/// The type name is written at run time, so a subclass that inherits this method unchanged
		/// writes its own name with only Name.
		/// </summary>
		public override void WriteToP21(StreamWriter p21File)//override
		{
			//type
			p21File.Write(this.GetType().Name.ToUpper());

			//write start
			p21File.Write("(");

			//write out attribute list
			//attribute 0
			if (this.Name == null) p21File.Write("$");
			else if (this.Name.IsDerived) p21File.Write("*");
			else {this.Name.WriteToP21(p21File);}

			//end attribute list
			//write end
			p21File.Write(")");
		}
	}
}
