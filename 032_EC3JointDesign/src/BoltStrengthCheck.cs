/*
 * Checks the most loaded bolt of one rectangular bolt group against its shear, bearing and, for
 * preloaded bolts, slip resistance, and writes each step to the report. Check first finds the bolt
 * force FvEd, either from a flange force split evenly over the bolts or from the elastic polar
 * split of PolarMaxForce over positions built by Positions. It then derives fub from BoltGrade, As
 * from the bolt standard and gammaM2, and compares FvEd with each resistance; the member ply's
 * bearing check goes through BearingResistance. The properties that Check reads must be set before
 * it is called.
 */
using System;
using System.Globalization;
using AstSTEELAUTOMATIONLib;
using JointDesignUtils;

namespace EC3JointDesign
{
    /// <summary>
    /// Checks one bolt group of a joint to EN 1993-1-8: the force on the most loaded bolt against
    /// its shear, bearing and (for preloaded bolts) slip resistance. Units: N, N·m for moments, mm,
    /// N/mm². Index 0 of the ply arrays is the connecting plate, index 1 the member.
    /// </summary>
    public class BoltStrengthCheck
    {
        /// <summary>
        /// Report that receives every section, paragraph and inequality that Check writes.
        /// </summary>
        private readonly JointDesignReport m_report;
        /// <summary>
        /// Bolt pattern that supplies the bolt diameter, hole tolerance, row and column counts,
        /// pitches and spacings used in the checks.
        /// </summary>
        private readonly RectangularBoltPattern m_pattern;
        private readonly double[] m_plyThickness;
        /// <summary>
        /// Ultimate strength fu of each ply, indexed the same way as the thicknesses (0 plate, 1
        /// member).
        /// </summary>
        private readonly double[] m_plyFu;

        /// <summary>
        /// Copies the pattern's counts and edge distances into the properties; both entries of each
        /// offset array get the same pattern value, and the ply arrays must have at least two
        /// entries.
        /// </summary>
        public BoltStrengthCheck(EC3Joints joint, JointDesignUtils.UnitsManager units, JointDesignReport report, DesignSystem designSystem, RectangularBoltPattern pattern, double[] plyThickness, double[] plyFu)
        {
            JointType = joint;
            m_report = report;
            m_pattern = pattern;
            m_plyThickness = plyThickness;
            m_plyFu = plyFu;
            NoOfRows = pattern.nv;
            NoOfColumns = pattern.nh;
            BoltVerticalTopOffset = new[] { pattern.evT, pattern.evT };
            BoltVerticalBottomOffset = new[] { pattern.evB, pattern.evB };
            BoltHorizontalLeftOffset = new[] { pattern.ehL, pattern.ehL };
            BoltHorizontalRightOffset = new[] { pattern.ehR, pattern.ehR };
            TiSum_OnPlate = plyThickness[0];
            TiSum_OnBeam = plyThickness[1];
        }

        public EC3Joints JointType { get; }
        public double[] BoltVerticalTopOffset { get; }
        public double[] BoltVerticalBottomOffset { get; }
        public double[] BoltHorizontalLeftOffset { get; }
        public double[] BoltHorizontalRightOffset { get; }
        public eBoltThreadCondition ThreadCondition { get; set; }
        public string BoltStandard { get; set; }
        public string BoltMaterial { get; set; }
        public int NumberOfShearPlanes { get; set; } = 1;
        public int NumberOfFrictionPlanes { get; set; } = 1;
        public int NumberOfIdenticalConnObjs { get; set; } = 1;
        public bool BoltCheckingOnMain { get; set; }
        public bool ColumnSituation { get; set; }
        public bool BoltCheckingOnUpperFlange { get; set; }
        public bool BoltCheckingOnFlange { get; set; }
        public eSlipResistant SlipResistant { get; set; }
        public eBoltsOption BoltsOption { get; set; }
        public double FrictionCoefficient { get; set; }
        public eStandardEN StandardEN { get; set; }
        public eSteel Steel { get; set; }
        public SpliceJointEffortDistribution SpliceJoint_EffortDistribution { get; set; }
        public int NoOfRows { get; set; }
        public int NoOfColumns { get; set; }
        public int StaggerType { get; set; }
        public double TiSum_OnPlate { get; set; }
        public double TiSum_OnBeam { get; set; }
        /// <summary>Reduction factor on the shear resistance (long joint, packing); 0 when none applies.</summary>
        public double FvRdAdditional { get; set; }
        public double BeamWebThickness { get; set; }
        public double MomentArm { get; set; }
        public double NumberOfFlanges { get; set; } = 2;
        /// <summary>Eccentricity of V to the group centre (Ev) and of N (En), mm.</summary>
        public double Ev { get; set; }
        public double En { get; set; }

        /// <summary>The resultant on the most loaded bolt, set by Check.</summary>
        public double FvEd { get; private set; }

