namespace ASBaseLibrary
{
    /// <summary>
    /// An eaves beam (or ridge) row of the rules tables and the brace parts that go with it:
    /// stiffener, tie, cleats and packing plate, with their holes and bolts.
    /// </summary>
    public class EavesBrace
    {
        public double EavesBeamHeight;
        public double EavesBeamThickness;
        public double EavesBeamGaugeLines;
        public double EavesBeamGaugeLine1;
        public double EavesBeamGaugeLine2;
        public double EavesBeamGaugeLine3;
        public string KEY;
        public string StiffenerSectionName;
        public string StiffenerClassName;
        public string TieSectionName;
        public string TieClassName;
        public string BottomCleatSectionName;
        public string BottomCleatClassName;
        public string TopCleatSectoinName;
        public string TopCleatClassName;
        public string PpSectionName;
        public string PpClassName;
        public double StiffenerWeight;
        public int NumberOfEBholes;
        public double WebBendDistance;
        public double StiffenerBottomGap;
        public double BottomCleatThickness;
        public double TopCleatThickness;
        public double BottomPointOffset;
        public double TopPointOffset;
        public double SetoutDistance;
        public double BottomEndDistance;
        public double TopEndDistance;
        public double BottomHolesPitch;
        public double WebBoltsDiameter;
        public double FlangeBoltsDiameter;
        public double BottomBoltsDiameter;
        public double TopBoltsDiameter;
        public double StiffenerLength;
        public double BottomCleatLength;
        public double TopCleatLength;
        public double TieOffset;
        public double FlangeHoleDist;
        public double FlangeHolePitch;
        public double PackingPlateEndDist;
        public double PackingPlateHoleDia;
    }
}
