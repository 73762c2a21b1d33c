namespace IFC2X3
{
    using System.IO;
    using EbInstanceModel;

    /// <summary>
    /// This is an abstract entity and no type can be instantiated from it. All 2D transformations
    /// can be handled by the subtype IfcCartesianTransformationOperator2D, all 3D transformations by
    /// IfcCartesianTransformationOperator3D. Both sub-classes have the optional attribute
    /// Scale which allows to apply a uniform scaling to the coordinate axes (used for Boolean
    /// operands). 
    /// If this optional value is given (only used for an IfcBooleanClippingResult to scale the
    /// clipped item), the attributes Axis1, Axis2 (and Axis3 for the 3D transformation) become
    /// optional and are normally not provided (all three have a default value). The scale is then
    /// applied equally in all directions as defined by the coordinate axes of the transformed local
    /// placement.
    /// http://www.steptools.com/library/standard/ifc_2x3_tc1.pdf - IfcCartesianTransformationOperator
    /// </summary>
    public class IfcCartesianTransformationOperator : IfcGeometricRepresentationItem
    {
        [ImmediateAttribute]
        public IfcDirection Axis1;
        [ImmediateAttribute]
        public IfcDirection Axis2;
        [ImmediateAttribute]
        public IfcCartesianPoint LocalOrigin;
        [ImmediateAttribute]
        public REAL Scale;

        public IfcCartesianTransformationOperator()
            : base()
        {
        }

        /// <summary>
        /// Attributes are written positionally in schema order (Axis1, Axis2, LocalOrigin, Scale);
        /// a reader maps values by position, so reordering these writes changes their meaning.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            // Each attribute follows one rule: null becomes $ (unset), a derived value becomes *,
            // an entity reference becomes #EIN, and a plain value writes itself.
            if (this.Axis1 == null) p21File.Write("$"); else if (this.Axis1.IsDerived) p21File.Write("*"); else p21File.Write("#" + this.Axis1.EIN.ToString());
            p21File.Write(",");
            if (this.Axis2 == null) p21File.Write("$"); else if (this.Axis2.IsDerived) p21File.Write("*"); else p21File.Write("#" + this.Axis2.EIN.ToString());
            p21File.Write(",");
            if (this.LocalOrigin == null) p21File.Write("$"); else if (this.LocalOrigin.IsDerived) p21File.Write("*"); else p21File.Write("#" + this.LocalOrigin.EIN.ToString());
            p21File.Write(",");
            // Scale is a value, not an entity, so it is written inline rather than as a #
            // reference.
            if (this.Scale == null) p21File.Write("$"); else if (this.Scale.IsDerived) p21File.Write("*"); else this.Scale.WriteToP21(p21File);
            p21File.Write(")");
        }
    }
}
