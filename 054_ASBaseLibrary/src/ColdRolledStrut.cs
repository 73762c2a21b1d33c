namespace ASBaseLibrary
{
    /// <summary>
    /// One strut row of the accessories tables (GetStrutData fills it by key): the strut section,
    /// its cleat, holes and bolts.
    /// </summary>
    public struct ColdRolledStrut
    {
        public string SectionName;
        public string ClassName;
        public ColdRolledCleat Cleat;
        public double CSRotation;
        public double EndGap;
        public double Offset;
        public string HoleType;
        public int HolesIn_X;
        public int HolesIn_Y;
        public double HolesPitch_X;
        public double PointRefFactor;
        public double BoltCSRotation;
        public double NumberOfBolts_X;
        public double NumberOfBolts_Y;
        public double SagBarPositionFac;
        public double BoltDiameter;
        public string RidgeCleatSectionName;
        public string RidgeCleatClassName;
        public string DroppedCleatSectionName;
        public string DroppedCleatClassName;
    }
}
