/*
 * Represents an IFC2X3 window and writes it as one STEP Part 21 entity record. It adds
 * OverallHeight and OverallWidth to the eight inherited building-element attributes. WriteToP21
 * emits the ten values in a fixed order, separated by commas. It writes "$" for an unset value,
 * "*" for a derived one, "#" plus the EIN for a reference, and otherwise the value's own text.
 */
using System;
using System.IO;
using System.Runtime;
using EbInstanceModel;

namespace IFC2X3
{
  /// <summary>
  /// A window is a building element which fills an opening, usually in a wall or a roof. Its lateral extension is given by its overall height and width.
  /// </summary>
  /// <notes>
  /// HISTORY New entity in IFC Release 1.0.
  /// </notes>
  /// <version>IFC2X3</version>
  /// <see_also cref="IfcBuildingElement"/>
  /// <see_also cref="IfcWindowLiningProperties"/>
  /// <see_also cref="IfcWindowPanelProperties"/>
  public  class IfcWindow : IfcBuildingElement
  {

    #region Attributes

    /// <summary>
    /// OverallHeight and OverallWidth are written ninth and tenth, height before width.
    /// </summary>
    [ImmediateAttribute]
    public IfcPositiveLengthMeasure OverallHeight;
    [ImmediateAttribute]
    public IfcPositiveLengthMeasure OverallWidth;

    #endregion // Attributes
    #region constructors

    /// <summary>
    /// The constructor sets nothing, so the writer outputs the fields exactly as the caller left
    /// them.
    /// </summary>
    public IfcWindow()
    {
    }

    #endregion // constructors

    #region P21 File Methods

    /// <summary>
    /// Writes the record without a trailing line break. With every attribute unset, the output is
    /// IFCWINDOW($,$,$,$,$,$,$,$,$,$).
    /// </summary>
    public override void WriteToP21( StreamWriter p21File)
    {
      // Upper-casing the runtime type name turns IfcWindow into IFCWINDOW.
      p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			// Each value that is present is cast to P21Base, both to read IsDerived and to have it
			// write itself. This works only if the attribute's type converts to P21Base.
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
			// A placement is written as a reference to its instance number, not expanded inline.
			// For example, an EIN of 12 gives #12.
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
			// Swapping this block with the width block would make a reader take the height as the
			// width.
			if (this.OverallHeight == null)
				p21File.Write("$");
			else if (((P21Base)this.OverallHeight).IsDerived)
				p21File.Write("*");
			else
				 ((P21Base)this.OverallHeight).WriteToP21( p21File); 
			p21File.Write(",");
			if (this.OverallWidth == null)
				p21File.Write("$");
			else if (((P21Base)this.OverallWidth).IsDerived)
				p21File.Write("*");
			else
				 ((P21Base)this.OverallWidth).WriteToP21( p21File); 
			// No inverse attributes are written after OverallWidth.
			p21File.Write(")");

	  // no inverses in IfcWindow
    }

    #endregion // P21 File Methods
  } // end IfcWindow
} // end IFC2X3namespace
