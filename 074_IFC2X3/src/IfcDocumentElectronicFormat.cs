/*
 * Writes a document electronic format as a Part 21 entity body with three label values in a fixed
 * order: FileExtension, MimeContentType and MimeSubtype. A null value writes $, a derived one
 * writes *, and a set label writes its own encoding. A record whose only set value is a derived
 * subtype therefore comes out as IFCDOCUMENTELECTRONICFORMAT($,$,*).
 */
namespace IFC2X3
{
    using System.IO;
    using System.Runtime.InteropServices;
    using EbInstanceModel;

    /// <summary>
    /// Derives directly from P21Instance, so it inherits no written attributes and its output has
    /// exactly these three positions.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class IfcDocumentElectronicFormat : P21Instance
    {
        [ImmediateAttribute]
        public IfcLabel FileExtension;
        [ImmediateAttribute]
        public IfcLabel MimeContentType;
        [ImmediateAttribute]
        public IfcLabel MimeSubtype;
        
        #region P21Method
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            if (this.FileExtension == null)
            {
                p21File.Write("$");
            }
            else if (this.FileExtension.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                this.FileExtension.WriteToP21(p21File);
            }

            // The comma is written whether or not the previous value was present, which keeps each
            // attribute in its fixed slot.
            p21File.Write(",");
            if (this.MimeContentType == null)
            {
                p21File.Write("$");
            }
            else if (this.MimeContentType.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                this.MimeContentType.WriteToP21(p21File);
            }

            p21File.Write(",");
            if (this.MimeSubtype == null)
            {
                p21File.Write("$");
            }
            else if (this.MimeSubtype.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                this.MimeSubtype.WriteToP21(p21File);
            }

            p21File.Write(")");
        }
        #endregion
    }
}
