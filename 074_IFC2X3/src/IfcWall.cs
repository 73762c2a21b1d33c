using System;
using System.IO;
using System.Runtime;
using EbInstanceModel;

namespace IFC2X3
{
  /// <summary>
  /// A wall is an element that is either used for spatial subdivision or for space enclosing. This may include an external wall. The IfcWall is intended to be used for vertical walls and canted walls.
  /// NOTE  Visibility is defined by the inherited IfcVisibilityProperty.
  /// </summary>
  /// <notes>
  /// HISTORY New entity in IFC Release 1.0.
  /// </notes>
  /// <version>IFC2X3</version>
  /// <see_also cref="IfcBuildingElement"/>
  public  class IfcWall : IfcBuildingElement
  {
    #region constructors

    /// <summary>
    /// IfcWall adds no attributes, so its record holds only the eight inherited ones.
    /// </summary>
    public IfcWall()
    {
    }

    #endregion // constructors

    #region P21 File Methods

    /// <summary>
    /// Writes this wall as one exchange record, KEYWORD(a1,...,a8), in fixed schema order, since a
    /// reader matches values by position. A null value is "$" and a derived value is "*". The owner
    /// history, placement and representation are written as "#" plus their EIN. Neither an instance
    /// number nor a closing semicolon is written here.
    /// </summary>
    public override void WriteToP21( StreamWriter p21File)
    {
      // The keyword is the upper-cased runtime type name, e.g. IFCWALL, so a subclass writes its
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
			// Eight attributes with seven commas and no trailing comma.
			p21File.Write(")");

	  // no inverses in IfcWall
    }

    #endregion // P21 File Methods
  } // end IfcWall
} // end IFC2X3namespace
