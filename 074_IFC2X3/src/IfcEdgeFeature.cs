/*
 * Adds a feature length to the subtraction feature element and writes the object as a P21 record.
 * The attributes are written by position: eight inherited ones, then FeatureLength. A subtype that
 * adds attributes, such as the chamfer feature, repeats this whole sequence and appends its own.
 */
namespace IFC2X3
{
    using System.IO;
    using EbInstanceModel;
    
    /// <summary>
    /// IfcEdgeFeature
    /// </summary>
    public class IfcEdgeFeature : IfcFeatureElementSubtraction
    {
        /// <summary>
        /// Optional length; when null it is written as $.
        /// </summary>
        [ImmediateAttribute]
        public IfcPositiveLengthMeasure FeatureLength;

        public IfcEdgeFeature()
            : base()
        {
        }

        /// <summary>
        /// Uses the runtime type's name, so a subtype that does not override this method would
        /// write its own name with only these nine attributes.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            // Each value attribute writes $ when null, * when derived, and otherwise its own text.
            if (this.GlobalId == null) p21File.Write("$"); else if (this.GlobalId.IsDerived) p21File.Write("*"); else this.GlobalId.WriteToP21(p21File);
            p21File.Write(",");
            // References to other entities are written as # followed by the EIN of the referenced
            // item.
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
            // FeatureLength is written last, so no comma follows it.
            if (this.FeatureLength == null) p21File.Write("$"); else if (this.FeatureLength.IsDerived) p21File.Write("*"); else this.FeatureLength.WriteToP21(p21File);
            p21File.Write(")");
        }
    }
}
