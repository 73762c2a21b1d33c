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
            I,
            IPE,
            DelTa,
            L,
            UNP,
            UPE,
            T,
            RUNDSTAB,
            ROHRProfile,
            TUBE,
            RHS,
            Kantrohr,
            FL,
            CRS,
            USER,
            Custom,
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
    
        /// <summary>Web thickness: the wall given in the name, else a twenty-fifth of the height.</summary>
        public double TS => Thickness > 0 ? Thickness : H / 25;

        /// <summary>Flange thickness: one and a half walls, else a fifteenth of the height.</summary>
        public double TG => Thickness > 0 ? Thickness * 1.5 : H / 15;

        /// <summary>Root and toe radii (sharp corners here).</summary>
        public double R1 => 0;
        public double R2 => 0;
        public double R3 => 0;

        /// <summary>Centroid distances from the section's lower left corner.</summary>
        public double EY => B / 2;
        public double EZ => H / 2;

        /// <summary>Flange and web slopes (parallel flanges here).</summary>
        public double ALPHA_G => 0;
        public double ALPHA_S => 0;
}
}
