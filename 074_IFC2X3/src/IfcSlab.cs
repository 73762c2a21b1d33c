/*
 * Represents an IFC2X3 slab and writes it as one STEP Part 21 entity record. The class inherits
 * the eight common building-element attributes and adds PredefinedType. WriteToP21 emits all nine
 * values in a fixed order, separated by commas. For each value it writes "$" if it is unset, "*"
 * if it is derived, "#" plus the EIN if it references another entity, and otherwise whatever the
 * value's own WriteToP21 produces.
 */
using System;
using System.IO;
using System.Runtime;
using EbInstanceModel;

namespace IFC2X3
{
  /// <summary>
  /// A slab is a constructive element which is usually located horizontally, with a minor thickness compared to its lateral extension.
  /// </summary>
  /// <notes>
  /// HISTORY New entity in IFC Release 1.0.
  /// </notes>
  /// <version>IFC2X3</version>
  /// <see_also cref="IfcBuildingElement"/>
  public  class IfcSlab : IfcBuildingElement
  {

    #region Attributes

    /// <summary>
    /// PredefinedType is written ninth and last in the record, after the eight inherited values.
    /// </summary>
    [ImmediateAttribute]
    public IfcSlabTypeEnum PredefinedType;

    #endregion // Attributes
    #region constructors

    /// <summary>
    /// The constructor sets nothing, so the writer outputs whatever the public fields hold at the
    /// time it is called.
    /// </summary>
    public IfcSlab()
    {
    }

    #endregion // constructors

    #region P21 File Methods

    /// <summary>
    /// Writes only the text from the type name through the closing parenthesis, with no line break.
    /// With every attribute unset, the output is IFCSLAB($,$,$,$,$,$,$,$,$).
    /// </summary>
    public override void WriteToP21( StreamWriter p21File)
    {
      // The name comes from the runtime type, so an instance of a subclass that does not override
      // this method is written under the subclass's name.
      p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			if (this.GlobalId == null)
				p21File.Write("$");
			else if (((P21Base)this.GlobalId).IsDerived)
				p21File.Write("*");
			else
				 ((P21Base)this.GlobalId).WriteToP21( p21File); 
			p21File.Write(",");
			// OwnerHistory, ObjectPlacement and Representation refer to other entities, so only
			// their instance number is written. For example, an EIN of 42 gives #42.
			if (this.OwnerHistory == null)
				p21File.Write("$");
			else if (((P21Base)this.OwnerHistory).IsDerived)
				p21File.Write("*");
			else
				p21File.Write("#"+ this.OwnerHistory.EIN.ToString()); 
			p21File.Write(",");
			if (this.Name == null)
				p21File.Write("$");
			else if (((P21Base)this.Name).IsDerived)
				p21File.Write("*");
			else
				 ((P21Base)this.Name).WriteToP21( p21File); 
			p21File.Write(",");
			if (this.Description == null)
				p21File.Write("$");
			else if (((P21Base)this.Description).IsDerived)
				p21File.Write("*");
			else
				 ((P21Base)this.Description).WriteToP21( p21File); 
			p21File.Write(",");
			if (this.ObjectType == null)
				p21File.Write("$");
			else if (((P21Base)this.ObjectType).IsDerived)
				p21File.Write("*");
			else
				 ((P21Base)this.ObjectType).WriteToP21( p21File); 
			p21File.Write(",");
			if (this.ObjectPlacement == null)
				p21File.Write("$");
			else if (((P21Base)this.ObjectPlacement).IsDerived)
				p21File.Write("*");
			else
				p21File.Write("#"+ this.ObjectPlacement.EIN.ToString()); 
			p21File.Write(",");
			if (this.Representation == null)
				p21File.Write("$");
			else if (((P21Base)this.Representation).IsDerived)
				p21File.Write("*");
			else
				p21File.Write("#"+ this.Representation.EIN.ToString()); 
			p21File.Write(",");
			if (this.Tag == null)
				p21File.Write("$");
			else if (((P21Base)this.Tag).IsDerived)
				p21File.Write("*");
			else
				 ((P21Base)this.Tag).WriteToP21( p21File); 
			p21File.Write(",");
			// This block comes last because Part 21 values are positional. Moving any block
			// changes which attribute a reader assigns each value to.
			if (this.PredefinedType == null)
				p21File.Write("$");
			else if (((P21Base)this.PredefinedType).IsDerived)
				p21File.Write("*");
			else
				 ((P21Base)this.PredefinedType).WriteToP21( p21File); 
			// No inverse attributes are written, so the record ends right after PredefinedType.
			p21File.Write(")");

	  // no inverses in IfcSlab
    }

    #endregion // P21 File Methods
  } // end IfcSlab
} // end IFC2X3namespace