        /// <summary>Checks the group for the efforts M (N·m), N and V (N).</summary>
        public CheckState Check(double M, double N, double V)
        {
            // Math.Max keeps the divisor at one or more, so a zero row or column count does not
            // divide by zero.
            int nBolts = Math.Max(1, NoOfRows * NoOfColumns);
            SpliceJointEffortDistribution dist = SpliceJoint_EffortDistribution;
            if (BoltCheckingOnFlange)
            {
                // The upper flange adds the moment force and the lower flange subtracts it; e.g.
                // with no distribution, N=100000, two flanges, M=20000 N·m and MomentArm=400:
                // upper 50000+50000=100000 N, lower 0 N.
                double sign = BoltCheckingOnUpperFlange ? 1 : -1;
                double flangeForce = dist != null
                    ? dist.A_flange / dist.A_profile * N + sign * NumberOfFlanges * dist.Iy_flange / dist.Iy_profile * M * 1e3 / MomentArm
                    : N / NumberOfFlanges + sign * M * 1e3 / MomentArm;
                // The flange force is shared evenly by all bolts of the group, so the moment about
                // the group does not enter this branch.
                FvEd = Math.Abs(flangeForce) / nBolts;
            }
            else
            {
                // Without a distribution the web gets no axial force or moment, and only V and its
                // eccentric moment load the bolts.
                double nWeb = dist != null ? dist.A_web / dist.A_profile * N : 0;
                double mWeb = dist != null ? dist.Iy_web / dist.Iy_profile * M * 1e3 : 0;
                // The group moment is in N·mm: V·Ev, the web share of M (converted from N·m by
                // 1e3) and the web axial force times En.
                FvEd = PolarMaxForce(nWeb, V, V * Ev + mWeb + nWeb * En, nBolts);
            }

            double d = m_pattern.BoltDiameter;
            // The hole diameter d0 is the bolt diameter plus the pattern's hole tolerance; it
            // feeds only the bearing factors.
            double d0 = d + m_pattern.Hole.HoleTolerance;
            double fub, fyb;
            BoltGrade(BoltMaterial, out fub, out fyb);
            double As;
            Utils.getBoltTensileStressArea(BoltStandard, d, out As);
            double gammaM2 = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM2");

            CheckState result = CheckState.kOK;
            m_report.AddSection(Prompts.Instance["JCheck_BoltShear"]);
            bool threaded = ThreadCondition == eBoltThreadCondition.Threaded;
            // alphaV is 0.5 only for threaded bolts of grades 4.8, 5.8, 6.8 or 10.9; every other
            // case uses 0.6.
            double alphaV = threaded && (BoltMaterial == "4.8" || BoltMaterial == "5.8" || BoltMaterial == "6.8" || BoltMaterial == "10.9") ? 0.5 : 0.6;
            // Threaded shear planes use the tensile stress area As; otherwise the gross shank area
            // πd²/4 is used.
            double area = threaded ? As : Math.PI * d * d / 4;
            double fvRd = alphaV * fub * area / gammaM2 * NumberOfShearPlanes;
            // The factor is applied only when it is positive, so 0 means no reduction.
            if (FvRdAdditional > 0) fvRd *= FvRdAdditional;
            m_report.AddParagraph(Line("FvRd = alphaV·fub·A/gammaM2·n", alphaV, fub, area, gammaM2, NumberOfShearPlanes));
            // Each inequality's state is combined into the result by bitwise OR, so a failure
            // found earlier stays in the result.
            result |= m_report.Inequality("Inequality_Force", FvEd, fvRd);

            m_report.AddSection(Prompts.Instance["JCheck_BoltBearing"]);
            // Bearing is checked on both plies with the same FvEd: ply 0 uses the plate thickness
            // sum and ply 1 uses the member thickness sum.
            for (int ply = 0; ply < 2; ply++)
            {
                double t = ply == 0 ? TiSum_OnPlate : TiSum_OnBeam;
                // The smaller end distance and the smaller edge distance govern, because the
                // direction of the resultant is not tracked.
                double e1 = Math.Min(BoltVerticalTopOffset[ply], BoltVerticalBottomOffset[ply]);
                double e2 = Math.Min(BoltHorizontalLeftOffset[ply], BoltHorizontalRightOffset[ply]);
                double fbRd = BearingResistance(d, d0, t, m_plyFu[ply], fub, e1, e2, gammaM2);
                m_report.AddParagraph(Line("FbRd = k1·alphab·fu·d·t/gammaM2", m_plyFu[ply], d, t, e1, e2));
                result |= m_report.Inequality("Inequality_Force", FvEd, fbRd);
            }

            if (BoltsOption == eBoltsOption.Preloaded)
            {
                m_report.AddSection(Prompts.Instance["JCheck_BoltSlip"]);
                // The ultimate or the serviceability partial factor is chosen from SlipResistant.
                double gammaM3 = AstorJointsCalculation.Instance.getPartialSafetyFactors(SlipResistant == eSlipResistant.UltimateLimitState ? "gammaM3" : "gammaM3ser");
                // Example: one friction plane, mu=0.5, grade 8.8 (fub 800) and As=245 give
                // 0.5·0.7·800·245=68600 N before dividing by gammaM3.
                double fsRd = NumberOfFrictionPlanes * FrictionCoefficient * 0.7 * fub * As / gammaM3;
                m_report.AddParagraph(Line("FsRd = n·mu·0.7·fub·As/gammaM3", NumberOfFrictionPlanes, FrictionCoefficient, fub, As, gammaM3));
                result |= m_report.Inequality("Inequality_Force", FvEd, fsRd);
            }
            return result;
        }

