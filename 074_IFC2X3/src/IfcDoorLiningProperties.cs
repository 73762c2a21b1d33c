/*
 * Serializes door lining dimensions as a Part 21 entity body of 15 positional values. These are
 * the four also written by IfcPropertySetDefinition (GlobalId, OwnerHistory, Name, Description),
 * ten length measures and a shape aspect reference. Measures write their own encoding,
 * OwnerHistory and ShapeAspectStyle write # plus EIN, and any null or derived value writes $ or *
 * in its slot. Readers match values by position, so the write order must follow the schema's
 * attribute order.
 */
namespace IFC2X3
{
    using System.IO;
    using System.Runtime.InteropServices;
    using EbInstanceModel;

    /// <summary>
    /// Adds eleven attributes to the four it inherits. Its writer repeats the base steps instead of
    /// calling the base method, because the closing parenthesis written there would end the record
    /// too early.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class IfcDoorLiningProperties : IfcPropertySetDefinition
    {
        /// <summary>
        /// The first of the ten measures, written fifth, directly after Description.
        /// </summary>
        [ImmediateAttribute]
        public IfcPositiveLengthMeasure LiningDepth;
        [ImmediateAttribute]
        public IfcPositiveLengthMeasure LiningThickness;
        [ImmediateAttribute]
        public IfcPositiveLengthMeasure ThresholdDepth;
        [ImmediateAttribute]
        public IfcPositiveLengthMeasure ThresholdThickness;
        [ImmediateAttribute]
        public IfcPositiveLengthMeasure TransomThickness;
        /// <summary>
        /// A plain length measure, unlike the positive measures around it, so an offset can take
        /// any sign the measure type allows.
        /// </summary>
        [ImmediateAttribute]
        public IfcLengthMeasure TransomOffset;
        [ImmediateAttribute]
        public IfcLengthMeasure LiningOffset;
        [ImmediateAttribute]
        public IfcLengthMeasure ThresholdOffset;
        [ImmediateAttribute]
        public IfcPositiveLengthMeasure CasingThickness;
        [ImmediateAttribute]
        public IfcPositiveLengthMeasure CasingDepth;
        /// <summary>
        /// The only entity reference this class adds, written as # plus EIN.
        /// </summary>
        [ImmediateAttribute]
        public IfcShapeAspect ShapeAspectStyle;
        
        #region P21Method
        public override void WriteToP21(StreamWriter p21File)
        {
            // An IfcDoorLiningProperties instance writes IFCDOORLININGPROPERTIES.
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            if (this.GlobalId == null)
            {
                p21File.Write("$");
            }
            else if (this.GlobalId.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                this.GlobalId.WriteToP21(p21File);
            }

            p21File.Write(",");
            if (this.OwnerHistory == null)
            {
                p21File.Write("$");
            }
            else if (this.OwnerHistory.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                // The owner history goes out as a pointer; for example, EIN 12 gives #12.
                p21File.Write("#" + this.OwnerHistory.EIN);
            }

            p21File.Write(",");
            if (this.Name == null)
            {
                p21File.Write("$");
            }
            else if (this.Name.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                this.Name.WriteToP21(p21File);
            }

            p21File.Write(",");
            if (this.Description == null)
            {
                p21File.Write("$");
            }
            else if (this.Description.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                this.Description.WriteToP21(p21File);
            }

            p21File.Write(",");
            // The fifth slot. With Name, Description and LiningDepth all null, the output so far
            // reads IFCDOORLININGPROPERTIES(<id>,#12,$,$,$.
            if (this.LiningDepth == null)
            {
                p21File.Write("$");
            }
            else if (this.LiningDepth.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                this.LiningDepth.WriteToP21(p21File);
            }

            p21File.Write(",");
            if (this.LiningThickness == null)
            {
                p21File.Write("$");
            }
            else if (this.LiningThickness.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                this.LiningThickness.WriteToP21(p21File);
            }

            p21File.Write(",");
            if (this.ThresholdDepth == null)
            {
                p21File.Write("$");
            }
            else if (this.ThresholdDepth.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                this.ThresholdDepth.WriteToP21(p21File);
            }

            p21File.Write(",");
            if (this.ThresholdThickness == null)
            {
                p21File.Write("$");
            }
            else if (this.ThresholdThickness.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                this.ThresholdThickness.WriteToP21(p21File);
            }

            p21File.Write(",");
            if (this.TransomThickness == null)
            {
                p21File.Write("$");
            }
            else if (this.TransomThickness.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                this.TransomThickness.WriteToP21(p21File);
            }

            p21File.Write(",");
            // The offsets start at the tenth slot. Swapping these three blocks would move values
            // into the wrong attributes without any error here.
            if (this.TransomOffset == null)
            {
                p21File.Write("$");
            }
            else if (this.TransomOffset.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                this.TransomOffset.WriteToP21(p21File);
            }

            p21File.Write(",");
            if (this.LiningOffset == null)
            {
                p21File.Write("$");
            }
            else if (this.LiningOffset.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                this.LiningOffset.WriteToP21(p21File);
            }

            p21File.Write(",");
            if (this.ThresholdOffset == null)
            {
                p21File.Write("$");
            }
            else if (this.ThresholdOffset.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                this.ThresholdOffset.WriteToP21(p21File);
            }

            p21File.Write(",");
            if (this.CasingThickness == null)
            {
                p21File.Write("$");
            }
            else if (this.CasingThickness.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                this.CasingThickness.WriteToP21(p21File);
            }

            p21File.Write(",");
            if (this.CasingDepth == null)
            {
                p21File.Write("$");
            }
            else if (this.CasingDepth.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                this.CasingDepth.WriteToP21(p21File);
            }

            p21File.Write(",");
            // The fifteenth and last value; a derived shape aspect writes *.
            if (this.ShapeAspectStyle == null)
            {
                p21File.Write("$");
            }
            else if (this.ShapeAspectStyle.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                p21File.Write("#" + this.ShapeAspectStyle.EIN);
            }

            p21File.Write(")");
        }
        #endregion
    }
}
