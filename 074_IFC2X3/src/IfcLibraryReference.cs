/*
 * Writes a library reference as a STEP record with the three external-reference attributes:
 * Location, ItemReference and Name.
 */
using System.Collections.Generic;

namespace IFC2X3
{
	public class IfcLibraryReference : IFC2X3.IfcExternalReference  {

		/// <summary>
		/// Marked as an inverse attribute and not written by WriteToP21, so it adds no slot. The
		/// record has three values whether this list is null or full.
		/// </summary>
		[EbInstanceModel.InverseAttribute]
		public List<IfcLibraryInformation> ReferenceIntoLibrary;

		public IfcLibraryReference() : base() { }

		public override void WriteToP21(System.IO.StreamWriter p21File)
		{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			if(Location == null)
			{
				p21File.Write("$");
			}
			else if(Location.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				Location.WriteToP21(p21File);
			}
			p21File.Write(",");
			if(ItemReference == null)
			{
				p21File.Write("$");
			}
			else if(ItemReference.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				ItemReference.WriteToP21(p21File);
			}
			p21File.Write(",");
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
