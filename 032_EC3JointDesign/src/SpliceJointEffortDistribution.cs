/*
 * Computes the second moments of area about the y axis and the cross-section areas of a beam
 * profile's flange, web and whole section once, at construction, and exposes them through
 * read-only properties. Both private calculators read the dimensions through ProfileData and pick
 * formulas by SectionShape. "I" and "U" sum two flanges and the web between them, "F" counts the
 * whole section as one rectangle, and "W" sums one flange and a web. Any other shape leaves every
 * value at zero.
 */
using System;
using AstSTEELAUTOMATIONLib;

namespace EC3JointDesign
{
    public class SpliceJointEffortDistribution
    {
        IBeam m_beam = null;

        /// <summary>
        /// Flange values are for a single flange; the profile values hold the total for the whole
        /// section.
        /// </summary>
        double dIy_flange = 0, dIy_web = 0, dIy_profile = 0;
        double dA_flange = 0, dA_web = 0, dA_profile = 0;

        public double Iy_flange
        {
            get
            {
                return dIy_flange;
            }
        }

        public double Iy_web
        {
            get
            {
                return dIy_web;
            }
        }

        public double Iy_profile
        {
            get
            {
                return dIy_profile;
            }
        }

        public double A_flange
        {
            get
            {
                return dA_flange;
            }
        }

        public double A_web
        {
            get
            {
                return dA_web;
            }
        }

        public double A_profile
        {
            get
            {
                return dA_profile;
            }
        }

        public SpliceJointEffortDistribution(IBeam beam)
        {
            // m_beam must be set before the two calls because both read the profile from it; their
            // out arguments write straight into the fields.
            m_beam = beam;
            getMomentsOfInertia(out dIy_flange, out dIy_web, out dIy_profile);
            getSectionArea(out dA_flange, out dA_web, out dA_profile);
        }

        private void getMomentsOfInertia(out double dIy_flange, out double dIy_web, out double dIy_profile)
        {
            dIy_flange = 0;
            dIy_web = 0;
            dIy_profile = 0;

            JointDesignUtils.ProfileData profileData = new JointDesignUtils.ProfileData(m_beam);
            if (profileData.SectionShape == "I")
            {
                // This is the flange's own term plus its parallel-axis term, with lever arm H/2 -
                // tf/2. For H=200, W=100, tf=10 and tw=6 it gives 8,333 + 95²·10·100 = 9,033,333
                // per flange. The web adds 180³·6/12 = 2,916,000, so the total is 20,982,667.
                dIy_flange = Math.Pow(profileData.tf, 3) * profileData.W / 12 + Math.Pow(profileData.H / 2 - profileData.tf / 2, 2) * profileData.tf * profileData.W;
                dIy_web = Math.Pow(profileData.H - profileData.tf * 2, 3) * profileData.tw / 12;
                dIy_profile = dIy_flange * 2 + dIy_web;
            }
            else
                if (profileData.SectionShape == "U")
                {
                    dIy_flange = Math.Pow(profileData.tf, 3) * profileData.W / 12 + Math.Pow(profileData.H / 2 - profileData.tf / 2, 2) * profileData.tf * profileData.W;
                    dIy_web = Math.Pow(profileData.H - profileData.tf * 2, 3) * profileData.tw / 12;
                    dIy_profile = dIy_flange * 2 + dIy_web;
                }
                else
                    if(profileData.SectionShape == "F")
                    {
                        dIy_flange = 0;
                        // The full H by W rectangle is counted as web, with no flange.
                        dIy_web = Math.Pow(profileData.H, 3) * profileData.W / 12;
                        dIy_profile = dIy_web;
                    }
                    else
                        if(profileData.SectionShape == "W")
                        {
                            // With only one flange, the value read under ePCgpeIz replaces H/2 in
                            // the flange lever arm. The web of height H - tf is offset by H/2 +
                            // tf/2 minus that value.
                            double dGeomDataIz = m_beam.getProfType().getGeometricalData(eProfCommonData.ePCgpeIz);
                            dIy_flange = Math.Pow(profileData.tf, 3) * profileData.W / 12 + Math.Pow(dGeomDataIz - profileData.tf / 2, 2) * profileData.tf * profileData.W;
                            dIy_web = Math.Pow(profileData.H - profileData.tf, 3) * profileData.tw / 12 + Math.Pow(profileData.H / 2 - profileData.tf / 2 + profileData.tf - dGeomDataIz, 2) * profileData.tw * (profileData.H - profileData.tf);
                            dIy_profile = dIy_flange + dIy_web;
                        }
        }

        private void getSectionArea(out double dA_flange, out double dA_web, out double dA_profile)
        {
            dA_flange = 0;
            dA_web = 0;
            dA_profile = 0;

            JointDesignUtils.ProfileData profileData = new JointDesignUtils.ProfileData(m_beam);
            if (profileData.SectionShape == "I")
            {
                // With the dimensions above, each flange is 1,000, the web is 180·6 = 1,080, and
                // the total is 3,080.
                dA_flange = profileData.W * profileData.tf;
                dA_web = (profileData.H - profileData.tf * 2) * profileData.tw;
                dA_profile = dA_flange * 2 + dA_web;
            }
            else
            if (profileData.SectionShape == "U")
            {
                dA_flange = profileData.W * profileData.tf;
                dA_web = (profileData.H - profileData.tf * 2) * profileData.tw;
                dA_profile = dA_flange * 2 + dA_web;
            }
            else
            if (profileData.SectionShape == "F")
            {
                dA_flange = 0;
                dA_web = profileData.H * profileData.W;
                dA_profile = dA_web;
            }
            else
            if (profileData.SectionShape == "W")
            {
                // With one flange, the web takes the height H - tf.
                dA_flange = profileData.W * profileData.tf;
                dA_web = (profileData.H - profileData.tf) * profileData.tw;
                dA_profile = dA_flange + dA_web;
            }

        }

    }
}
