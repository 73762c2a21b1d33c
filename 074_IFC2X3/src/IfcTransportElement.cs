/*
 * Writes a transport element as one STEP physical-file entity body: the upper-cased class name
 * followed by eleven comma-separated attributes in parentheses. The eight inherited attributes
 * come first, followed by OperationType, CapacityByWeight and CapacityByNumber. Each slot is
 * written as $ when null, * when flagged derived, or otherwise as its own value. Entity references
 * write # and the target's EIN, while the three fields declared here write themselves.
 */
using System;
using System.IO;
using EbInstanceModel;
using IFC2X3;


namespace IFC2X3
{
    public class IfcTransportElement : IfcElement
    {
		/// <summary>
		/// These three fields take positions nine to eleven in the output, in the order WriteToP21
		/// visits them, which here matches their declaration order.
		/// </summary>
		[ImmediateAttribute]
		public IfcTransportElementTypeEnum OperationType;
		[ImmediateAttribute]
		public IfcMassMeasure CapacityByWeight;
		[ImmediateAttribute]
		public IfcCountMeasure CapacityByNumber;
		
        public IfcTransportElement( ) : base(  ) { }
		public override void WriteToP21(StreamWriter p21File)
        {
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			if (GlobalId == null)
				p21File.Write("$");
			else if (GlobalId.IsDerived)
				p21File.Write("*");
			else
				GlobalId.WriteToP21(p21File);
			p21File.Write(",");
			if (OwnerHistory == null)
				p21File.Write("$");
			else if (OwnerHistory.IsDerived)
				p21File.Write("*");
			else
				p21File.Write("#" + OwnerHistory.EIN.ToString());
			p21File.Write(",");
			if (Name == null)
				p21File.Write("$");
			else if (Name.IsDerived)
				p21File.Write("*");
			else
				Name.WriteToP21(p21File);
			p21File.Write(",");
			if (Description == null)
				p21File.Write("$");
			else if (Description.IsDerived)
				p21File.Write("*");
			else
				Description.WriteToP21(p21File);
			p21File.Write(",");
			if (ObjectType == null)
				p21File.Write("$");
			else if (ObjectType.IsDerived)
				p21File.Write("*");
			else
				ObjectType.WriteToP21(p21File);
			p21File.Write(",");
			if (ObjectPlacement == null)
				p21File.Write("$");
			else if (ObjectPlacement.IsDerived)
				p21File.Write("*");
			else
				p21File.Write("#" + ObjectPlacement.EIN.ToString());
			p21File.Write(",");
			if (Representation == null)
				p21File.Write("$");
			else if (Representation.IsDerived)
				p21File.Write("*");
			else
				p21File.Write("#" + Representation.EIN.ToString());
			p21File.Write(",");
			if (Tag == null)
				p21File.Write("$");
			else if (Tag.IsDerived)
				p21File.Write("*");
			else
				Tag.WriteToP21(p21File);
			// If only OperationType is set, the output is
			// IFCTRANSPORTELEMENT($,$,$,$,$,$,$,$,<type>,$,$), where <type> is whatever
			// OperationType writes.
			p21File.Write(",");
			if (OperationType == null)
				p21File.Write("$");
			else if (OperationType.IsDerived)
				p21File.Write("*");
			else
				OperationType.WriteToP21(p21File);
			p21File.Write(",");
			// CapacityByWeight is the tenth slot, and a null value still leaves its $ in place so
			// that CapacityByNumber stays in eleventh position.
			if (CapacityByWeight == null)
				p21File.Write("$");
			else if (CapacityByWeight.IsDerived)
				p21File.Write("*");
			else
				CapacityByWeight.WriteToP21(p21File);
			p21File.Write(",");
			if (CapacityByNumber == null)
				p21File.Write("$");
			else if (CapacityByNumber.IsDerived)
				p21File.Write("*");
			else
				CapacityByNumber.WriteToP21(p21File);
			p21File.Write(")");
		}
	}
}
