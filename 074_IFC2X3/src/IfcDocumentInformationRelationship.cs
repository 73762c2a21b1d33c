/*
 * Writes a document relationship as a Part 21 entity body of three values: the relating document
 * as a # reference, the related documents through the list writer, and the relationship type
 * label. With no relating document and a derived type, the shape is
 * IFCDOCUMENTINFORMATIONRELATIONSHIP($,<list>,*).
 */
namespace IFC2X3
{
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.InteropServices;
    using EbInstanceModel;

    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class IfcDocumentInformationRelationship : P21Instance
    {
        [ImmediateAttribute]
        public IfcDocumentInformation RelatingDocument;
        /// <summary>
        /// Written through the List WriteToP21 call, with no null or derived check.
        /// </summary>
        [ImmediateAttribute]
        public List<IfcDocumentInformation> RelatedDocuments;
        [ImmediateAttribute]
        public IfcLabel RelationshipType;
        
        #region P21Method
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            if (this.RelatingDocument == null)
            {
                p21File.Write("$");
            }
            else if (this.RelatingDocument.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                // A reference by EIN: a relating document numbered 3 writes #3.
                p21File.Write("#" + this.RelatingDocument.EIN);
            }

            p21File.Write(",");
            this.RelatedDocuments.WriteToP21(p21File);
            p21File.Write(",");
            if (this.RelationshipType == null)
            {
                p21File.Write("$");
            }
            else if (this.RelationshipType.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                this.RelationshipType.WriteToP21(p21File);
            }

            p21File.Write(")");
        }
        #endregion
    }
}
