/*
 * Writes one instance as a STEP Physical File entity record: the upper-cased runtime class name,
 * then nine attribute values, comma-separated and enclosed in parentheses. Each single-valued
 * attribute becomes "$" when null, "*" when flagged derived, and otherwise its own serialization.
 */
#pragma warning disable 1591

namespace IFC2X3
{
    using EbInstanceModel;
    using System;
    using System.IO;

    /// <summary>
    /// Super type of control element types. Derived types define actuator, protection device, sensor, controller and control elements of any kind.
    /// </summary>
    public class IfcDistributionControlElementType : IfcDistributionElementType
	{

		#region Constructors

		public IfcDistributionControlElementType() : base() {} 
		#endregion

		#region Methods

		public override void WriteToP21(StreamWriter p21File)
		{
			// GetType returns the runtime type, so this writes IFCDISTRIBUTIONCONTROLELEMENTTYPE.
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			if(GlobalId == null)
				p21File.Write("$");
			else if (GlobalId.IsDerived)
				p21File.Write("*");
			else
				GlobalId.WriteToP21(p21File);
			p21File.Write(",");
			// OwnerHistory is written as an instance reference, such as "#12" when its EIN is 12,
			// rather than inline.
			if(OwnerHistory == null)
				p21File.Write("$");
			else if (OwnerHistory.IsDerived)
				p21File.Write("*");
			else
				p21File.Write("#" + OwnerHistory.EIN);
			p21File.Write(",");
			if(Name == null)
				p21File.Write("$");
			else if (Name.IsDerived)
				p21File.Write("*");
			else
				Name.WriteToP21(p21File);
			p21File.Write(",");
			if(Description == null)
				p21File.Write("$");
			else if (Description.IsDerived)
				p21File.Write("*");
			else
				Description.WriteToP21(p21File);
			p21File.Write(",");
			if(ApplicableOccurrence == null)
				p21File.Write("$");
			else if (ApplicableOccurrence.IsDerived)
				p21File.Write("*");
			else
				ApplicableOccurrence.WriteToP21(p21File);
			p21File.Write(",");
			// These two lists skip the null and derived checks; each list's own WriteToP21 decides
			// the output.
			this.HasPropertySets.WriteToP21(p21File);
			p21File.Write(",");
			this.RepresentationMaps.WriteToP21(p21File);
			p21File.Write(",");
			if(Tag == null)
				p21File.Write("$");
			else if (Tag.IsDerived)
				p21File.Write("*");
			else
				Tag.WriteToP21(p21File);
			p21File.Write(",");
			if(ElementType == null)
				p21File.Write("$");
			else if (ElementType.IsDerived)
				p21File.Write("*");
			else
				ElementType.WriteToP21(p21File);
			// A value's position in this order identifies its attribute, so reordering these
			// writes changes which attribute a reader assigns each value to.
			p21File.Write(")");
		}

		#endregion
	} // class
} // namespace

#pragma warning restore 1591
