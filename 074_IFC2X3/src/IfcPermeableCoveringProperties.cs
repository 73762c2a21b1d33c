/*
 * Holds the property set for a permeable covering and writes it as one entity record in the ISO
 * 10303-21 exchange format. The record is the upper-cased runtime type name followed by a
 * parenthesized, comma-separated list of attribute values. Each value is chosen by the same
 * three-way test. A null value writes $, and a value flagged IsDerived writes *. Anything else is
 * written by its own WriteToP21 or, for a referenced entity, as # plus its EIN. The attributes
 * inherited from IfcPropertySetDefinition come first, then this class's five own attributes in
 * declaration order.
 */
namespace IFC2X3
{
    using System;
    using System.IO;
    using EbInstanceModel;
    
    
    /// <summary>
    /// ENTITY IfcPermeableCoveringProperties
    /// Subtype of IfcPropertySetDefinition
    /// </summary>
    public class IfcPermeableCoveringProperties : IfcPropertySetDefinition
    {
        
        /// <remarks>
        /// IfcPermeableCoveringProperties.OperationType : optional : IfcPermeableCoveringOperationEnum
        /// </remarks>
        [ImmediateAttribute()]
        public IfcPermeableCoveringOperationEnum OperationType;
        
        /// <remarks>
        /// IfcPermeableCoveringProperties.PanelPosition : optional : IfcWindowPanelPositionEnum
        /// </remarks>
        [ImmediateAttribute()]
        public IfcWindowPanelPositionEnum PanelPosition;
        
        /// <remarks>
        /// IfcPermeableCoveringProperties.FrameDepth : optional : IfcPositiveLengthMeasure
        /// </remarks>
        [ImmediateAttribute()]
        public IfcPositiveLengthMeasure FrameDepth;
        
        /// <remarks>
        /// IfcPermeableCoveringProperties.FrameThickness : optional : IfcPositiveLengthMeasure
        /// </remarks>
        [ImmediateAttribute()]
        public IfcPositiveLengthMeasure FrameThickness;
        
        /// <remarks>
        /// IfcPermeableCoveringProperties.ShapeAspectStyle : optional : IfcShapeAspect
        /// </remarks>
        [ImmediateAttribute()]
        public IfcShapeAspect ShapeAspectStyle;
        
        /// <summary>
        /// Sets none of the five attributes declared here, so each stays null and is written as $
        /// until the caller assigns it.
        /// </summary>
        public IfcPermeableCoveringProperties() : 
                base()
        {
        }
        
        /// <summary>
        /// Writes only the type name and the argument list; no instance number, equals sign or
        /// terminating semicolon is written here, so the code that assembles the file around this
        /// call has to supply them. The format is positional, so the order of the nine blocks below
        /// is the attribute order a reader expects, and moving a block shifts every later value
        /// into the wrong slot. For example, an instance whose nine attributes are all null writes
        /// IFCPERMEABLECOVERINGPROPERTIES($,$,$,$,$,$,$,$,$).
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
            // GetType() yields the runtime class, so a subclass that inherited this method without
            // overriding it would still write its own name.
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            if ((this.GlobalId == null))
            {
                p21File.Write("$");
            }
            else
            {
                if (this.GlobalId.IsDerived)
                {
                    p21File.Write("*");
                }
                else
                {
                    this.GlobalId.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            if ((this.OwnerHistory == null))
            {
                p21File.Write("$");
            }
            else
            {
                if (this.OwnerHistory.IsDerived)
                {
                    p21File.Write("*");
                }
                else
                {
                    // OwnerHistory is an entity reference, so it is written as # followed by that
                    // instance's EIN rather than inline, and the referenced instance has to appear
                    // in the same file under that number.
                    p21File.Write(("#" + this.OwnerHistory.EIN));
                }
            }
            p21File.Write(",");
            if ((this.Name == null))
            {
                p21File.Write("$");
            }
            else
            {
                if (this.Name.IsDerived)
                {
                    p21File.Write("*");
                }
                else
                {
                    this.Name.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            if ((this.Description == null))
            {
                p21File.Write("$");
            }
            else
            {
                if (this.Description.IsDerived)
                {
                    p21File.Write("*");
                }
                else
                {
                    this.Description.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            if ((this.OperationType == null))
            {
                p21File.Write("$");
            }
            else
            {
                if (this.OperationType.IsDerived)
                {
                    p21File.Write("*");
                }
                else
                {
                    this.OperationType.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            if ((this.PanelPosition == null))
            {
                p21File.Write("$");
            }
            else
            {
                if (this.PanelPosition.IsDerived)
                {
                    p21File.Write("*");
                }
                else
                {
                    this.PanelPosition.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            if ((this.FrameDepth == null))
            {
                p21File.Write("$");
            }
            else
            {
                if (this.FrameDepth.IsDerived)
                {
                    p21File.Write("*");
                }
                else
                {
                    this.FrameDepth.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            if ((this.FrameThickness == null))
            {
                p21File.Write("$");
            }
            else
            {
                if (this.FrameThickness.IsDerived)
                {
                    p21File.Write("*");
                }
                else
                {
                    this.FrameThickness.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            if ((this.ShapeAspectStyle == null))
            {
                p21File.Write("$");
            }
            else
            {
                if (this.ShapeAspectStyle.IsDerived)
                {
                    p21File.Write("*");
                }
                else
                {
                    // ShapeAspectStyle is likewise written as a reference, so an EIN of 42 gives
                    // #42; the enumerations and length measures above write their own value text
                    // instead.
                    p21File.Write(("#" + this.ShapeAspectStyle.EIN));
                }
            }
            p21File.Write(")");
        }
    }
}