        /// <summary>
        /// EN 1993-1-8 Table 3.4: Fb,Rd = k1·alphab·fu·d·t/gammaM2 with alphad from the end distance
        /// and pitch along the load, k1 from the edge distance and pitch across it.
        /// </summary>
        public double BearingResistance(double d, double d0, double t, double fu, double fub, double e1, double e2, double gammaM2)
        {
            // Example: d0=22, e1=40 and sv=70 give alphaD = min(40/66, 70/66−0.25) = min(0.606,
            // 0.811) = 0.606.
            double alphaD = e1 / (3 * d0);
            // The pitch limit applies only when there is more than one row.
            if (m_pattern.nv > 1) alphaD = Math.Min(alphaD, m_pattern.sv / (3 * d0) - 0.25);
            double alphaB = Math.Min(Math.Min(alphaD, fub / fu), 1.0);
            // Example: e2=35, d0=22 and sh=60 give k1 = min(2.755, 2.5, 2.118) = 2.118; with t=10,
            // d=20, fu=360 and gammaM2=1.25, FbRd ≈ 73.9 kN.
            double k1 = Math.Min(2.8 * e2 / d0 - 1.7, 2.5);
            if (m_pattern.nh > 1) k1 = Math.Min(k1, 1.4 * m_pattern.sh / d0 - 1.7);
            // A negative k1 from short edge distances gives a resistance of 0 rather than a
            // negative value.
            return Math.Max(0, k1 * alphaB * fu * d * t / gammaM2);
        }

        /// <summary>Elastic (polar) distribution: the largest resultant of N/n, V/n and Mg·r/Σr².</summary>
        private double PolarMaxForce(double N, double V, double Mg, int nBolts)
        {
            // Bolts lie on the full grid of column positions x by row positions y, both measured
            // from the group centre.
            double[] x = Positions(m_pattern.IntermedDistCols), y = Positions(m_pattern.IntermedDistRows);
            double ip = 0;
            // ip is Σ(x²+y²) over every grid point, the polar moment of the bolt group.
            foreach (double xi in x) foreach (double yj in y) ip += xi * xi + yj * yj;
            double max = 0;
            foreach (double xi in x)
                foreach (double yj in y)
                {
                    // The moment part of fx uses y and the moment part of fy uses x; when ip is 0
                    // (a single bolt) only the direct shares remain.
                    double fx = N / nBolts + (ip > 0 ? Mg * yj / ip : 0);
                    double fy = V / nBolts + (ip > 0 ? Mg * xi / ip : 0);
                    // Example: 2×2 grid at ±30, N=0, V=40000, Mg=2e6, four bolts: ip=7200,
                    // fy=10000+8333=18333 and fx=8333, so the resultant is about 20138 N.
                    max = Math.Max(max, Math.Sqrt(fx * fx + fy * fy));
                }
            return max;
        }

        /// <summary>Bolt positions from the group centre along one direction.</summary>
        private static double[] Positions(double[] spacing)
        {
            // n is one less than the spacing count, and at least 1; only spacing[1]…spacing[n−1]
            // are summed into positions.
            int n = Math.Max(1, spacing.Length - 1);
            double[] p = new double[n];
            for (int i = 1; i < n; i++) p[i] = p[i - 1] + spacing[i];
            // Subtracting half the last position centres the line; e.g. spacing {s0, 60, 60, s3}
            // gives {0, 60, 120} and then {−60, 0, 60}.
            double mid = p[n - 1] / 2;
            for (int i = 0; i < n; i++) p[i] -= mid;
            return p;
        }

        /// <summary>Bolt class "a.b": fub = 100·a, fyb = 10·a·b (N/mm²).</summary>
        public static void BoltGrade(string grade, out double fub, out double fyb)
        {
            // A null grade becomes an empty string, and parsing that empty string throws a
            // FormatException.
            string[] parts = (grade ?? "").Split('.');
            double a = double.Parse(parts[0], CultureInfo.InvariantCulture);
            // Example: "8.8" gives fub 800 and fyb 640; "10.9" gives fub 1000 and fyb 900; without
            // a fraction part fyb is 0.
            double b = parts.Length > 1 ? double.Parse(parts[1], CultureInfo.InvariantCulture) : 0;
            fub = 100 * a;
            fyb = 10 * a * b;
        }

        private static string Line(string formula, params double[] values)
        {
            // Values are printed with up to three decimals in invariant culture after the formula
            // text, in the order they are passed.
            return formula + " : " + string.Join(", ", Array.ConvertAll(values, v => v.ToString("0.###", CultureInfo.InvariantCulture)));
        }
    }
}
