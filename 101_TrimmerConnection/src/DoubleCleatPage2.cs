/*
 * Edits the second cleat of a double trimmer connection rule: its profile class and section,
 * whether to swap its orientation, and its secondary back mark. Assigning CurrentRule limits the
 * profile combo to a set of angle classes and fills the controls through UpdateDisplay. That
 * method first loads the joint's stored data into the rule, then copies rule values into the
 * controls. Each control handler writes its value back to the rule, saves the rule to the joint,
 * asks the joint to rebuild its driven construction, and then calls UpdateDisplay again. All
 * handlers share m_IsInitialising so that changes made by UpdateDisplay are not written back.
 */
using System;
using ASBaseLibrary;
using TrimmerConnection;

namespace TrimmerConnection
{
    public partial class DoubleCleatPage2 : ASBaseLibrary.ASPropertyPageBase
    {
        /// <summary>
        /// The flag is cleared before the controls are created, so any control event after
        /// construction counts as a user edit.
        /// </summary>
        public DoubleCleatPage2() : base()
        {
            // This call is required by the designer.
            m_IsInitialising = false;
            InitializeComponent();
        }

        /// <summary>
        /// True only while UpdateDisplay runs. Handlers check it to ignore the events UpdateDisplay
        /// raises when it sets control values; without it each refresh would save and rebuild
        /// again.
        /// </summary>
        private bool m_IsInitialising;
        public override ASRuleBase CurrentRule
        {
            get
            {
                return m_ThisRule;
            }

            set
            {
                // The cast throws if a non-null rule of another type is passed. A null rule is
                // stored, but the controls are left as they were.
                m_ThisRule = (TrimmerConnectionDouble)value;
                if (!(m_ThisRule is null))
                {
                    // Only profiles from these classes can be picked for the cleat. The classes
                    // are appended again each time a non-null rule is assigned.
                    CleatProfileList.AppendAcceptedClass("Angle_eq BS EN10210-2 1990");
                    CleatProfileList.AppendAcceptedClass("Angle_uneq BS EN10210-2 1990");
                    CleatProfileList.AppendAcceptedClass("Advance UKA Equal");
                    CleatProfileList.AppendAcceptedClass("Advance UKA Unequal");
                    CleatProfileList.AppendAcceptedClass("INDIAN IS Equal Angle");
                    CleatProfileList.AppendAcceptedClass("INDIAN IS Unequal Angle");
                    CleatProfileList.AppendAcceptedClass("INDIAN IS Bulb Angle");
                    CleatProfileList.AppendAcceptedClass("Angle_eq nach DIN");
                    CleatProfileList.AppendAcceptedClass("WINKEL_eq_KALT nach Voest");
                    CleatProfileList.AppendAcceptedClass("Angle_uneq nach DIN");
                    CleatProfileList.AppendAcceptedClass("WINKEL_uneq_KALT nach Voest");
                    CleatProfileList.AppendAcceptedClass("AS-NZS Angle - CF");
                    CleatProfileList.AppendAcceptedClass("AS-NZS Equal Angle");
                    CleatProfileList.AppendAcceptedClass("AS-NZS Unequal Angle");
                    CleatProfileList.AppendAcceptedClass("ICHA CA");
                    CleatProfileList.AppendAcceptedClass("ICHA Rolled L");
                    CleatProfileList.AppendAcceptedClass("China Angle eq");
                    CleatProfileList.AppendAcceptedClass("China Angle uneq");
                    CleatProfileList.AppendAcceptedClass("JIS_Angle_eq");
                    CleatProfileList.AppendAcceptedClass("JIS_Angle_uneq");
                    CleatProfileList.AppendAcceptedClass("Korea Angles");
                    CleatProfileList.AppendAcceptedClass("Korea Unequal Angle");
                    CleatProfileList.AppendAcceptedClass("L equal Rom");
                    CleatProfileList.AppendAcceptedClass("IMCA Angle Equal");
                    CleatProfileList.AppendAcceptedClass("IMCA Angle Unequal");
                    CleatProfileList.AppendAcceptedClass("Lnr wg PN");
                    CleatProfileList.AppendAcceptedClass("Lr wg PN");
                    CleatProfileList.AppendAcceptedClass("RUS_L8509-93");
                    CleatProfileList.AppendAcceptedClass("RUS_L8510-86");
                    CleatProfileList.AppendAcceptedClass("SA_Angle_equal");
                    CleatProfileList.AppendAcceptedClass("SA_Angle_unequal");
                    CleatProfileList.AppendAcceptedClass("AISC Angle equal");
                    CleatProfileList.AppendAcceptedClass("AISC Angle unequal");
                    CleatProfileList.AppendAcceptedClass("CISC Angle equal");
                    CleatProfileList.AppendAcceptedClass("CISC Angle unequal");

                    UpdateDisplay();
                }
            }
        }

