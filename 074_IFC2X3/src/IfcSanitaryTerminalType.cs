/*
 * Describes a sanitary terminal type through a predefined type enumeration added on top of the
 * inherited flow terminal type data, and writes it as a STEP Part 21 entity body. WriteToP21 emits
 * the upper-cased class name and ten positional attributes: nine inherited ones followed by
 * PredefinedType. It uses $ for null, * for derived, #EIN for the OwnerHistory reference, and each
 * value's own writer otherwise.
 */
using System;
using System.Linq;
using EbInstanceModel;
using System.Xml.Serialization;
using System.IO;

namespace IFC2X3 
{
	/// <summary>
	/// Definition from IFC2X3: This defines the type of the IfcSanitaryTerminal.
	/// HISTORY: New entity in IFC2x2.
	/// IFC2X3 CHANGE: The attribute <EM>ElementType</EM> has been renamed into <EM>PredefinedType</EM>.
	/// </summary>
	public class IfcSanitaryTerminalType : IfcFlowTerminalType
	{    
        /// <summary>
        /// PredefinedType is the tenth and last attribute written, directly after the inherited
        /// ElementType.
        /// </summary>
        [ImmediateAttribute]
        public IfcSanitaryTerminalTypeEnum PredefinedType; // IfcSanitaryTerminalTypeEnum

        public IfcSanitaryTerminalType() {}

		public override void WriteToP21(StreamWriter p21File)
		{
			p21File.Write("{0}(", this.GetType().Name.ToUpper());
			if (this.GlobalId == null)  p21File.Write("$"); else if (this.GlobalId.IsDerived) p21File.Write("*"); else this.GlobalId.WriteToP21(p21File);
			p21File.Write(",");			if (this.OwnerHistory == null)  p21File.Write("$"); else if (this.OwnerHistory.IsDerived) p21File.Write("*"); else p21File.Write("#{0}", this.OwnerHistory.EIN);
			p21File.Write(",");			if (this.Name == null)  p21File.Write("$"); else if (this.Name.IsDerived) p21File.Write("*"); else this.Name.WriteToP21(p21File);
			p21File.Write(",");			if (this.Description == null)  p21File.Write("$"); else if (this.Description.IsDerived) p21File.Write("*"); else this.Description.WriteToP21(p21File);
			p21File.Write(",");			if (this.ApplicableOccurrence == null)  p21File.Write("$"); else if (this.ApplicableOccurrence.IsDerived) p21File.Write("*"); else this.ApplicableOccurrence.WriteToP21(p21File);
			// HasPropertySets and RepresentationMaps are written directly by their own WriteToP21,
			// with no $ or * branch, so both collection objects must exist before the call.
			p21File.Write(",");			this.HasPropertySets.WriteToP21(p21File);
			p21File.Write(",");			this.RepresentationMaps.WriteToP21(p21File);
			p21File.Write(",");			if (this.Tag == null)  p21File.Write("$"); else if (this.Tag.IsDerived) p21File.Write("*"); else this.Tag.WriteToP21(p21File);
			p21File.Write(",");			if (this.ElementType == null)  p21File.Write("$"); else if (this.ElementType.IsDerived) p21File.Write("*"); else this.ElementType.WriteToP21(p21File);
			p21File.Write(",");			if (this.PredefinedType == null)  p21File.Write("$"); else if (this.PredefinedType.IsDerived) p21File.Write("*"); else this.PredefinedType.WriteToP21(p21File);
			p21File.Write(")");
			}
}
}
