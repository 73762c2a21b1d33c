using AstSTEELAUTOMATIONLib;


namespace JointDesignUtils
{
    /// <summary>The section dimensions (mm), shape letter and material of a beam.</summary>
    public class ProfileData
    {
        public ProfileData(IBeam beam) : this(beam, null) { }

        public ProfileData(IBeam beam, IPoint3d jointPoint)
        {
            IProfType prof = beam.getProfType();
            H = prof.getGeometricalData(eProfCommonData.kProfHeight);
            W = prof.getGeometricalData(eProfCommonData.kWidth);
            tw = prof.getGeometricalData(eProfCommonData.kWeb);
            tf = prof.getGeometricalData(eProfCommonData.kFlange);
            string className, rtlName, typeName;
            prof.getSectionClass(out className, out rtlName, out typeName);
            SectionShape = System.Convert.ToString(HostTables.Value("SELECT Shape FROM JointSectionShapes WHERE SectionClass = $c", ("$c", className))) ?? "";
            Material = new Material(((IEqualPartObject)beam).Material);
        }

        public double H { get; }
        public double W { get; }
        public double tw { get; }
        public double tf { get; }
        /// <summary>"I" doubly symmetric I or H, "U" channel, "F" flat, "W" tee (one flange), "C" cold-formed channel.</summary>
        public string SectionShape { get; }
        public Material Material { get; }
    }
}
