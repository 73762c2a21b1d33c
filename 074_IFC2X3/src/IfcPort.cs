/*
 * Serializes a port as a Part 21 entity body of seven attributes: GlobalId, OwnerHistory, Name,
 * Description, ObjectType, ObjectPlacement and Representation. Textual values write their own
 * encoding, while the history, placement and representation write # plus EIN. Null or derived
 * values write $ or *. The three inverse relationship fields are held on the object but never
 * written.
 */
namespace IFC2X3
{
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.InteropServices;
    using EbInstanceModel;

    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class IfcPort : IfcProduct
    {
        /// <summary>
        /// Inverse link to the relationship that attaches this port to an element; kept in memory
        /// only and not written.
        /// </summary>
        [InverseAttribute]
        public IfcRelConnectsPortToElement ContainedIn;
        /// <summary>
        /// Inverse lists of port-to-port connections in each direction, also left out of the
        /// written record.
        /// </summary>
        [InverseAttribute]
        public List<IfcRelConnectsPorts> ConnectedFrom;
        [InverseAttribute]
        public List<IfcRelConnectsPorts> ConnectedTo;
        
        #region P21Method
        /// <summary>
        /// Overriding subclasses such as IfcDistributionPort copy these seven steps and append
        /// their own values before the closing parenthesis.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
            // Uses the runtime type, so a subclass that does not override this method still writes
            // its own name.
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

            p21File.Write(")");
        }
        #endregion
    }
}
