using System;
using AstSTEELAUTOMATIONLib;
using JointDesignUtils;

namespace EC3JointDesign
{
    /// <summary>
    /// Checks a fillet weld group of a joint to EN 1993-1-8 (4.5): its construction conditions and
    /// the simplified method, the force per unit throat area against fvw,d. Units: N, mm, N/mm².
    /// </summary>
    public class WeldStrengthCheckNew
    {
        private readonly JointDesignReport m_report;
        private readonly WeldInfo m_weld;

        public WeldStrengthCheckNew(EC3Joints joint, JointDesignUtils.UnitsManager units, JointDesignReport report, DesignSystem designSystem, WeldInfo weld)
        {
            JointType = joint;
            m_report = report;
            m_weld = weld;
        }

        public EC3Joints JointType { get; }
        public int NumberOfIdenticalConnObjs { get; set; } = 1;

        private static eJointStatus Status(CheckState state) { return state == CheckState.kOK ? eJointStatus.kSuccess : eJointStatus.kError; }

        /// <summary>Throat at least 3 mm and at most 0.7 of the thinner part; run length at least max(30 mm, 6a).</summary>
        public eJointStatus CheckConditions2(double thinnerPart, double runLength)
        {
            double a = m_weld.Thickness;
            CheckState s = m_report.Inequality("Inequality_WeldThroatMin", 3.0, a);
            s |= m_report.Inequality("Inequality_WeldThroatMax", a, 0.7 * thinnerPart);
            s |= m_report.Inequality("Inequality_WeldLength", Math.Max(30.0, 6 * a), runLength);
            return Status(s);
        }

        /// <summary>Flange plate weld: F = N/nFlanges ± Nm (+ on the top flange), τ = |F|/(throat·ΣL) ≤ fvw,d.</summary>
        public eJointStatus CheckWeldFormula13(double N, double nFlanges, double Nm, double fvwd, double throat, double runLength, bool top)
        {
            return CheckFlangeWeld(N / nFlanges + (top ? Nm : -Nm), fvwd, throat, runLength);
        }

        /// <summary>As CheckWeldFormula13, with N shared by the flange's part of the section area.</summary>
        public eJointStatus CheckWeldFormula13_2(double N, double nFlanges, double Nm, double fvwd, double throat, double runLength, bool top, SpliceJointEffortDistribution distribution)
        {
            return CheckFlangeWeld(distribution.A_flange / distribution.A_profile * N + (top ? Nm : -Nm), fvwd, throat, runLength);
        }

        private eJointStatus CheckFlangeWeld(double force, double fvwd, double throat, double runLength)
        {
            double total = m_weld.LengthTop + m_weld.LengthBottom + m_weld.LengthSide;
            if (total <= 0) total = runLength;
            double tau = Math.Abs(force) / (NumberOfIdenticalConnObjs * throat * total);
            m_report.AddParagraph("tau = |F|/(a·L) : " + Math.Abs(force) + ", " + throat + ", " + total);
            return Status(m_report.Inequality("Inequality_Stress", tau, fvwd));
        }
    }
}
