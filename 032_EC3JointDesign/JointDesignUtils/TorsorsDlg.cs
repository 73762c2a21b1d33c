/*
 * A details list that shows one row per load case with its M, N and V efforts, refilled by
 * setJoint from a design module's joint.
 */
using System.Windows.Forms;
using AstSTEELAUTOMATIONLib;

namespace JointDesignUtils
{
    /// <summary>The property page listing a joint's load cases and their efforts for a design module.</summary>
    public class TorsorsDlg : UserControl
    {
        protected readonly ListView m_list = new ListView { Dock = DockStyle.Fill, View = View.Details };
        private readonly bool m_detailed;

        public TorsorsDlg(bool detailed)
        {
            m_detailed = detailed;
            m_list.Columns.Add("Case");
            m_list.Columns.Add("M");
            m_list.Columns.Add("N");
            m_list.Columns.Add("V");
            Controls.Add(m_list);
            Visible = false;
        }

        public void setJoint(INodeStressAppModule module)
        {
            IStressModuleJoint joint = module.Joint;
            double[] M, N, V;
            string[] names;
            // Detailed torsors are used only when the page was built as detailed and the joint
            // also asks for them. Efforts are read for input object 1, and a joint with no load
            // cases still gives one row.
            Utils.computeTheEfforts(joint, joint.GetJointNSAModuleLoadingCases(module), m_detailed && joint.UseDetailedTorsors, out M, out N, out V, out names, 1);
            m_list.Items.Clear();
            for (int i = 0; i < names.Length; i++)
                m_list.Items.Add(new ListViewItem(new[] { names[i], M[i].ToString(), N[i].ToString(), V[i].ToString() }));
        }
    }
}
