/*
 * Adds a width and a height to the edge feature and writes the whole object as a P21 record. The
 * record lists all the inherited object attributes, then FeatureLength, then Width and Height.
 * Because the values are written by position, this order must follow the inheritance chain.
 */
namespace IFC2X3
{
    using EbInstanceModel;
    using System.IO;

    public class IfcChamferEdgeFeature : IfcEdgeFeature
    {
        /// <summary>
        /// Optional; when null it is written as $.
        /// </summary>
        [ImmediateAttribute]
        public IfcPositiveLengthMeasure Width;
        [ImmediateAttribute]
        public IfcPositiveLengthMeasure Height;

        public IfcChamferEdgeFeature()
            : base()
        {
        }

        /// <summary>
        /// The record name comes from the runtime type, so this type writes IFCCHAMFEREDGEFEATURE.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            // Value attributes such as GlobalId, Name and Tag write their own text; null writes $
            // and derived writes *.
            if (this.GlobalId == null) p21File.Write("$"); else if (this.GlobalId.IsDerived) p21File.Write("*"); else this.GlobalId.WriteToP21(p21File);
            p21File.Write(",");
            // Entity attributes such as OwnerHistory, ObjectPlacement and Representation are
            // written as # followed by the EIN of the referenced item, not inline.
            if (this.OwnerHistory == null) p21File.Write("$"); else if (this.OwnerHistory.IsDerived) p21File.Write("*"); else p21File.Write("#" + this.OwnerHistory.EIN.ToString());
            p21File.Write(",");
            if (this.Name == null) p21File.Write("$"); else if (this.Name.IsDerived) p21File.Write("*"); else this.Name.WriteToP21(p21File);
            p21File.Write(",");
            if (this.Description == null) p21File.Write("$"); else if (this.Description.IsDerived) p21File.Write("*"); else this.Description.WriteToP21(p21File);
            p21File.Write(",");
            if (this.ObjectType == null) p21File.Write("$"); else if (this.ObjectType.IsDerived) p21File.Write("*"); else this.ObjectType.WriteToP21(p21File);
            p21File.Write(",");
            if (this.ObjectPlacement == null) p21File.Write("$"); else if (this.ObjectPlacement.IsDerived) p21File.Write("*"); else p21File.Write("#" + this.ObjectPlacement.EIN.ToString());
            p21File.Write(",");
            if (this.Representation == null) p21File.Write("$"); else if (this.Representation.IsDerived) p21File.Write("*"); else p21File.Write("#" + this.Representation.EIN.ToString());
            p21File.Write(",");
            if (this.Tag == null) p21File.Write("$"); else if (this.Tag.IsDerived) p21File.Write("*"); else this.Tag.WriteToP21(p21File);
            p21File.Write(",");
            // FeatureLength comes from the edge feature base and must come before Width and
            // Height.
            if (this.FeatureLength == null) p21File.Write("$"); else if (this.FeatureLength.IsDerived) p21File.Write("*"); else this.FeatureLength.WriteToP21(p21File);
            p21File.Write(",");
            if (this.Width == null) p21File.Write("$"); else if (this.Width.IsDerived) p21File.Write("*"); else this.Width.WriteToP21(p21File);
            p21File.Write(",");
            // Height is the last attribute, so the record closes after it.
            if (this.Height == null) p21File.Write("$"); else if (this.Height.IsDerived) p21File.Write("*"); else this.Height.WriteToP21(p21File);
            p21File.Write(")");
        }
    }
}
