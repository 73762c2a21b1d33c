/*
 * Serializes a distribution port as the body of a STEP Part 21 entity: the upper-cased runtime
 * type name, then in parentheses the seven attributes also written by IfcPort, followed by
 * FlowDirection. Each value is written as "$" when null, "*" when flagged derived, "#" plus EIN
 * for a referenced entity, or the value's own WriteToP21 text otherwise. Nothing is written before
 * the type name or after the closing parenthesis.
 */
namespace IFC2X3
{
    using System.IO;
    using System.Runtime.InteropServices;
    using EbInstanceModel;

    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class IfcDistributionPort : IfcPort
    {
        /// <summary>
        /// Written as the eighth and last value, so it must stay after Representation in the
        /// output.
        /// </summary>
        [ImmediateAttribute]
        public IfcFlowDirectionEnum FlowDirection;
        
        #region P21Method
        /// <summary>
        /// Repeats IfcPort's seven attribute steps instead of calling the base writer, because the
        /// base closes the parenthesis; a change to IfcPort's output order has to be copied here.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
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
                // OwnerHistory is an entity reference and goes out as a pointer: an EIN of 42
                // gives #42.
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
            if (this.ObjectType == null)
            {
                p21File.Write("$");
            }
            else if (this.ObjectType.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                this.ObjectType.WriteToP21(p21File);
            }

            p21File.Write(",");
            if (this.ObjectPlacement == null)
            {
                p21File.Write("$");
            }
            else if (this.ObjectPlacement.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                p21File.Write("#" + this.ObjectPlacement.EIN);
            }

            p21File.Write(",");
            if (this.Representation == null)
            {
                p21File.Write("$");
            }
            else if (this.Representation.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                p21File.Write("#" + this.Representation.EIN);
            }

            p21File.Write(",");
            // FlowDirection is compared with null like the other attributes, so an unset direction
            // writes $.
            if (this.FlowDirection == null)
            {
                p21File.Write("$");
            }
            else if (this.FlowDirection.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                this.FlowDirection.WriteToP21(p21File);
            }

            p21File.Write(")");
        }
        #endregion
    }
}
