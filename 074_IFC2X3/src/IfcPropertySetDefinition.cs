/*
 * Serializes a property set definition as a Part 21 entity body of four values: GlobalId,
 * OwnerHistory, Name and Description. Each is written as $ when null, * when derived, # plus EIN
 * for OwnerHistory, or the value's own encoding otherwise. The two inverse lists are not written.
 */
namespace IFC2X3
{
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.InteropServices;
    using EbInstanceModel;

    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class IfcPropertySetDefinition : IfcPropertyDefinition
    {
        /// <summary>
        /// Inverse lists linking this set to defining relationships and type objects; they play no
        /// part in WriteToP21.
        /// </summary>
        [InverseAttribute]
        public List<IfcRelDefinesByProperties> PropertyDefinitionOf;
        [InverseAttribute]
        public List<IfcTypeObject> DefinesType;
        
        #region P21Method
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
            // With EIN 5 on the history, the second value is #5; a null history gives $.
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

            // Subclasses such as IfcDoorLiningProperties do not call this method, because this
            // parenthesis would close the list before their own values.
            p21File.Write(")");
        }
        #endregion
    }
}
