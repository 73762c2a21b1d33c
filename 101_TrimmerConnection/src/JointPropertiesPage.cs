using System;
using System.Drawing;
using System.Windows.Forms;
using ASBaseLibrary;

namespace TrimmerConnection
{
    /// <summary>
    /// A property page of plain edit boxes, one per joint property. A changed box is converted to
    /// the property's type and stored, then the joint is saved and rebuilt, as the other pages do;
    /// a value the property refuses is marked on the box and the old value stays.
    /// </summary>
    public class JointPropertiesPage : ASPropertyPageBase
    {
        private readonly string[] m_PropertyNames;
        private readonly TextBox[] m_Boxes;
        private bool m_IsInitialising;

        public JointPropertiesPage(params string[] PropertyNames) : base()
        {
            m_PropertyNames = PropertyNames;
            m_Boxes = new TextBox[PropertyNames.Length];
            for (int i = 0; i < PropertyNames.Length; i++)
            {
                Controls.Add(new Label { Text = PropertyNames[i], Location = new Point(12, 15 + i * 28), AutoSize = true });
                m_Boxes[i] = new TextBox { Name = PropertyNames[i], Location = new Point(180, 12 + i * 28), Width = 120 };
                m_Boxes[i].Validated += Box_Validated;
                Controls.Add(m_Boxes[i]);
            }
        }

        public override ASRuleBase CurrentRule
        {
            get { return m_CurrentRule; }
            set
            {
                m_CurrentRule = value;
                if (m_CurrentRule != null)
                    UpdateDisplay();
            }
        }

        public override void UpdateDisplay()
        {
            m_IsInitialising = true;
            for (int i = 0; i < m_PropertyNames.Length; i++)
                m_Boxes[i].Text = Convert.ToString(m_CurrentRule[m_PropertyNames[i]].Value);
            m_IsInitialising = false;
        }

        /// <summary>Stores the box's text in its property; the text must convert to the property's type.</summary>
        public void StoreValue(string PropertyName, string Text)
        {
            JointProperty property = m_CurrentRule[PropertyName];
            property.Value = Convert.ChangeType(Text, property.Value.GetType());
        }

        private void Box_Validated(object sender, EventArgs e)
        {
            if (m_IsInitialising || m_CurrentRule == null)
                return;
            TextBox box = (TextBox)sender;
            try
            {
                StoreValue(box.Name, box.Text);
                m_CurrentRule.Joint.SaveData(m_CurrentRule);
                m_CurrentRule.Joint.UpdateDrivenConstruction();
                InvalidInputIndicator.SetError(box, "");
            }
            catch (Exception ex)
            {
                InvalidInputIndicator.SetError(box, ex.Message);
            }
        }
    }
}
