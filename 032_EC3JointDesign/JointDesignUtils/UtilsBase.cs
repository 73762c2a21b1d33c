/*
 * Appends the report parts that every joint check shares, and stores the failed-check count back
 * on the joint. Each helper adds to the report at the point where it is called, so the caller's
 * call order sets the order of the chapters. The Passed value set by the conclusion later
 * overrides the report's own failure count in the verdict.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AstSTEELAUTOMATIONLib;

namespace JointDesignUtils
{
    /// <summary>The report parts every joint check shares: members, load cases, description, conclusion.</summary>
    public static class UtilsBase
    {
        public static void addConnectedElements(JointDesignReport report, IStressModuleJoint joint, UnitFormattableString format, List<string> labels)
        {
            report.AddChapter(Prompts.Instance["JCheck_ConnectedElements"]);
            // Rows stop at the shorter of the inputs and the labels, and label i names input i;
            // inputs that are not beams are skipped but keep their label slot.
            for (int i = 0; i < joint.InputObjects.Count && i < labels.Count; i++)
            {
                if (!(joint.InputObjects[i] is IBeam beam)) continue;
                ProfileData p = new ProfileData(beam);
                // Each beam's ProfileData reads the beam's section and material from the host
                // tables, and throws if the material table has no value for that material.
                report.AddParagraph(format.Format("{0}: {1} {2}, H={3} W={4} tw={5} tf={6}, {7}", labels[i], beam.getProfType().getSectionName(), p.SectionShape, p.H, p.W, p.tw, p.tf, p.Material));
            }
        }

        /// <summary>The checks here take the efforts at the joint point; there are no separate edge forces to add.</summary>
        public static void addForcesAtEdges()
        {
        }

        public static void addLoadingCases(JointDesignReport report, UnitFormattableString format, double[] M, double[] N, double[] V, string[] names)
        {
            report.AddChapter(Prompts.Instance["JCheck_LoadingCases"]);
            for (int i = 0; i < names.Length; i++)
                report.AddParagraph(format.Format("{0}: M={1} N={2} V={3}", names[i], M[i], N[i], V[i]));
        }

        /// <summary>Rejects efforts that are not numbers, and load cases that carry no effort at all.</summary>
        public static bool checkInputForces(JointDesignReport report, IStressModuleJoint joint, INodeStressAppModule module, eDetailedReportFormat format, string[] names)
        {
            double[] M, N, V;
            string[] caseNames;
            Utils.computeTheEfforts(joint, joint.GetJointNSAModuleLoadingCases(module), joint.UseDetailedTorsors, out M, out N, out V, out caseNames, 1);
            bool finite = M.Concat(N).Concat(V).All(x => !double.IsNaN(x) && !double.IsInfinity(x));
            // A NaN or infinite effort in any case rejects the input, and so does a set where
            // every effort is zero; one nonzero value anywhere is enough.
            bool loaded = M.Concat(N).Concat(V).Any(x => x != 0);
            return finite && loaded;
        }

        public static void addJointDescription(JointDesignReport report, INodeStressAppModule module, UnitFormattableString format)
        {
            report.AddDescription(module.ModuleName);
        }

        public static void addJointDetailPictures(JointDesignReport report, IStressModuleJoint joint, INodeStressAppModule module, eDetailedReportFormat format, string pictureName)
        {
            report.AddDescription(pictureName);
        }

        /// <summary>Stores the check's count of failed inequalities on the joint, as the module's data.</summary>
        public static void SetParametersConnectionCapacity(IStressModuleJoint joint, INodeStressAppModule module, JointDesignReport report)
        {
            // The count covers only the inequalities recorded so far, so this call must come after
            // all checks.
            joint.SetJointNSAModuleSpecificData(module, report.FailedChecks, "FailedChecks");
        }

        public static void addConclusion(JointDesignReport report, eJointStatus result)
        {
            // Any status other than kSuccess counts as failed, and this value then sets the
            // verdict even when no check failed.
            report.Passed = result == eJointStatus.kSuccess;
            report.AddChapter(Prompts.Instance[report.Passed == true ? "JCheck_ConclusionOK" : "JCheck_ConclusionFailed"]);
        }
    }
}
