namespace ASBaseLibrary
{
    /// <summary>
    /// The cleat of a strut row: its section, length and how it is turned and offset on the strut.
    /// </summary>
    public struct ColdRolledCleat
    {
        public string SectionName;
        public string ClassName;
        public double Lenght;
        public double Rotation;
        public int RefAxis;
        public double CSRotation;
        public double Offset;
    }
}
