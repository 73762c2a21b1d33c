namespace IFC2X3
{
	using System;
	using System.IO;
	using EbInstanceModel;

	/// <summary>
	/// Adds no attributes. The record matches the base one except for its name.
	/// </summary>
	public class IfcStructuralLoadStatic: IfcStructuralLoad
	{
		public IfcStructuralLoadStatic() : base () { }

		
		/// <summary>
		/// Same single-attribute layout as IfcStructuralLoad. The two must be kept alike.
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