        public override void UpdateDisplay()
        {
            // The flag must be set before any control is assigned. LoadData runs first so the
            // values read below match what the joint has stored.
            m_IsInitialising = true;
            ((AstSTEELAUTOMATIONLib.IJoint)m_ThisRule.Joint).LoadData(m_ThisRule);
            CleatProfileList.CurrentClass = m_ThisRule.TrimmerCleatClass2;
            CleatProfileList.CurrentSection = m_ThisRule.TrimmerCleatSize2;
            SwapCleatOrientCheck.Value = m_ThisRule.SwapCleatOrient2;
            BackMarkSecondaryText.DoubleValue = m_ThisRule.BackMarkSecondary2;
            // A standard cleat locks all three controls. Otherwise the swap check is enabled only
            // when IsEqualAngle2 is false.
            if (m_ThisRule.StandardCleat)
            {
                CleatProfileList.Enabled = false;
                SwapCleatOrientCheck.Enabled = false;
                BackMarkSecondaryText.Enabled = false;
            }
            else
            {
                CleatProfileList.Enabled = true;
                BackMarkSecondaryText.Enabled = true;
                if (m_ThisRule.IsEqualAngle2)
                {
                    SwapCleatOrientCheck.Enabled = false;
                }
                else
                {
                    SwapCleatOrientCheck.Enabled = true;
                }
            }

            m_IsInitialising = false;
        }

        private void CleatProfileList_ProfileChanged(object sender, EventArgs e)
        {
            if (!m_IsInitialising)
            {
                // Class and section are copied together. SaveData comes before
                // UpdateDrivenConstruction so the rebuild uses the new profile, and UpdateDisplay
                // then reloads the rule, which can change whether the swap check is enabled.
                m_ThisRule.TrimmerCleatClass2 = CleatProfileList.CurrentClass;
                m_ThisRule.TrimmerCleatSize2 = CleatProfileList.CurrentSection;
                ((AstSTEELAUTOMATIONLib.IJoint)m_ThisRule.Joint).SaveData(m_ThisRule);
                ((AstSTEELAUTOMATIONLib.IJoint)m_ThisRule.Joint).UpdateDrivenConstruction();
                UpdateDisplay();
            }
        }

        private void SwapCleatOrientCheck_ClickEvent(object sender, EventArgs e)
        {
            if (!m_IsInitialising)
            {
                // Comparing first skips the save and rebuild when a click leaves the value equal
                // to the stored one.
                if (m_ThisRule.SwapCleatOrient2 != SwapCleatOrientCheck.Value)
                {
                    m_ThisRule.SwapCleatOrient2 = SwapCleatOrientCheck.Value;
                    ((AstSTEELAUTOMATIONLib.IJoint)m_ThisRule.Joint).SaveData(m_ThisRule);
                    ((AstSTEELAUTOMATIONLib.IJoint)m_ThisRule.Joint).UpdateDrivenConstruction();
                    UpdateDisplay();
                }
            }
        }

        private void BackMarkSecondaryText_ValueChanged(object sender, EventArgs e)
        {
            if (!m_IsInitialising)
            {
                // This is an exact double comparison: any difference in DoubleValue, however
                // small, triggers a save and a rebuild.
                if (m_ThisRule.BackMarkSecondary2 != BackMarkSecondaryText.DoubleValue)
                {
                    m_ThisRule.BackMarkSecondary2 = BackMarkSecondaryText.DoubleValue;
                    ((AstSTEELAUTOMATIONLib.IJoint)m_ThisRule.Joint).SaveData(m_ThisRule);
                    ((AstSTEELAUTOMATIONLib.IJoint)m_ThisRule.Joint).UpdateDrivenConstruction();
                    UpdateDisplay();
                }
            }
        }

        /// <summary>
        /// Null until CurrentRule is assigned. UpdateDisplay and the handlers dereference it
        /// without a check, so they rely on a rule having been set first.
        /// </summary>
        private TrimmerConnectionDouble m_ThisRule;
    }
}
