// Stand-in for the steel host's profile API: a section's DSTV shape and sizes (H height, B width, gauge lines W1/W2).
namespace Autodesk.AdvanceSteel.Profiles
{
    public class ProfileDSTVValues
    {
        public enum eDSTVType
        {
            eProfileI,
            eProfileL,
            eProfileU,
            eProfileRO,
            eProfileRR,
            eProfileB,
            eProfileT,
            eProfileC,
            eProfileM,
            eProfileSO,
            kU = eProfileU
        }

        public eDSTVType DSTVType { get; set; }
        public double H { get; set; }
        public double B { get; set; }
        /// <summary>Height (or diameter) and width under the host's other names.</summary>
        public double H1 => H;
        public double B1 => B;
        public double W1 { get; set; }
        public double W2 { get; set; }
        public double Thickness { get; set; }
    }
}
