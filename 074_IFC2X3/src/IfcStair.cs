using System;
using System.Linq;
using System.IO;
using System.Runtime;
using EbInstanceModel;

namespace IFC2X3
{
  /// <summary>
  /// A stair is located between two floor levels and broken down into a set of stair flights and possibly of landings (all being building elements). All these elements describe a stair from the physical access points of view.
  /// NOTE  The visible properties of a stair are defined by the inherited IfcVisbilityProperty.
  /// NOTE  The setting for the ShapeType could be overidden for a particula rbuilding project, through a user defined type.
  /// NOTE  The object placement is usually relative to the referenced local placement (zero offset, with no rotation), which is the spatial structuring element in which the IfcStair is located.
  /// </summary>
  /// <notes>
  /// HISTORY New entity in IFC Release 1.0.
  /// IFC2x Edition 3 COMPLETION Updated begining of entity name and upgraded to IFC2x Edition 3 Candidate 003.
  /// </notes>
  /// <version>IFC2X3</version>
  /// <see_also cref="IfcBuildingElement"/>
  public  class IfcStair : IfcBuildingElement
  {

    #region Attributes

    /// <summary>
    /// ShapeType is the ninth and last positional attribute of the stair record.
    /// </summary>
    [ImmediateAttribute]
    public IfcStairTypeEnum ShapeType;

    #endregion // Attributes
    #region constructors

    public IfcStair()
    {
    }

    #endregion // constructors

    #region P21 File Methods

    /// <summary>
    /// Writes this stair as one exchange record, KEYWORD(a1,...,a9). Positions are fixed by the
    /// schema, so the eight inherited attributes come first and ShapeType comes last. "$" marks an
    /// empty value, "*" a derived one, and "#n" a link to the instance with EIN n. The caller
    /// handles any instance number and the closing semicolon, because neither is written here.
    /// </summary>
    public override void WriteToP21( StreamWriter p21File)
    {
      // The keyword is taken from the runtime type, e.g. IFCSTAIR, so subclasses write their own
      // name.
      p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			if (this.GlobalId == null)
				p21File.Write("$");
			else if (((P21Base)this.GlobalId).IsDerived)
				p21File.Write("*");
			else
				 ((P21Base)this.GlobalId).WriteToP21( p21File); 
			p21File.Write(",");
			// Only the owner history, placement and representation are written as references. The
			// other attributes write their own values.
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
			if (this.ShapeType == null)
				p21File.Write("$");
			else if (((P21Base)this.ShapeType).IsDerived)
				p21File.Write("*");
			else
				 ((P21Base)this.ShapeType).WriteToP21( p21File); 
			// Nine attributes with eight commas between them and none trailing.
			p21File.Write(")");

	  // no inverses in IfcStair
    }

    #endregion // P21 File Methods
  } // end IfcStair
} // end IFC2X3namespace
