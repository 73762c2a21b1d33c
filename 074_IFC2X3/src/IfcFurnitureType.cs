using System;
using System.Linq;
using EbInstanceModel;
using System.Xml.Serialization;
using System.IO;

namespace IFC2X3 
{
	/// <summary>
	/// Definition from IFC2X3: This defines the type of the IfcFurniture. Only the occupation types which are used within the predefined enumerations, are placed in this entity. Otherwise the IfcFurnishingElementType would be used for furniture with further non-standard occupation types. Therefore the occupation definitions, which have been introduced for IfcSpaces and which are also used in a broader scope for IfcZones, are used (<EM>PersonalGear</EM>, <EM>UserDefined</EM> and <EM>NotDefined</EM>).
	/// HISTORY: New entity in IFC2x2.
	/// IFC2X3 CHANGE: The attribute AssemblyPlace and OccupancyType has been added with IFC2X3 release.
	/// </summary>
	public class IfcFurnitureType : IfcFurnishingElementType
	{    
        [ImmediateAttribute]
        public IfcAssemblyPlaceEnum AssemblyPlace; // IfcAssemblyPlaceEnum

        public IfcFurnitureType() {}

		public override void WriteToP21(StreamWriter p21File)
		{
			// Keyword is the upper-cased class name. Values are positional, with the inherited
			// type attributes first and AssemblyPlace as the last value.
			p21File.Write("{0}(", this.GetType().Name.ToUpper());
			if (this.GlobalId == null)  p21File.Write("$"); else if (this.GlobalId.IsDerived) p21File.Write("*"); else this.GlobalId.WriteToP21(p21File);
			// OwnerHistory is written as a "#" reference to its EIN, not inline.
			p21File.Write(",");			if (this.OwnerHistory == null)  p21File.Write("$"); else if (this.OwnerHistory.IsDerived) p21File.Write("*"); else p21File.Write("#{0}", this.OwnerHistory.EIN);
			p21File.Write(",");			if (this.Name == null)  p21File.Write("$"); else if (this.Name.IsDerived) p21File.Write("*"); else this.Name.WriteToP21(p21File);
			p21File.Write(",");			if (this.Description == null)  p21File.Write("$"); else if (this.Description.IsDerived) p21File.Write("*"); else this.Description.WriteToP21(p21File);
			p21File.Write(",");			if (this.ApplicableOccurrence == null)  p21File.Write("$"); else if (this.ApplicableOccurrence.IsDerived) p21File.Write("*"); else this.ApplicableOccurrence.WriteToP21(p21File);
			// There is no null check here, so HasPropertySets and RepresentationMaps must be
			// non-null before writing, or the call throws.
			p21File.Write(",");			this.HasPropertySets.WriteToP21(p21File);
			p21File.Write(",");			this.RepresentationMaps.WriteToP21(p21File);
			p21File.Write(",");			if (this.Tag == null)  p21File.Write("$"); else if (this.Tag.IsDerived) p21File.Write("*"); else this.Tag.WriteToP21(p21File);
			// ElementType is inherited and keeps its own slot before AssemblyPlace. Removing it
			// would move AssemblyPlace into the wrong position.
			p21File.Write(",");			if (this.ElementType == null)  p21File.Write("$"); else if (this.ElementType.IsDerived) p21File.Write("*"); else this.ElementType.WriteToP21(p21File);
			// AssemblyPlace is the only attribute this class adds to the record. It is written as
			// "$" when null and "*" when derived.
			p21File.Write(",");			if (this.AssemblyPlace == null)  p21File.Write("$"); else if (this.AssemblyPlace.IsDerived) p21File.Write("*"); else this.AssemblyPlace.WriteToP21(p21File);
			// Only the closing parenthesis is written. Whatever ends the record is left to the
			// caller.
			p21File.Write(")");
			}
}
}
