/*
 * Describes a waste terminal type with a predefined type enumeration on top of the inherited flow
 * terminal type data, and writes it as a STEP Part 21 entity body. WriteToP21 starts with the
 * upper-cased class name, then writes nine inherited attributes and PredefinedType,
 * comma-separated and closed with a parenthesis. Each attribute is $ when null, * when flagged
 * derived, a #EIN reference for OwnerHistory, or its own serialized form.
 */
using System;
using System.Linq;
using EbInstanceModel;
using System.Xml.Serialization;
using System.IO;

namespace IFC2X3 
{
	/// <summary>
	/// Definition from IFC2X3: This defines the type of the IfcWasteTerminal.
	/// HISTORY: New entity in IFC2x2.
	/// IFC2X3 CHANGE: The attribute <EM>ElementType</EM> has been renamed into <EM>PredefinedType</EM>.
	/// </summary>
	public class IfcWasteTerminalType : IfcFlowTerminalType
	{    
        /// <summary>
        /// PredefinedType is written last, after ElementType; both are present in the output.
        /// </summary>
        [ImmediateAttribute]
        public IfcWasteTerminalTypeEnum PredefinedType; // IfcWasteTerminalTypeEnum

        public IfcWasteTerminalType() {}

		public override void WriteToP21(StreamWriter p21File)
		{
			p21File.Write("{0}(", this.GetType().Name.ToUpper());
			if (this.GlobalId == null)  p21File.Write("$"); else if (this.GlobalId.IsDerived) p21File.Write("*"); else this.GlobalId.WriteToP21(p21File);
			p21File.Write(",");			if (this.OwnerHistory == null)  p21File.Write("$"); else if (this.OwnerHistory.IsDerived) p21File.Write("*"); else p21File.Write("#{0}", this.OwnerHistory.EIN);
			p21File.Write(",");			if (this.Name == null)  p21File.Write("$"); else if (this.Name.IsDerived) p21File.Write("*"); else this.Name.WriteToP21(p21File);
			p21File.Write(",");			if (this.Description == null)  p21File.Write("$"); else if (this.Description.IsDerived) p21File.Write("*"); else this.Description.WriteToP21(p21File);
			p21File.Write(",");			if (this.ApplicableOccurrence == null)  p21File.Write("$"); else if (this.ApplicableOccurrence.IsDerived) p21File.Write("*"); else this.ApplicableOccurrence.WriteToP21(p21File);
			// Property sets and representation maps are written unconditionally through their own
			// WriteToP21, so these collection objects must be present before this method runs.
			p21File.Write(",");			this.HasPropertySets.WriteToP21(p21File);
			p21File.Write(",");			this.RepresentationMaps.WriteToP21(p21File);
			p21File.Write(",");			if (this.Tag == null)  p21File.Write("$"); else if (this.Tag.IsDerived) p21File.Write("*"); else this.Tag.WriteToP21(p21File);
			p21File.Write(",");			if (this.ElementType == null)  p21File.Write("$"); else if (this.ElementType.IsDerived) p21File.Write("*"); else this.ElementType.WriteToP21(p21File);
			p21File.Write(",");			if (this.PredefinedType == null)  p21File.Write("$"); else if (this.PredefinedType.IsDerived) p21File.Write("*"); else this.PredefinedType.WriteToP21(p21File);
			p21File.Write(")");
			}
}
}
