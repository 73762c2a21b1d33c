/*
 * Represents an IFC2X3 stair flight and writes it as one STEP Part 21 entity record. It adds the
 * riser count, tread count, riser height and tread length to the eight inherited building-element
 * attributes. WriteToP21 writes all twelve in declaration order, separated by commas. Unset values
 * become "$", derived values "*", and entity references "#" plus their EIN. Any other value writes
 * itself through its own WriteToP21.
 */
using System;
using System.IO;
using System.Runtime;
using EbInstanceModel;

namespace IFC2X3
{
  /// <summary>
  /// A stair flight connects two floor levels.
  /// NOTE  Actual nvisibility is set by the inherited IfcVisibilityProperty.
  /// NOTE  The object placement is usually relative to the referenced local placement (zero offset, with no rotation), which is the spatial structuring element in which the stair is located.
  /// </summary>
  /// <notes>
  /// HISTORY New entity in IFC Release 1.0.
  /// </notes>
  /// <version>IFC2X3</version>
  /// <see_also cref="IfcBuildingElement"/>
  public  class IfcStairFlight : IfcBuildingElement
  {

    #region Attributes

    /// <summary>
    /// The four flight attributes are written after Tag, in the order they are declared here.
    /// Declaring them in a different order does not change the output; only the blocks in
    /// WriteToP21 set the order.
    /// </summary>
    [ImmediateAttribute]
    public INTEGER NumberOfRiser;
    [ImmediateAttribute]
    public INTEGER NumberOfTreads;
    /// <summary>
    /// The written values are not compared with each other. Nothing here checks that RiserHeight
    /// matches NumberOfRiser or that TreadLength matches NumberOfTreads.
    /// </summary>
    [ImmediateAttribute]
    public IfcPositiveLengthMeasure RiserHeight;
    [ImmediateAttribute]
    public IfcPositiveLengthMeasure TreadLength;

    #endregion // Attributes
    #region constructors

    /// <summary>
    /// The constructor leaves every attribute as its field default. Callers fill the public fields
    /// directly.
    /// </summary>
    public IfcStairFlight()
    {
    }

    #endregion // constructors

    #region P21 File Methods

    /// <summary>
    /// Writes the record from the type name through the closing parenthesis. With every attribute
    /// unset, the output is IFCSTAIRFLIGHT($,$,$,$,$,$,$,$,$,$,$,$), which has twelve positions.
    /// </summary>
    public override void WriteToP21( StreamWriter p21File)
    {
      p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			// The null test comes first, so IsDerived is read only on a value that is present. A
			// value that is both missing and derived cannot occur here: null always gives "$".
			if (this.GlobalId == null)
				p21File.Write("$");
			else if (((P21Base)this.GlobalId).IsDerived)
				p21File.Write("*");
			else
				 ((P21Base)this.GlobalId).WriteToP21( p21File); 
			p21File.Write(",");
			// A reference is written as its instance number, not as its contents. For example, an
			// EIN of 7 gives #7.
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
			// The flight attributes start here. Each one is preceded by a comma, so a missing
			// value still takes up its position.
			if (this.NumberOfRiser == null)
				p21File.Write("$");
			else if (((P21Base)this.NumberOfRiser).IsDerived)
				p21File.Write("*");
			else
				 ((P21Base)this.NumberOfRiser).WriteToP21( p21File); 
			p21File.Write(",");
			if (this.NumberOfTreads == null)
				p21File.Write("$");
			else if (((P21Base)this.NumberOfTreads).IsDerived)
				p21File.Write("*");
			else
				 ((P21Base)this.NumberOfTreads).WriteToP21( p21File); 
			p21File.Write(",");
			if (this.RiserHeight == null)
				p21File.Write("$");
			else if (((P21Base)this.RiserHeight).IsDerived)
				p21File.Write("*");
			else
				 ((P21Base)this.RiserHeight).WriteToP21( p21File); 
			p21File.Write(",");
			if (this.TreadLength == null)
				p21File.Write("$");
			else if (((P21Base)this.TreadLength).IsDerived)
				p21File.Write("*");
			else
				 ((P21Base)this.TreadLength).WriteToP21( p21File); 
			// No inverse attributes are written.
			p21File.Write(")");

	  // no inverses in IfcStairFlight
    }

    #endregion // P21 File Methods
  } // end IfcStairFlight
} // end IFC2X3namespace
