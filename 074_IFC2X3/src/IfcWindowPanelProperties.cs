/*
 * Writes window panel properties as a Part 21 entity. It first writes the four inherited
 * attributes, GlobalId, OwnerHistory, Name and Description, and then OperationType, PanelPosition,
 * FrameDepth, FrameThickness and ShapeAspectStyle. OwnerHistory and ShapeAspectStyle refer to
 * other instances and are written as "#" plus their EIN; the remaining seven use their own
 * WriteToP21. Every attribute is compared to null directly, so any of the nine may come out as
 * "$".
 */
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
    public class IfcWindowPanelProperties : IfcPropertySetDefinition	
    {
		/// <summary>
		/// The five fields declared here fill positions five to nine, in declaration order, after
		/// the inherited ones.
		/// </summary>
		[Immediate]
		public IfcWindowPanelOperationEnum OperationType ;

		[Immediate]
		public IfcWindowPanelPositionEnum PanelPosition ;

		[Immediate]
		public IfcPositiveLengthMeasure FrameDepth ;

		[Immediate]
		public IfcPositiveLengthMeasure FrameThickness ;

		/// <summary>
		/// ShapeAspectStyle refers to a separately stored IfcShapeAspect. Only its number is
		/// written, so an EIN of 15 gives "#15".
		/// </summary>
		[Immediate]
		public IfcShapeAspect ShapeAspectStyle ;

        #region Methods
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write( GetType().Name.ToUpper() );
            p21File.Write( "(" );

                        if (GlobalId == null)                              p21File.Write("$");
            else if (GlobalId.IsDerived)                        p21File.Write("*");
            else                                               GlobalId.WriteToP21(p21File);
            p21File.Write(",");

                        // Example: GlobalId set, OwnerHistory with EIN 3, and all other attributes
                        // null gives IFCWINDOWPANELPROPERTIES(<id>,#3,$,$,$,$,$,$,$).
                        if (OwnerHistory == null)                              p21File.Write("$");
            else if (OwnerHistory.IsDerived)                        p21File.Write("*");
            else                                               p21File.Write("#" + OwnerHistory.EIN);
            p21File.Write(",");

                        if (Name == null)                              p21File.Write("$");
            else if (Name.IsDerived)                        p21File.Write("*");
            else                                               Name.WriteToP21(p21File);
            p21File.Write(",");

                        if (Description == null)                              p21File.Write("$");
            else if (Description.IsDerived)                        p21File.Write("*");
            else                                               Description.WriteToP21(p21File);
            p21File.Write(",");

                        if (OperationType == null)                              p21File.Write("$");
            else if (OperationType.IsDerived)                        p21File.Write("*");
            else                                               OperationType.WriteToP21(p21File);
            p21File.Write(",");

                        if (PanelPosition == null)                              p21File.Write("$");
            else if (PanelPosition.IsDerived)                        p21File.Write("*");
            else                                               PanelPosition.WriteToP21(p21File);
            p21File.Write(",");

                        if (FrameDepth == null)                              p21File.Write("$");
            else if (FrameDepth.IsDerived)                        p21File.Write("*");
            else                                               FrameDepth.WriteToP21(p21File);
            p21File.Write(",");

                        if (FrameThickness == null)                              p21File.Write("$");
            else if (FrameThickness.IsDerived)                        p21File.Write("*");
            else                                               FrameThickness.WriteToP21(p21File);
            p21File.Write(",");

                        // ShapeAspectStyle is written last as a reference, and the ")" after it
                        // ends the record.
                        if (ShapeAspectStyle == null)                              p21File.Write("$");
            else if (ShapeAspectStyle.IsDerived)                        p21File.Write("*");
            else                                               p21File.Write("#" + ShapeAspectStyle.EIN);
            p21File.Write(")");
        }
        #endregion
    }
}
