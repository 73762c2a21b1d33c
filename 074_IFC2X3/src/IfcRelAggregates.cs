/*
 * Writes an aggregation relationship as a Part 21 style instance with six positional attributes:
 * four base attributes, a reference to the relating object, and the collection of related objects.
 */
namespace IFC2X3
{
  using EbInstanceModel;
  using System;
  using System.IO;

	public class IfcRelAggregates : IfcRelDecomposes
	{

		public IfcRelAggregates() : base() { }

		public override void WriteToP21(StreamWriter p21File)
		{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			if (GlobalId == null)
			{
				p21File.Write("$");
			}
			else if (GlobalId.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				GlobalId.WriteToP21(p21File);
			}
			p21File.Write(",");
			if (OwnerHistory == null)
			{
				p21File.Write("$");
			}
			else if (OwnerHistory.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				p21File.Write("#" + OwnerHistory.EIN.ToString());
			}
			p21File.Write(",");
			if (Name == null)
			{
				p21File.Write("$");
			}
			else if (Name.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				Name.WriteToP21(p21File);
			}
			p21File.Write(",");
			if (Description == null)
			{
				p21File.Write("$");
			}
			else if (Description.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				Description.WriteToP21(p21File);
			}
			p21File.Write(",");
			// The relating object is written as a "#" reference to its instance number, never
			// inline.
			if (RelatingObject == null)
			{
				p21File.Write("$");
			}
			else if (RelatingObject.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				p21File.Write("#" + RelatingObject.EIN.ToString());
			}
			p21File.Write(",");
			// RelatedObjects gets no null or derived check and is handed straight to its own
			// WriteToP21. It must therefore be set before this method runs, and it alone decides
			// how the collection text looks.
			RelatedObjects.WriteToP21(p21File);
			p21File.Write(")");
		}
	}
}
