/*
 * Serializes a refraction entity as a STEP Part 21 record with two real-valued attributes,
 * RefractionIndex then DispersionFactor. Unlike instance references, set values are written inline
 * by their own WriteToP21. A null value gives "$" and a derived one gives "*".
 */
namespace IFC2X3
{
    using EbInstanceModel;
    using System.IO;

    //   ENTITY IfcSurfaceStyleRefraction
    public class IfcSurfaceStyleRefraction : P21Instance //Root <NormalSuperTypes><NormalSuperTypes> <SuperTypes><SuperTypes>
    {
        [ImmediateAttribute]
        public IfcReal RefractionIndex;
        [ImmediateAttribute]
        public IfcReal DispersionFactor;

        public IfcSurfaceStyleRefraction ()
        {
        }

        public override void WriteToP21(System.IO.StreamWriter p21File)
        //<---------IfcSurfaceStyleRefraction
        {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            // The null test has to come before IsDerived, because reading IsDerived on a null
            // field would throw.
            if (RefractionIndex == null)
                p21File.Write("$");
            else if (RefractionIndex.IsDerived)
                p21File.Write("*");
            else
                RefractionIndex.WriteToP21(p21File);
            p21File.Write(",");
            if (DispersionFactor == null)
                p21File.Write("$");
            else if (DispersionFactor.IsDerived)
                p21File.Write("*");
            else
                DispersionFactor.WriteToP21(p21File);
            p21File.Write(")");
        }
    } //   <ENTITY IfcSurfaceStyleRefraction
} //namespace IFC2X3
