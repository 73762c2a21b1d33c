using System;
using System.IO;
using System.Runtime;
using EbInstanceModel;

namespace IFC2X3
{
  /// <summary>
  /// A roof is connected with floors or walls by relating it through an IfcRelConnectsElements relationship.
  /// NOTE  Actual nvisibility is set by the inherited IfcVisibilityProperty.
  /// NOTE  The setting for the ShapeType could be overidden for a particula rbuilding project, through a user defined type.
  /// NOTE  The object placement is usually relative to the referenced local placement (zero offset, with no rotation), which is the spatial structuring element in which the roof is located.
  /// </summary>
  /// <notes>
  /// HISTORY New entity in IFC Release 1.0.
  /// IFC2x Edition 3 COMPLETION Updated begining of entity name and upgraded to IFC2x Edition 3 Candidate 003.
  /// </notes>
  /// <version>IFC2X3</version>
  /// <see_also cref="IfcBuildingElement"/>
  public  class IfcRoof : IfcBuildingElement
  {

    #region Attributes

    /// <summary>
    /// ShapeType is the ninth and last positional attribute of the roof record, written after Tag.
    /// </summary>
    [ImmediateAttribute]
    public IfcRoofTypeEnum ShapeType;

    #endregion // Attributes
    #region constructors

    public IfcRoof()
    {
    }

    #endregion // constructors

    #region P21 File Methods

    /// <summary>
    /// Writes this roof as one exchange record, KEYWORD(a1,...,a9), in fixed schema order, because
    /// readers match values by position. A null value becomes "$", a derived one "*", and linked
    /// objects become "#" plus their EIN. This method writes no instance number and no closing
    /// semicolon.
    /// </summary>
    public override void WriteToP21( StreamWriter p21File)
    {
      // The keyword is the upper-cased runtime type name, e.g. IFCROOF, so a subclass writes its
      // own name.
      p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			if (this.GlobalId == null)
				p21File.Write("$");
			else if (((P21Base)this.GlobalId).IsDerived)
				p21File.Write("*");
			else
				 ((P21Base)this.GlobalId).WriteToP21( p21File); 
			p21File.Write(",");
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
			// The comma goes before ShapeType so that it lands in position nine.
			p21File.Write(",");
			if (this.ShapeType == null)
				p21File.Write("$");
			else if (((P21Base)this.ShapeType).IsDerived)
				p21File.Write("*");
			else
				 ((P21Base)this.ShapeType).WriteToP21( p21File); 
			// Nine attributes with eight commas and no trailing comma.
			p21File.Write(")");

	  // no inverses in IfcRoof
    }

    #endregion // P21 File Methods
  } // end IfcRoof
} // end IFC2X3namespace
