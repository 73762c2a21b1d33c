namespace DynamoCoreExtensionsTeltaLia
{
    /// <summary>Lengths between the host's internal unit (feet) and the graph geometry's unit (metres).</summary>
    public static class Converter
    {
        private const double MetresPerFoot = 0.3048;

        /// <summary>The host's tolerance for joining curve ends, in feet.</summary>
        public static double RevitJoinTolerance => 0.0005;

        public static double FromRevit(this double value) => value * MetresPerFoot;

        public static double ToRevit(double value) => value / MetresPerFoot;
    }
}
