/*
 * Property page that shows and edits the fixing-bolt settings of a trimmer connection cleat rule.
 * Setting CurrentRule stores the rule and calls UpdateDisplay, which has the joint load its data
 * into the rule and then copies bolt diameter, standard, grade, set, length, centres, edge
 * distance and back mark into the controls. Each control's change handler writes its value back
 * into the rule, has the joint save it and rebuild driven construction, and shows any exception
 * message beside that control. m_IsInitialising is true while UpdateDisplay runs, and only the
 * bolt list handler checks it.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using Microsoft.VisualBasic.CompilerServices;
using AstSTEELAUTOMATIONLib;

namespace TrimmerConnection
{
    [DesignerGenerated()]
    public class FixingBoltsPage : ASBaseLibrary.ASPropertyPageBase
    {
        private IContainer components;
        private AxASTCONTROLSLib.AxAstUnitControl _BoltLengthText;
        private AxASTCONTROLSLib.AxAstControls _PackPlateBitMap;
        private AxASTCONTROLSLib.AxAstUnitControl _FixBoltCentText;
        private AxASTCONTROLSLib.AxAstUnitControl _Backmark_Text;
        private AxASTCONTROLSLib.AxAstUnitControl _EdgeDist_Text;
        private AxASTCONTROLSLib.AxBoltStandards _FixBoltList;
        /// <summary>
        /// True only while UpdateDisplay copies rule values into the controls, so
        /// FixBoltList_BoltChanged returns early instead of writing those same values back into the
        /// rule.
        /// </summary>
        private bool m_IsInitialising;
        /// <summary>
        /// The rule being edited. Every handler dereferences it without a null check, so
        /// CurrentRule must hold a non-null rule before any control raises a change.
        /// </summary>
        private TrimmerConnectionBaseCleat m_ThisRule;
        public FixingBoltsPage()
        {
            // Cleared before InitializeComponent, so the bolt list handler is not suppressed once
            // the page is built.
            m_IsInitialising = false;
            InitializeComponent();
        }

        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only on an explicit Dispose, not from a
            // finalizer.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Assigns the controls through their properties rather than the fields, so each property
        /// setter hooks up its change handler as the control is created.
        /// </summary>
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FixingBoltsPage));
            BoltLengthText = new AxASTCONTROLSLib.AxAstUnitControl();
            PackPlateBitMap = new AxASTCONTROLSLib.AxAstControls();
            FixBoltCentText = new AxASTCONTROLSLib.AxAstUnitControl();
            Backmark_Text = new AxASTCONTROLSLib.AxAstUnitControl();
            EdgeDist_Text = new AxASTCONTROLSLib.AxAstUnitControl();
            FixBoltList = new AxASTCONTROLSLib.AxBoltStandards();
            ((ISupportInitialize)InvalidInputIndicator).BeginInit();
            ((ISupportInitialize)BoltLengthText).BeginInit();
            ((ISupportInitialize)PackPlateBitMap).BeginInit();
            ((ISupportInitialize)FixBoltCentText).BeginInit();
            ((ISupportInitialize)Backmark_Text).BeginInit();
            ((ISupportInitialize)EdgeDist_Text).BeginInit();
            ((ISupportInitialize)FixBoltList).BeginInit();
            SuspendLayout();
            // 
            // BoltLengthText
            // 
            BoltLengthText.Location = new Point(9, 108);
            BoltLengthText.Name = "BoltLengthText";
            BoltLengthText.OcxState = (AxHost.State)resources.GetObject("BoltLengthText.OcxState");
            BoltLengthText.Size = new Size(252, 20);
            BoltLengthText.TabIndex = 24;
            // 
            // PackPlateBitMap
            // 
            PackPlateBitMap.Location = new Point(290, 12);
            PackPlateBitMap.Name = "PackPlateBitMap";
            PackPlateBitMap.OcxState = (AxHost.State)resources.GetObject("PackPlateBitMap.OcxState");
            PackPlateBitMap.Size = new Size(215, 195);
            PackPlateBitMap.TabIndex = 29;
            // 
            // FixBoltCentText
            // 
            FixBoltCentText.Location = new Point(9, 134);
            FixBoltCentText.Name = "FixBoltCentText";
            FixBoltCentText.OcxState = (AxHost.State)resources.GetObject("FixBoltCentText.OcxState");
            FixBoltCentText.Size = new Size(252, 20);
            FixBoltCentText.TabIndex = 31;
            // 
            // Backmark_Text
            // 
            Backmark_Text.Location = new Point(9, 186);
            Backmark_Text.Name = "Backmark_Text";
            Backmark_Text.OcxState = (AxHost.State)resources.GetObject("Backmark_Text.OcxState");
            Backmark_Text.Size = new Size(252, 20);
            Backmark_Text.TabIndex = 33;
            // 
            // EdgeDist_Text
            // 
            EdgeDist_Text.Location = new Point(9, 160);
            EdgeDist_Text.Name = "EdgeDist_Text";
            EdgeDist_Text.OcxState = (AxHost.State)resources.GetObject("EdgeDist_Text.OcxState");
            EdgeDist_Text.Size = new Size(252, 20);
            EdgeDist_Text.TabIndex = 34;
            // 
            // FixBoltList
            // 
            FixBoltList.Location = new Point(9, 8);
            FixBoltList.Name = "FixBoltList";
            FixBoltList.OcxState = (AxHost.State)resources.GetObject("FixBoltList.OcxState");
            FixBoltList.Size = new Size(266, 94);
            FixBoltList.TabIndex = 35;
            // 
            // FixingBoltsPage
            // 
            ClientSize = new Size(517, 229);
            Controls.Add(FixBoltList);
            Controls.Add(EdgeDist_Text);
            Controls.Add(Backmark_Text);
            Controls.Add(FixBoltCentText);
            Controls.Add(PackPlateBitMap);
            Controls.Add(BoltLengthText);
            Name = "FixingBoltsPage";
            ((ISupportInitialize)InvalidInputIndicator).EndInit();
            ((ISupportInitialize)BoltLengthText).EndInit();
            ((ISupportInitialize)PackPlateBitMap).EndInit();
            ((ISupportInitialize)FixBoltCentText).EndInit();
            ((ISupportInitialize)Backmark_Text).EndInit();
            ((ISupportInitialize)EdgeDist_Text).EndInit();
            ((ISupportInitialize)FixBoltList).EndInit();
            ResumeLayout(false);
        }

        /// <summary>
        /// The setter unhooks ValueChanged from the old control before hooking the new one, so
        /// swapping controls never leaves a handler attached to a stale instance or attached twice.
        /// </summary>
        internal virtual AxASTCONTROLSLib.AxAstUnitControl BoltLengthText
        {
            get
            {
                return _BoltLengthText;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                if (_BoltLengthText != null)
                    _BoltLengthText.ValueChanged -= BoltLengthText_ValueChanged;
                _BoltLengthText = value;
                if (_BoltLengthText != null)
                    _BoltLengthText.ValueChanged += BoltLengthText_ValueChanged;
            }
        }

        /// <summary>
        /// Unlike the other controls, this one has no change handler, so its setter only stores the
        /// reference.
        /// </summary>
        internal virtual AxASTCONTROLSLib.AxAstControls PackPlateBitMap
        {
            get
            {
                return _PackPlateBitMap;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _PackPlateBitMap = value;
            }
        }

        internal virtual AxASTCONTROLSLib.AxAstUnitControl FixBoltCentText
        {
            get
            {
                return _FixBoltCentText;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                if (_FixBoltCentText != null)
                    _FixBoltCentText.ValueChanged -= FixBoltCentText_ValueChanged;
                _FixBoltCentText = value;
                if (_FixBoltCentText != null)
                    _FixBoltCentText.ValueChanged += FixBoltCentText_ValueChanged;
            }
        }

        internal virtual AxASTCONTROLSLib.AxAstUnitControl Backmark_Text
        {
            get
            {
                return _Backmark_Text;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                if (_Backmark_Text != null)
                    _Backmark_Text.ValueChanged -= Backmark_Text_ValueChanged;
                _Backmark_Text = value;
                if (_Backmark_Text != null)
                    _Backmark_Text.ValueChanged += Backmark_Text_ValueChanged;
            }
        }

        internal virtual AxASTCONTROLSLib.AxAstUnitControl EdgeDist_Text
        {
            get
            {
                return _EdgeDist_Text;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                if (_EdgeDist_Text != null)
                    _EdgeDist_Text.ValueChanged -= EdgeDist_Text_valuechanged;
                _EdgeDist_Text = value;
                if (_EdgeDist_Text != null)
                    _EdgeDist_Text.ValueChanged += EdgeDist_Text_valuechanged;
            }
        }

        internal virtual AxASTCONTROLSLib.AxBoltStandards FixBoltList
        {
            get
            {
                return _FixBoltList;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                if (_FixBoltList != null)
                    _FixBoltList.BoltChanged -= FixBoltList_BoltChanged;
                _FixBoltList = value;
                if (_FixBoltList != null)
                    _FixBoltList.BoltChanged += FixBoltList_BoltChanged;
            }
        }

        public override ASBaseLibrary.ASRuleBase CurrentRule
        {
            get
            {
                return m_ThisRule;
            }

            set
            {
                // The cast throws InvalidCastException for a rule of any other type. A null rule
                // is stored but the display is not refreshed.
                m_ThisRule = (TrimmerConnectionBaseCleat)value;
                if (m_ThisRule != null)
                    UpdateDisplay();
            }
        }

        public override void UpdateDisplay()
        {
            m_IsInitialising = true;
            {
                var withBlock = m_ThisRule;
                // LoadData runs first so the rule's fields reflect the joint's stored data before
                // they are copied into the controls.
                withBlock.Joint.LoadData(withBlock);
                FixBoltList.BoltDiameter = withBlock.FixingBoltDiameter;
                FixBoltList.BoltStandard = withBlock.FixingBoltType;
                FixBoltList.BoltMaterial = withBlock.FixingBoltGrade;
                FixBoltList.BoltSet = withBlock.BoltFixingAssembly;
                // The length is held on the rule as a whole number and widened here. The length
                // handler rounds it back when writing.
                BoltLengthText.DoubleValue = (double)withBlock.FixingBoltLength;
                FixBoltCentText.DoubleValue = withBlock.FixingBoltCentres;
                EdgeDist_Text.DoubleValue = withBlock.EdgeDistance;
                Backmark_Text.DoubleValue = withBlock.BackMark;
                // A standard cleat fixes centres, edge distance and back mark, so their inputs are
                // disabled. For any other cleat they stay editable.
                if (withBlock.StandardCleat)
                    FixBoltCentText.Enabled = false;
                else
                    FixBoltCentText.Enabled = true;
                if (withBlock.StandardCleat)
                    EdgeDist_Text.Enabled = false;
                else
                    EdgeDist_Text.Enabled = true;
                if (withBlock.StandardCleat)
                    Backmark_Text.Enabled = false;
                else
                    Backmark_Text.Enabled = true;
            }

            m_IsInitialising = false;
        }

        private void FixBoltList_BoltChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_IsInitialising)
                    return;

                // For a standard cleat the countersunk standards "CSK" and "CSK SCREW" are refused
                // by putting the rule's current type back into the list. The comparison is binary,
                // so it is case-sensitive.
                if (m_ThisRule.StandardCleat)
                {
                    if (Operators.CompareString(FixBoltList.BoltStandard, "CSK", false) == 0 || Operators.CompareString(FixBoltList.BoltStandard, "CSK SCREW", false) == 0)
                        FixBoltList.BoltStandard = m_ThisRule.FixingBoltType;
                    else
                        m_ThisRule.FixingBoltType = FixBoltList.BoltStandard;
                }
                else
                    m_ThisRule.FixingBoltType = FixBoltList.BoltStandard;
                m_ThisRule.FixingBoltGrade = FixBoltList.BoltMaterial;
                m_ThisRule.BoltFixingAssembly = FixBoltList.BoltSet;
                // For a standard cleat, LoadData reloads the rule from the joint and could
                // overwrite the type, grade and set just chosen. They are saved in locals first
                // and restored afterwards. The diameter then comes from the reloaded rule and is
                // pushed into the list instead of being read from it.
                if (m_ThisRule.StandardCleat)
                {
                    var boltType = m_ThisRule.FixingBoltType;
                    var boltGrade = m_ThisRule.FixingBoltGrade;
                    var boltSet = m_ThisRule.BoltFixingAssembly;
                    m_ThisRule.Joint.LoadData(m_ThisRule);
                    m_ThisRule.FixingBoltType = boltType;
                    m_ThisRule.FixingBoltGrade = boltGrade;
                    m_ThisRule.BoltFixingAssembly = boltSet;
                    FixBoltList.BoltDiameter = m_ThisRule.FixingBoltDiameter;
                }
                else
                    m_ThisRule.FixingBoltDiameter = FixBoltList.BoltDiameter;
                // Saving comes before UpdateDrivenConstruction so the rebuild works from the new
                // values.
                m_ThisRule.Joint.SaveData(m_ThisRule);
                m_ThisRule.Joint.UpdateDrivenConstruction();
                // After a successful update, the control's error message is replaced with an empty
                // one.
                InvalidInputIndicator.SetError(FixBoltList, "");
            }
            catch (Exception ex)
            {
                // SetProjectError and ClearProjectError keep the Visual Basic Err state in step
                // with the caught exception. The message is shown beside the control that caused
                // it.
                ProjectData.SetProjectError(ex);
                Exception exc = ex;
                InvalidInputIndicator.SetError(FixBoltList, exc.Message);
                ProjectData.ClearProjectError();
            }
        }

        private void BoltLengthText_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                // The value is rounded to the nearest integer using banker's rounding, so 42.6
                // becomes 43 and 42.5 becomes 42. The checked conversion throws OverflowException
                // outside the int range, which the catch below shows.
                m_ThisRule.FixingBoltLength = checked((int)Math.Round(BoltLengthText.DoubleValue));
                m_ThisRule.Joint.SaveData(m_ThisRule);
                m_ThisRule.Joint.UpdateDrivenConstruction();
                InvalidInputIndicator.SetError(BoltLengthText, "");
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception exc = ex;
                InvalidInputIndicator.SetError(BoltLengthText, exc.Message);
                ProjectData.ClearProjectError();
            }
        }

        private void FixBoltCentText_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                // The value is stored unrounded. This handler has no m_IsInitialising check, so
                // the copy made by UpdateDisplay also passes through here and saves.
                m_ThisRule.FixingBoltCentres = FixBoltCentText.DoubleValue;
                m_ThisRule.Joint.SaveData(m_ThisRule);
                m_ThisRule.Joint.UpdateDrivenConstruction();
                InvalidInputIndicator.SetError(FixBoltCentText, "");
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception exc = ex;
                InvalidInputIndicator.SetError(FixBoltCentText, exc.Message);
                ProjectData.ClearProjectError();
            }
        }

        private void EdgeDist_Text_valuechanged(object sender, EventArgs e)
        {
            try
            {
                // The same save and rebuild sequence as the other numeric fields. The field is
                // only editable when the cleat is not standard.
                m_ThisRule.EdgeDistance = EdgeDist_Text.DoubleValue;
                m_ThisRule.Joint.SaveData(m_ThisRule);
                m_ThisRule.Joint.UpdateDrivenConstruction();
                InvalidInputIndicator.SetError(EdgeDist_Text, "");
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception exc = ex;
                InvalidInputIndicator.SetError(EdgeDist_Text, exc.Message);
                ProjectData.ClearProjectError();
            }
        }

        private void Backmark_Text_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                // The back mark is stored as entered, then saved and the construction rebuilt like
                // the other numeric fields.
                m_ThisRule.BackMark = Backmark_Text.DoubleValue;
                m_ThisRule.Joint.SaveData(m_ThisRule);
                m_ThisRule.Joint.UpdateDrivenConstruction();
                InvalidInputIndicator.SetError(Backmark_Text, "");
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception exc = ex;
                InvalidInputIndicator.SetError(Backmark_Text, exc.Message);
                ProjectData.ClearProjectError();
            }
        }
    }
}
