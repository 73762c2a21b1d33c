/*
 * Writes a document reference as a Part 21 entity body of the three attributes inherited from
 * IfcExternalReference: Location, ItemReference and Name. Each is written as $ when null, * when
 * derived, or its own encoding otherwise.
 */
namespace IFC2X3
{
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.InteropServices;
    using EbInstanceModel;

    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class IfcDocumentReference : IfcExternalReference
    {
        /// <summary>
        /// Inverse list of the document information entries linked to this reference; it is not
        /// part of the written record.
        /// </summary>
        [InverseAttribute]
        public List<IfcDocumentInformation> ReferenceToDocument;
        
        #region P21Method
        public override void WriteToP21(StreamWriter p21File)
        {
            // Uses the runtime type name, so this class writes IFCDOCUMENTREFERENCE.
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            if (this.Location == null)
            {
                p21File.Write("$");
            }
            else if (this.Location.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                this.Location.WriteToP21(p21File);
            }

            p21File.Write(",");
            if (this.ItemReference == null)
            {
                p21File.Write("$");
            }
            else if (this.ItemReference.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                this.ItemReference.WriteToP21(p21File);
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

            // Closes after three values; the inverse list adds none.
            p21File.Write(")");
        }
        #endregion
    }
}
