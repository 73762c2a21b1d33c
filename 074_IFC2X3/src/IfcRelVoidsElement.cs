using System;
using System.IO;
using EbInstanceModel;



namespace IFC2X3
{
    /// <summary>
    /// Relationship object, relating an element which has an opening to the feature element that represents the opening; the opening may either be an IfcOpeningElement or a feature element which is a subtype of IfcFeatureElementSubtraction, defining the geometry of an opening, that has been placed within the voided element to generate the opening.
    /// </summary>
    public class IfcRelVoidsElement : IfcRelConnects {
        /// <summary>
        /// The element containing the voids this relationship refers to.
        /// </summary>
        [ImmediateAttribute]public IfcElement  RelatingBuildingElement;

        /// <summary>
        /// The opening element that void the building element.
        /// </summary>
        [ImmediateAttribute]public IfcFeatureElementSubtraction  RelatedOpeningElement;
        #region P21 file I/O

        /// <summary>
        /// Writes the content of this instance to a P21 StreamWriter
        /// </summary>
        /// <param name="p21File">StreamWriter targeting a P21 file</param>
        public override void WriteToP21(StreamWriter p21File)  {
            // The type name is taken at runtime, so a subclass writes its own entity name.
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            // Null gives "$", IsDerived gives "*", and anything else writes its value. Fields are
            // positional and follow the inherited root attributes.
            if (GlobalId == null) p21File.Write("$"); else if (GlobalId.IsDerived) p21File.Write("*"); else GlobalId.WriteToP21(p21File);
            p21File.Write(",");
            if (OwnerHistory == null) p21File.Write("$"); else if (OwnerHistory.IsDerived) p21File.Write("*"); else p21File.Write("#"+OwnerHistory.EIN);
            p21File.Write(",");
            if (Name == null) p21File.Write("$"); else if (Name.IsDerived) p21File.Write("*"); else Name.WriteToP21(p21File);
            p21File.Write(",");
            if (Description == null) p21File.Write("$"); else if (Description.IsDerived) p21File.Write("*"); else Description.WriteToP21(p21File);
            p21File.Write(",");
            // The voided element comes before the opening element, and swapping the two would
            // reverse the relationship in the file.
            if (RelatingBuildingElement == null) p21File.Write("$"); else if (RelatingBuildingElement.IsDerived) p21File.Write("*"); else p21File.Write("#"+RelatingBuildingElement.EIN);
            p21File.Write(",");
            // A missing opening writes "$" here, so the record is still produced and its field
            // count does not change.
            if (RelatedOpeningElement == null) p21File.Write("$"); else if (RelatedOpeningElement.IsDerived) p21File.Write("*"); else p21File.Write("#"+RelatedOpeningElement.EIN);
            p21File.Write(")");
        }

        #endregion

    } // end class

} // end namespace
