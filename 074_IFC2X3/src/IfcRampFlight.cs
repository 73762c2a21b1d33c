using System;
using System.IO;
using System.Runtime;
using EbInstanceModel;

namespace IFC2X3
{
  /// <summary>
  /// A ramp flight is an inclined part of a ramp between two levels.
  /// NOTE  Actual nvisibility is set by the inherited IfcVisibilityProperty.
  /// NOTE  The object placement is usually relative to the referenced local placement (zero offset, with no rotation), which is the spatial structuring element in which the ramp is located.
  /// </summary>
  /// <notes>
  /// HISTORY New entity in IFC Release 1.0.
  /// </notes>
  /// <version>IFC2X3</version>
  /// <see_also cref="IfcBuildingElement"/>
  public  class IfcRampFlight : IfcBuildingElement
  {
    #region constructors

    public IfcRampFlight()
    {
    }

    #endregion // constructors

    #region P21 File Methods

    /// <summary>
    /// Writes this ramp flight as one exchange record, KEYWORD(a1,...,a8). A reader matches values
    /// by position, so the attribute order here must follow the schema order, and reordering or
    /// dropping one shifts every later value. This method writes neither an instance number nor a
    /// closing semicolon.
    /// </summary>
    public override void WriteToP21( StreamWriter p21File)
    {
      // The keyword comes from the runtime type, so a subclass writes its own upper-cased name
      // instead of IFCRAMPFLIGHT.
      p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			if (this.GlobalId == null)
				p21File.Write("$");
			else if (((P21Base)this.GlobalId).IsDerived)
				p21File.Write("*");
			else
				 ((P21Base)this.GlobalId).WriteToP21( p21File); 
			p21File.Write(",");
			// Linked objects are written as references, not inline: an owner history with EIN 42
			// becomes #42.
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
			// Eight attributes with seven separating commas and no trailing comma.
			p21File.Write(")");

	  // no inverses in IfcRampFlight
    }

    #endregion // P21 File Methods
  } // end IfcRampFlight
} // end IFC2X3namespace
