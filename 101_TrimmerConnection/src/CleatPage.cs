/*
 * A property page that edits one trimmer base-cleat rule through ActiveX controls: a
 * standard-cleat check box, a profile combo, and two swap check boxes. Assigning CurrentRule fills
 * the combo's list of accepted angle classes and then calls UpdateDisplay, which loads the joint's
 * data into the rule and copies it into the controls. While it does so, m_IsInitialising is true,
 * so the control event handlers ignore the changes it makes. Outside that window, each handler
 * writes its control's value back to the rule, saves it through the rule's Joint, and calls
 * UpdateDrivenConstruction. A failure is shown on InvalidInputIndicator against the control that
 * caused it.
 */
using ASBaseLibrary;
using AstSTEELAUTOMATIONLib;
using AxASTCONTROLSLib;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace TrimmerConnection
{
    [DesignerGenerated()]
    public class CleatPage : ASPropertyPageBase
    {
        // UserControl overrides dispose to clean up the component list.
        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only on an explicit Dispose call and only if it
            // was ever created; the base class is disposed in every case.
            if (disposing && components is object)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        // Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(CleatPage));
            StdCleatCheck = new AxASTCONTROLSLib.AxAstCheckBoxControl();
            CleatProfileList = new AxASTCONTROLSLib.AxAstComboProfile();
            SwapCleatCheck = new AxASTCONTROLSLib.AxAstCheckBoxControl();
            HotRolledCleatBitMap = new AxASTCONTROLSLib.AxAstControls();
            SwapCleatOrientCheck = new AxASTCONTROLSLib.AxAstCheckBoxControl();
            ((ISupportInitialize)InvalidInputIndicator).BeginInit();
            ((ISupportInitialize)StdCleatCheck).BeginInit();
            ((ISupportInitialize)CleatProfileList).BeginInit();
            ((ISupportInitialize)SwapCleatCheck).BeginInit();
            ((ISupportInitialize)HotRolledCleatBitMap).BeginInit();
            ((ISupportInitialize)SwapCleatOrientCheck).BeginInit();
            SuspendLayout();
            // 
            // StdCleatCheck
            // 
            StdCleatCheck.Location = new Point(12, 12);
            StdCleatCheck.Name = "StdCleatCheck";
            StdCleatCheck.OcxState = (System.Windows.Forms.AxHost.State)resources.GetObject("StdCleatCheck.OcxState");
            StdCleatCheck.Size = new Size(128, 20);
            StdCleatCheck.TabIndex = 25;
            // 
            // CleatProfileList
            // 
            CleatProfileList.Location = new Point(12, 38);
            CleatProfileList.Name = "CleatProfileList";
            CleatProfileList.OcxState = (System.Windows.Forms.AxHost.State)resources.GetObject("CleatProfileList.OcxState");
            CleatProfileList.Size = new Size(288, 48);
            CleatProfileList.TabIndex = 26;
            // 
            // SwapCleatCheck
            // 
            SwapCleatCheck.Location = new Point(12, 92);
            SwapCleatCheck.Name = "SwapCleatCheck";
            SwapCleatCheck.OcxState = (System.Windows.Forms.AxHost.State)resources.GetObject("SwapCleatCheck.OcxState");
            SwapCleatCheck.Size = new Size(129, 20);
            SwapCleatCheck.TabIndex = 33;
            // 
            // HotRolledCleatBitMap
            // 
            HotRolledCleatBitMap.Location = new Point(306, 12);
            HotRolledCleatBitMap.Name = "HotRolledCleatBitMap";
            HotRolledCleatBitMap.OcxState = (System.Windows.Forms.AxHost.State)resources.GetObject("HotRolledCleatBitMap.OcxState");
            HotRolledCleatBitMap.Size = new Size(208, 195);
            HotRolledCleatBitMap.TabIndex = 34;
            // 
            // SwapCleatOrientCheck
            // 
            SwapCleatOrientCheck.Location = new Point(13, 118);
            SwapCleatOrientCheck.Name = "SwapCleatOrientCheck";
            SwapCleatOrientCheck.OcxState = (System.Windows.Forms.AxHost.State)resources.GetObject("SwapCleatOrientCheck.OcxState");
            SwapCleatOrientCheck.Size = new Size(127, 20);
            SwapCleatOrientCheck.TabIndex = 35;
            // 
            // CleatPage
            // 
            ClientSize = new Size(517, 229);
            Controls.Add(SwapCleatOrientCheck);
            Controls.Add(HotRolledCleatBitMap);
            Controls.Add(SwapCleatCheck);
            Controls.Add(CleatProfileList);
            Controls.Add(StdCleatCheck);
            Name = "CleatPage";
            ((ISupportInitialize)InvalidInputIndicator).EndInit();
            ((ISupportInitialize)StdCleatCheck).EndInit();
            ((ISupportInitialize)CleatProfileList).EndInit();
            ((ISupportInitialize)SwapCleatCheck).EndInit();
            ((ISupportInitialize)HotRolledCleatBitMap).EndInit();
            ((ISupportInitialize)SwapCleatOrientCheck).EndInit();
            ResumeLayout(false);
        }

        /// <summary>
        /// Replacing the control moves the click subscription from the old instance to the new one.
        /// The old control stops calling this page, and the new one is subscribed exactly once. The
        /// setter is synchronized on this page instance.
        /// </summary>
        internal virtual AxAstCheckBoxControl StdCleatCheck
        {
            get => _StdCleatCheck;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // The delegate is built from the same instance method each time, so the -= below
                // matches and removes the delegate added by an earlier set.
                EventHandler handler = StdCleatCheck_ClickEvent;
                var stdCleatCheck = _StdCleatCheck;
                if (stdCleatCheck is object)
                {
                    stdCleatCheck.ClickEvent -= handler;
                }

                _StdCleatCheck = value;
                stdCleatCheck = _StdCleatCheck;
                if (stdCleatCheck is object)
                {
                    stdCleatCheck.ClickEvent += handler;
                }
            }
        }

        private AxAstCheckBoxControl _StdCleatCheck;
        /// <summary>
        /// Follows the same detach-then-attach pattern as StdCleatCheck, but for the combo's
        /// ProfileChanged event.
        /// </summary>
        internal virtual AxAstComboProfile CleatProfileList
        {
            get => _CleatProfileList;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = CleatProfileList_ProfileChanged;
                var cleatProfileList = _CleatProfileList;
                if (cleatProfileList is object)
                {
                    cleatProfileList.ProfileChanged -= handler;
                }

                _CleatProfileList = value;
                cleatProfileList = _CleatProfileList;
                if (cleatProfileList is object)
                {
                    cleatProfileList.ProfileChanged += handler;
                }
            }
        }

        private AxAstComboProfile _CleatProfileList;
        internal virtual AxAstCheckBoxControl SwapCleatCheck
        {
            get => _SwapCleatCheck;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = SwapCleatCheck_ClickEvent;
                var swapCleatCheck = _SwapCleatCheck;
                if (swapCleatCheck is object)
                {
                    swapCleatCheck.ClickEvent -= handler;
                }

                _SwapCleatCheck = value;
                swapCleatCheck = _SwapCleatCheck;
                if (swapCleatCheck is object)
                {
                    swapCleatCheck.ClickEvent += handler;
                }
            }
        }

        private AxAstCheckBoxControl _SwapCleatCheck;
        /// <summary>
        /// No event is wired for this control, so the setter only stores it.
        /// </summary>
        internal virtual AxAstControls HotRolledCleatBitMap
        {
            get => _HotRolledCleatBitMap;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set => _HotRolledCleatBitMap = value;
        }

        private AxAstControls _HotRolledCleatBitMap;
        internal virtual AxAstCheckBoxControl SwapCleatOrientCheck
        {
            get => _SwapCleatOrientCheck;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = SwapCleatOrientCheck_ClickEvent;
                var swapCleatOrientCheck = _SwapCleatOrientCheck;
                if (swapCleatOrientCheck is object)
                {
                    swapCleatOrientCheck.ClickEvent -= handler;
                }

                _SwapCleatOrientCheck = value;
                swapCleatOrientCheck = _SwapCleatOrientCheck;
                if (swapCleatOrientCheck is object)
                {
                    swapCleatOrientCheck.ClickEvent += handler;
                }
            }
        }

        private AxAstCheckBoxControl _SwapCleatOrientCheck;
        // Page to edit the user-entered parameters for this rule
        // Flag to indicate if the form is being initialised
        private bool m_IsInitialising;
        // Reference to the rule being displayed
        private TrimmerConnectionBaseCleat m_ThisRule;

        // *************************************************************
        // CurrentRule
        // 
        // Property to get and set the rule being displayed
        // 
        // Notes
        // 1) None
        // 
        // Passed
        //     RuleBase
        // 
        // Returned
        //     Reference to the rule
        public override ASRuleBase CurrentRule
        {
            // The value is cast to TrimmerConnectionBaseCleat and kept in m_ThisRule. A null rule
            // returns at once, leaving the combo list unfilled and the controls unchanged.
            set
            {
                try
                {
                    m_ThisRule = (TrimmerConnectionBaseCleat)value;
                    if (m_ThisRule is null)
                        return;
                    // The accepted classes are appended before UpdateDisplay sets CurrentClass, so
                    // the combo already holds its accepted list when the rule's class is assigned
                    // to it.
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
                catch (Exception ex)
                {
                    // The exception is recorded in the Visual Basic project error state and
                    // cleared again after its message is shown through the rule's joint, so the
                    // setter does not rethrow.
                    ProjectData.SetProjectError(ex);
                    Exception exc = ex;
                    m_ThisRule.Joint.DisplayStringMessage(exc.Message, false);
                    ProjectData.ClearProjectError();
                }
            }
            // Returns the rule as last cast in the setter, or null if none was set or a null was
            // passed.
            get => m_ThisRule;
        }


        // *************************************************************
        // UpdateDisplay
        // 
        // Subroutine to update the values on the form from the
        // current joint's rule. The rule's property page. 
        // nb The joint was loaded when the joint's properties were selected
        // 
        // Notes
        // 1) None.
        // 
        // Passed
        //     None
        // 
        // Returned
        //     None
        public override void UpdateDisplay()
        {
            // The flag is raised before any control is touched. If setting Value, CurrentClass or
            // CurrentSection raises a ClickEvent or ProfileChanged, the handlers see the flag and
            // return, so loading the display does not save the rule or rebuild the construction.
            m_IsInitialising = true;
            // LoadData is called before any field of the rule is read, so every value copied below
            // is read after the joint has loaded into the rule.
            m_ThisRule.Joint.LoadData(m_ThisRule);
            if (m_ThisRule.StandardCleat)
            {
                StdCleatCheck.Value = true;
            }
            else
            {
                StdCleatCheck.Value = false;
            }

            // The class is assigned before the section, the same order in which
            // CleatProfileList_ProfileChanged reads them back into the rule.
            CleatProfileList.CurrentClass = m_ThisRule.TrimmerBaseCleatClass;
            CleatProfileList.CurrentSection = m_ThisRule.TrimmerBaseCleatSize;
            if (m_ThisRule.SwapCleatSide)
            {
                SwapCleatCheck.Value = true;
            }
            else
            {
                SwapCleatCheck.Value = false;
            }

            if (m_ThisRule.SwapCleatOrient)
            {
                SwapCleatOrientCheck.Value = true;
            }
            else
            {
                SwapCleatOrientCheck.Value = false;
            }

            // With a standard cleat selected, the profile combo is disabled, so the class and
            // section can only be picked when StandardCleat is false.
            if (m_ThisRule.StandardCleat)
            {
                CleatProfileList.Enabled = false;
            }
            else
            {
                CleatProfileList.Enabled = true;
            }

            // The orientation swap is disabled first and re-enabled only when both equalAngle and
            // StandardCleat are false. For example, equalAngle false and StandardCleat false
            // enables it, while either one true leaves it disabled.
            SwapCleatOrientCheck.Enabled = false;
            if (!(m_ThisRule.equalAngle | m_ThisRule.StandardCleat))
            {
                SwapCleatOrientCheck.Enabled = true;
            }

            // Cleared only at the end, after every control holds the rule's values, so later user
            // edits reach the handlers.
            m_IsInitialising = false;
        }


        public CleatPage()
        {
            m_IsInitialising = false;
            // InitializeComponent assigns each control through its property setter, which is where
            // the event handlers get attached.
            InitializeComponent();

            // Add any initialization after the InitializeComponent() call
        }

        /// <summary>
        /// Ignores clicks raised while UpdateDisplay runs. Otherwise it copies the check state into
        /// StandardCleat, saves, and rebuilds. The enabled states of the combo and orientation
        /// check are set only in UpdateDisplay, so this handler leaves them as they are.
        /// </summary>
        private void StdCleatCheck_ClickEvent(object sender, EventArgs e)
        {
            if (!m_IsInitialising)
            {
                try
                {
                    if (StdCleatCheck.Value)
                    {
                        m_ThisRule.StandardCleat = true;
                    }
                    else
                    {
                        m_ThisRule.StandardCleat = false;
                    }

                    // The rule is saved to the joint before UpdateDrivenConstruction runs. On
                    // success, the empty string clears any earlier error shown against this check
                    // box.
                    m_ThisRule.Joint.SaveData(m_ThisRule);
                    m_ThisRule.Joint.UpdateDrivenConstruction();
                    InvalidInputIndicator.SetError(StdCleatCheck, "");
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    Exception exc = ex;
                    // On failure, the exception message is shown against the check box. The rule
                    // may already hold the new StandardCleat value even though the save or update
                    // failed.
                    InvalidInputIndicator.SetError(StdCleatCheck, exc.Message);
                    ProjectData.ClearProjectError();
                }
            }
        }

        /// <summary>
        /// Unlike the click handlers, the initialising check sits inside the try. Class and section
        /// are both copied on every change, so the rule always receives the pair as the combo
        /// currently shows it.
        /// </summary>
        private void CleatProfileList_ProfileChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_IsInitialising)
                    return;
                m_ThisRule.TrimmerBaseCleatClass = CleatProfileList.CurrentClass;
                m_ThisRule.TrimmerBaseCleatSize = CleatProfileList.CurrentSection;
                m_ThisRule.Joint.SaveData(m_ThisRule);
                m_ThisRule.Joint.UpdateDrivenConstruction();
                InvalidInputIndicator.SetError(CleatProfileList, "");
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception exc = ex;
                InvalidInputIndicator.SetError(CleatProfileList, exc.Message);
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Mirrors StdCleatCheck_ClickEvent for SwapCleatSide: copy, save, rebuild, then clear the
        /// error or show the message against SwapCleatCheck.
        /// </summary>
        private void SwapCleatCheck_ClickEvent(object sender, EventArgs e)
        {
            if (!m_IsInitialising)
            {
                try
                {
                    if (SwapCleatCheck.Value)
                    {
                        m_ThisRule.SwapCleatSide = true;
                    }
                    else
                    {
                        m_ThisRule.SwapCleatSide = false;
                    }

                    m_ThisRule.Joint.SaveData(m_ThisRule);
                    m_ThisRule.Joint.UpdateDrivenConstruction();
                    InvalidInputIndicator.SetError(SwapCleatCheck, "");
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    Exception exc = ex;
                    InvalidInputIndicator.SetError(SwapCleatCheck, exc.Message);
                    ProjectData.ClearProjectError();
                }
            }
        }

        /// <summary>
        /// Mirrors the other click handlers for SwapCleatOrient. It does not check equalAngle or
        /// StandardCleat itself; whether the user can click the box rests on the Enabled state set
        /// in UpdateDisplay.
        /// </summary>
        private void SwapCleatOrientCheck_ClickEvent(object sender, EventArgs e)
        {
            if (!m_IsInitialising)
            {
                try
                {
                    if (SwapCleatOrientCheck.Value)
                    {
                        m_ThisRule.SwapCleatOrient = true;
                    }
                    else
                    {
                        m_ThisRule.SwapCleatOrient = false;
                    }

                    m_ThisRule.Joint.SaveData(m_ThisRule);
                    m_ThisRule.Joint.UpdateDrivenConstruction();
                    InvalidInputIndicator.SetError(SwapCleatOrientCheck, "");
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    Exception exc = ex;
                    InvalidInputIndicator.SetError(SwapCleatOrientCheck, exc.Message);
                    ProjectData.ClearProjectError();
                }
            }
        }

        private void CleatProfileList_Enter(object sender, EventArgs e)
        {
        }
    }
}
