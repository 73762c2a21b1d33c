/*
 * Serializes document metadata as a Part 21 entity body of 17 positional values, in declaration
 * order. Identifiers, labels, texts and enumerations write their own encoding. The date-time,
 * calendar-date and electronic-format attributes are references written as # plus EIN. The two
 * lists are handed to a WriteToP21 on List, and DocumentOwner, a select, is tested through its
 * Value. The inverse lists IsPointedTo and IsPointer are never written, because Part 21 records
 * carry only the forward attributes.
 */
namespace IFC2X3
{
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.InteropServices;
    using EbInstanceModel;

    /// <summary>
    /// Derives directly from P21Instance, so all 17 written values are declared in this class.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class IfcDocumentInformation : P21Instance
    {
        [ImmediateAttribute]
        public IfcIdentifier DocumentId;
        [ImmediateAttribute]
        public IfcLabel Name;
        [ImmediateAttribute]
        public IfcText Description;
        /// <summary>
        /// Written as a whole through the List WriteToP21 call rather than through the null and
        /// derived checks used for single values.
        /// </summary>
        [ImmediateAttribute]
        public List<IfcDocumentReference> DocumentReferences;
        [ImmediateAttribute]
        public IfcText Purpose;
        [ImmediateAttribute]
        public IfcText IntendedUse;
        [ImmediateAttribute]
        public IfcText Scope;
        [ImmediateAttribute]
        public IfcLabel Revision;
        /// <summary>
        /// A select type: the value it holds, not the wrapper, decides between $, * and the written
        /// choice.
        /// </summary>
        [ImmediateAttribute]
        public IfcActorSelect DocumentOwner;
        /// <summary>
        /// The second list, written in the tenth position directly after DocumentOwner.
        /// </summary>
        [ImmediateAttribute]
        public List<IfcActorSelect> Editors;
        /// <summary>
        /// An entity reference, written as # followed by its EIN.
        /// </summary>
        [ImmediateAttribute]
        public IfcDateAndTime CreationTime;
        [ImmediateAttribute]
        public IfcDateAndTime LastRevisionTime;
        [ImmediateAttribute]
        public IfcDocumentElectronicFormat ElectronicFormat;
        [ImmediateAttribute]
        public IfcCalendarDate ValidFrom;
        [ImmediateAttribute]
        public IfcCalendarDate ValidUntil;
        /// <summary>
        /// Enumerations here are compared with null, so an unset confidentiality or status writes
        /// $.
        /// </summary>
        [ImmediateAttribute]
        public IfcDocumentConfidentialityEnum Confidentiality;
        [ImmediateAttribute]
        public IfcDocumentStatusEnum Status;
        /// <summary>
        /// Inverse attribute, filled from relationships that involve this document; it is left out
        /// of the written record.
        /// </summary>
        [InverseAttribute]
        public List<IfcDocumentInformationRelationship> IsPointedTo;
        [InverseAttribute]
        public List<IfcDocumentInformationRelationship> IsPointer;
        
        #region P21Method
        public override void WriteToP21(StreamWriter p21File)
        {
            // The runtime type name upper-cased, which gives IFCDOCUMENTINFORMATION for this
            // class.
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            if (this.DocumentId == null)
            {
                p21File.Write("$");
            }
            else if (this.DocumentId.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                this.DocumentId.WriteToP21(p21File);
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
            // There is no null or derived check here: the list's own WriteToP21 produces the whole
            // fourth value.
            this.DocumentReferences.WriteToP21(p21File);
            p21File.Write(",");
            if (this.Purpose == null)
            {
                p21File.Write("$");
            }
            else if (this.Purpose.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                this.Purpose.WriteToP21(p21File);
            }

            p21File.Write(",");
            if (this.IntendedUse == null)
            {
                p21File.Write("$");
            }
            else if (this.IntendedUse.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                this.IntendedUse.WriteToP21(p21File);
            }

            p21File.Write(",");
            if (this.Scope == null)
            {
                p21File.Write("$");
            }
            else if (this.Scope.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                this.Scope.WriteToP21(p21File);
            }

            p21File.Write(",");
            if (this.Revision == null)
            {
                p21File.Write("$");
            }
            else if (this.Revision.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                this.Revision.WriteToP21(p21File);
            }

            p21File.Write(",");
            // The select is tested through Value: an owner with no chosen actor writes $, and a
            // derived one writes *.
            if (this.DocumentOwner.Value == null)
            {
                p21File.Write("$");
            }
            else if (this.DocumentOwner.Value.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                // Delegates to the select wrapper, which writes the chosen actor itself.
                this.DocumentOwner.WriteToP21(p21File);
            }

            p21File.Write(",");
            this.Editors.WriteToP21(p21File);
            p21File.Write(",");
            if (this.CreationTime == null)
            {
                p21File.Write("$");
            }
            else if (this.CreationTime.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                // A creation time with EIN 7 is written as #7.
                p21File.Write("#" + this.CreationTime.EIN);
            }

            p21File.Write(",");
            if (this.LastRevisionTime == null)
            {
                p21File.Write("$");
            }
            else if (this.LastRevisionTime.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                p21File.Write("#" + this.LastRevisionTime.EIN);
            }

            p21File.Write(",");
            if (this.ElectronicFormat == null)
            {
                p21File.Write("$");
            }
            else if (this.ElectronicFormat.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                p21File.Write("#" + this.ElectronicFormat.EIN);
            }

            p21File.Write(",");
            if (this.ValidFrom == null)
            {
                p21File.Write("$");
            }
            else if (this.ValidFrom.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                p21File.Write("#" + this.ValidFrom.EIN);
            }

            p21File.Write(",");
            if (this.ValidUntil == null)
            {
                p21File.Write("$");
            }
            else if (this.ValidUntil.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                p21File.Write("#" + this.ValidUntil.EIN);
            }

            p21File.Write(",");
            if (this.Confidentiality == null)
            {
                p21File.Write("$");
            }
            else if (this.Confidentiality.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                this.Confidentiality.WriteToP21(p21File);
            }

            p21File.Write(",");
            if (this.Status == null)
            {
                p21File.Write("$");
            }
            else if (this.Status.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                this.Status.WriteToP21(p21File);
            }

            // Closes the 17-value list; no instance label or terminator is added here.
            p21File.Write(")");
        }
        #endregion
    }
}
