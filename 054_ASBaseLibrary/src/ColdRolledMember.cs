namespace ASBaseLibrary
{
    /// <summary>
    /// One cold-rolled profile row of the rules tables: section height and thickness, the gauge
    /// lines punched in it and the key of its standard row.
    /// </summary>
    public class ColdRolledMember
    {
        public double Height;
        public double Thickness;
        public int GaugeLines;
        public double GaugeLine1;
        public double GaugeLine2;
        public object StandardKEY;
    }
}
