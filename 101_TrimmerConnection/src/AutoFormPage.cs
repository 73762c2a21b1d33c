/*
 * Provides a property page that edits a TrimmerConnection rule's AutoFormDirection and bolt
 * settings through five database-backed combo lists, with a sixth ActiveX control placed to their
 * right. Assigning CurrentRule points each list at its table, copies the rule's current values
 * into the lists and calls UpdateDisplay. UpdateDisplay reloads the rule from its joint and
 * enables or disables lists from the secondary member name, the bolt arrangement and the
 * UseCSKBoltMain flag. Each list's SelChange handler is attached by the property setters when
 * InitializeComponent creates the controls. The handler writes the new key to the rule, saves it
 * to the joint, rebuilds the joint's driven construction and reports any failure beside that list.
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
    public class AutoFormPage : ASPropertyPageBase
    {
        /// <summary>
        /// Each backing field is assigned only through its property, so the list's SelChange
        /// handler follows whichever control instance is stored.
        /// </summary>
        [AccessedThroughProperty("AutoformDirList")]
        private AxAstComboTableControl _AutoformDirList;
        [AccessedThroughProperty("BoltArrangementList")]
        private AxAstComboTableControl _BoltArrangementList;
        [AccessedThroughProperty("TypePBoltDiaList")]
        private AxAstComboTableControl _TypePBoltDiaList;
        [AccessedThroughProperty("TypePBoltCenList")]
        private AxAstComboTableControl _TypePBoltCenList;
        [AccessedThroughProperty("TypeWNoOfBoltsList")]
        private AxAstComboTableControl _TypeWNoOfBoltsList;
        [AccessedThroughProperty("SetoutBitMap")]
        private AxAstControls _SetoutBitMap;
        /// <summary>
        /// Set to true for the duration of UpdateDisplay and back to false when it finishes.
        /// </summary>
        private bool m_IsInitialising;
        /// <summary>
        /// Rule being edited, stored by the CurrentRule setter and read by UpdateDisplay and every
        /// SelChange handler; it stays null until CurrentRule is assigned.
        /// </summary>
        private TrimmerConnection m_ThisRule;

        //UserControl overrides dispose to clean up the component list.
        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            // The base class is disposed whether or not the component container exists or
            // disposing is true.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        //Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;
        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.
        //Do not modify it using the code editor.
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(AutoFormPage));
            AutoformDirList = new AxAstComboTableControl();
            BoltArrangementList = new AxAstComboTableControl();
            TypePBoltDiaList = new AxAstComboTableControl();
            TypePBoltCenList = new AxAstComboTableControl();
            TypeWNoOfBoltsList = new AxAstComboTableControl();
            SetoutBitMap = new AxAstControls();
            ((ISupportInitialize)this.InvalidInputIndicator).BeginInit();
            ((ISupportInitialize)this.AutoformDirList).BeginInit();
            ((ISupportInitialize)this.BoltArrangementList).BeginInit();
            ((ISupportInitialize)this.TypePBoltDiaList).BeginInit();
            ((ISupportInitialize)this.TypePBoltCenList).BeginInit();
            ((ISupportInitialize)this.TypeWNoOfBoltsList).BeginInit();
            ((ISupportInitialize)this.SetoutBitMap).BeginInit();
            SuspendLayout();
            // 
            // AutoformDirList
            // 
            this.AutoformDirList.Location = new Point(12, 12);
            this.AutoformDirList.Name = "AutoformDirList";
            this.AutoformDirList.OcxState = (AxHost.State)resources.GetObject("AutoformDirList.OcxState");
            this.AutoformDirList.Size = new Size(255, 20);
            this.AutoformDirList.TabIndex = 21;
            // 
            // BoltArrangementList
            // 
            this.BoltArrangementList.Location = new Point(12, 38);
            this.BoltArrangementList.Name = "BoltArrangementList";
            this.BoltArrangementList.OcxState = (AxHost.State)resources.GetObject("BoltArrangementList.OcxState");
            this.BoltArrangementList.Size = new Size(255, 20);
            this.BoltArrangementList.TabIndex = 22;
            // 
            // TypePBoltDiaList
            // 
            this.TypePBoltDiaList.Location = new Point(12, 64);
            this.TypePBoltDiaList.Name = "TypePBoltDiaList";
            this.TypePBoltDiaList.OcxState = (AxHost.State)resources.GetObject("TypePBoltDiaList.OcxState");
            this.TypePBoltDiaList.Size = new Size(255, 20);
            this.TypePBoltDiaList.TabIndex = 23;
            // 
            // TypePBoltCenList
            // 
            this.TypePBoltCenList.Location = new Point(12, 91);
            this.TypePBoltCenList.Name = "TypePBoltCenList";
            this.TypePBoltCenList.OcxState = (AxHost.State)resources.GetObject("TypePBoltCenList.OcxState");
            this.TypePBoltCenList.Size = new Size(255, 20);
            this.TypePBoltCenList.TabIndex = 24;
            // 
            // TypeWNoOfBoltsList
            // 
            this.TypeWNoOfBoltsList.Location = new Point(12, 117);
            this.TypeWNoOfBoltsList.Name = "TypeWNoOfBoltsList";
            this.TypeWNoOfBoltsList.OcxState = (AxHost.State)resources.GetObject("TypeWNoOfBoltsList.OcxState");
            this.TypeWNoOfBoltsList.Size = new Size(255, 20);
            this.TypeWNoOfBoltsList.TabIndex = 25;
            // 
            // SetoutBitMap
            // 
            this.SetoutBitMap.Location = new Point(290, 6);
            this.SetoutBitMap.Name = "SetoutBitMap";
            this.SetoutBitMap.OcxState = (AxHost.State)resources.GetObject("SetoutBitMap.OcxState");
            this.SetoutBitMap.Size = new Size(215, 211);
            this.SetoutBitMap.TabIndex = 26;
            // 
            // AutoFormPage
            // 
            this.ClientSize = new Size(517, 229);
            Controls.Add(SetoutBitMap);
            Controls.Add(TypeWNoOfBoltsList);
            Controls.Add(TypePBoltCenList);
            Controls.Add(TypePBoltDiaList);
            Controls.Add(BoltArrangementList);
            Controls.Add(AutoformDirList);
            this.Name = "AutoFormPage";
            ((ISupportInitialize)this.InvalidInputIndicator).EndInit();
            ((ISupportInitialize)this.AutoformDirList).EndInit();
            ((ISupportInitialize)this.BoltArrangementList).EndInit();
            ((ISupportInitialize)this.TypePBoltDiaList).EndInit();
            ((ISupportInitialize)this.TypePBoltCenList).EndInit();
            ((ISupportInitialize)this.TypeWNoOfBoltsList).EndInit();
            ((ISupportInitialize)this.SetoutBitMap).EndInit();
            ResumeLayout(false);
        }

        internal virtual AxAstComboTableControl AutoformDirList
        {
            get
            {
                return _AutoformDirList;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Unhooks the handler from the previous control before storing the new one and
                // hooks it to the new one, so replacing the control never leaves two live
                // subscriptions; a null value just detaches.
                EventHandler handler = AutoformDirList_SelChange;
                var withEventsField = _AutoformDirList;
                if (withEventsField != null)
                {
                    withEventsField.SelChange -= handler;
                }

                _AutoformDirList = value;
                withEventsField = _AutoformDirList;
                if (withEventsField != null)
                {
                    withEventsField.SelChange += handler;
                }
            }
        }

        internal virtual AxAstComboTableControl BoltArrangementList
        {
            get
            {
                return _BoltArrangementList;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Same detach-then-attach wiring as AutoformDirList, for the arrangement handler.
                EventHandler handler = BoltArrangementList_SelChange;
                var withEventsField = _BoltArrangementList;
                if (withEventsField != null)
                {
                    withEventsField.SelChange -= handler;
                }

                _BoltArrangementList = value;
                withEventsField = _BoltArrangementList;
                if (withEventsField != null)
                {
                    withEventsField.SelChange += handler;
                }
            }
        }

        internal virtual AxAstComboTableControl TypePBoltDiaList
        {
            get
            {
                return _TypePBoltDiaList;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Same detach-then-attach wiring, for the TypeP diameter handler.
                EventHandler handler = TypePBoltDiaList_SelChange;
                var withEventsField = _TypePBoltDiaList;
                if (withEventsField != null)
                {
                    withEventsField.SelChange -= handler;
                }

                _TypePBoltDiaList = value;
                withEventsField = _TypePBoltDiaList;
                if (withEventsField != null)
                {
                    withEventsField.SelChange += handler;
                }
            }
        }

        internal virtual AxAstComboTableControl TypePBoltCenList
        {
            get
            {
                return _TypePBoltCenList;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Same detach-then-attach wiring, for the TypeP centres handler.
                EventHandler handler = TypePBoltCenList_SelChange;
                var withEventsField = _TypePBoltCenList;
                if (withEventsField != null)
                {
                    withEventsField.SelChange -= handler;
                }

                _TypePBoltCenList = value;
                withEventsField = _TypePBoltCenList;
                if (withEventsField != null)
                {
                    withEventsField.SelChange += handler;
                }
            }
        }

        internal virtual AxAstComboTableControl TypeWNoOfBoltsList
        {
            get
            {
                return _TypeWNoOfBoltsList;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Same detach-then-attach wiring, for the TypeW bolt count handler.
                EventHandler handler = TypeWNoOfBoltsList_SelChange;
                var withEventsField = _TypeWNoOfBoltsList;
                if (withEventsField != null)
                {
                    withEventsField.SelChange -= handler;
                }

                _TypeWNoOfBoltsList = value;
                withEventsField = _TypeWNoOfBoltsList;
                if (withEventsField != null)
                {
                    withEventsField.SelChange += handler;
                }
            }
        }

        internal virtual AxAstControls SetoutBitMap
        {
            get
            {
                return _SetoutBitMap;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Unlike the list properties, this setter attaches no event handler, so the
                // control only displays.
                _SetoutBitMap = value;
            }
        }

        public AutoFormPage() : base()
        {
            // Cleared before InitializeComponent runs; creating the controls there goes through
            // the property setters, which hook every SelChange handler.
            m_IsInitialising = false;

            // This call is required by the Windows Form Designer.
            InitializeComponent();
        }

        public override ASRuleBase CurrentRule
        {
            get
            {
                return m_ThisRule;
            }
            set
            {
                // A null value is stored and leaves the lists untouched; a rule of another type
                // makes the cast throw.
                m_ThisRule = (TrimmerConnection)value;

                if (m_ThisRule != null)
                {
                    // Add database name to tables used, this is needed before SetTableSQL() is used
                    AutoformDirList.tableName = GeneralHelpers.AddAstorRulesDSNToTableName(AutoformDirList.tableName);
                    BoltArrangementList.tableName = GeneralHelpers.AddAstorRulesDSNToTableName(BoltArrangementList.tableName);
                    TypePBoltDiaList.tableName = GeneralHelpers.AddAstorRulesDSNToTableName(TypePBoltDiaList.tableName);
                    TypePBoltCenList.tableName = GeneralHelpers.AddAstorRulesDSNToTableName(TypePBoltCenList.tableName);
                    TypeWNoOfBoltsList.tableName = GeneralHelpers.AddAstorRulesDSNToTableName(TypeWNoOfBoltsList.tableName);

                    // Each list is preselected with the key the rule currently holds, so the page
                    // opens showing the saved choices.
                    AutoformDirList.stringKey = m_ThisRule.AutoFormDirection;
                    BoltArrangementList.stringKey = m_ThisRule.BoltArrangement;
                    TypePBoltDiaList.stringKey = m_ThisRule.TypePBoltDiameter;
                    TypePBoltCenList.stringKey = m_ThisRule.TypePBoltCentres;
                    TypeWNoOfBoltsList.stringKey = m_ThisRule.TypeWNumberOfBolts;

                    // Enabled states are only computed once the lists hold the rule's values.
                    UpdateDisplay();
                }
            }
        }

        public override void UpdateDisplay()
        {
            // Raised while the joint data is reloaded and the lists' enabled states are
            // recalculated.
            m_IsInitialising = true;
            ((IJoint)m_ThisRule.Joint).LoadData(m_ThisRule);
            string MemberType;
            bool ShowBoltOptions = false;

            // Determine if secondary member is light gauage
            MemberType = Strings.Left(Conversions.ToString(m_ThisRule["SecondaryMember"].Value), 6);

            // Only the first six characters of the secondary member name decide this; a name
            // shorter than six characters is used whole and leaves bolt options hidden.
            if (Operators.CompareString(MemberType, "MCON L", false) == 0)
            {
                // A name beginning exactly "MCON L" gives MemberType "MCON L" and turns bolt
                // options on; the comparison is binary, so "mcon l" does not match.
                ShowBoltOptions = true;
            }
            if (Operators.CompareString(MemberType, "MCON P", false) == 0)
            {
                // A name beginning "MCON P" keeps bolt options off; any other prefix has already
                // left them off.
                ShowBoltOptions = false;
            }

            if (ShowBoltOptions == false)
            {
                // With bolt options off, all five lists are disabled and the three checks below
                // leave them disabled.
                AutoformDirList.Enabled = false;
                TypePBoltCenList.Enabled = false;
                TypePBoltDiaList.Enabled = false;
                TypeWNoOfBoltsList.Enabled = false;
                BoltArrangementList.Enabled = false;
            }
            else
            {
                // Enabling all five is only a starting point; the checks below narrow the TypeP
                // and TypeW lists further.
                AutoformDirList.Enabled = true;
                TypePBoltCenList.Enabled = true;
                TypePBoltDiaList.Enabled = true;
                TypeWNoOfBoltsList.Enabled = true;
                BoltArrangementList.Enabled = true;
            }

            // For example, with bolt options on, BoltArrangement "TypeP" and UseCSKBoltMain false,
            // the flag term is 0 == 0 and the diameter list is enabled; with UseCSKBoltMain true
            // it is disabled.
            if (ShowBoltOptions & Operators.CompareString(m_ThisRule.BoltArrangement, "TypeP", false) == 0 & ((m_ThisRule.UseCSKBoltMain != false ? 1 : 0) == 0))
            {
                TypePBoltDiaList.Enabled = true;
            }
            else
            {
                TypePBoltDiaList.Enabled = false;
            }

            // Uses the same three conditions as the diameter list, so the two TypeP lists are
            // always enabled or disabled together.
            if (ShowBoltOptions & Operators.CompareString(m_ThisRule.BoltArrangement, "TypeP", false) == 0 & ((m_ThisRule.UseCSKBoltMain != false ? 1 : 0) == 0))
            {
                TypePBoltCenList.Enabled = true;
            }
            else
            {
                TypePBoltCenList.Enabled = false;
            }

            // Enabled only when bolt options are on, BoltArrangement is "TypeW" and UseCSKBoltMain
            // is false; so at most one of the TypeP and TypeW groups is usable at a time.
            if (ShowBoltOptions & Operators.CompareString(m_ThisRule.BoltArrangement, "TypeW", false) == 0 & ((m_ThisRule.UseCSKBoltMain != false ? 1 : 0) == 0))
            {
                TypeWNoOfBoltsList.Enabled = true;
            }
            else
            {
                TypeWNoOfBoltsList.Enabled = false;
            }
            // AutoformDirList and BoltArrangementList keep the state set by the bolt options check
            // alone.
            m_IsInitialising = false;
        }

        /// <summary>
        /// Order matters: the rule is updated first, then SaveData pushes it to the joint, then the
        /// construction is rebuilt from the saved data.
        /// </summary>
        private void AutoformDirList_SelChange(Object sender, EventArgs e)
        {
            try
            {
                m_ThisRule.AutoFormDirection = AutoformDirList.stringKey;
                ((IJoint)m_ThisRule.Joint).SaveData(m_ThisRule);
                ((IJoint)m_ThisRule.Joint).UpdateDrivenConstruction();
                // Reached only if every step succeeded, so an empty message replaces any earlier
                // error on this list.
                InvalidInputIndicator.SetError(AutoformDirList, "");
            }
            catch (Exception ex)
            {
                // Any exception from the rule, save or rebuild is shown against this list instead
                // of propagating; the rule keeps the new key even if a later step failed.
                InvalidInputIndicator.SetError(AutoformDirList, ex.Message);
            }
        }

        private void BoltArrangementList_SelChange(Object sender, EventArgs e)
        {
            try
            {
                // The arrangement decides which TypeP or TypeW lists are usable, so this handler
                // calls UpdateDisplay to refresh their enabled state.
                m_ThisRule.BoltArrangement = BoltArrangementList.stringKey;
                ((IJoint)m_ThisRule.Joint).SaveData(m_ThisRule);
                ((IJoint)m_ThisRule.Joint).UpdateDrivenConstruction();
                // UpdateDisplay also reloads the rule from the joint, so the lists reflect what
                // was saved.
                UpdateDisplay();
                InvalidInputIndicator.SetError(BoltArrangementList, "");
            }
            catch (Exception ex)
            {
                // On failure UpdateDisplay may not have run, leaving the enabled states as they
                // were.
                InvalidInputIndicator.SetError(BoltArrangementList, ex.Message);
            }
        }

        private void TypePBoltDiaList_SelChange(Object sender, EventArgs e)
        {
            try
            {
                // Same update, save and rebuild sequence as the direction handler, applied to the
                // TypeP bolt diameter.
                m_ThisRule.TypePBoltDiameter = TypePBoltDiaList.stringKey;
                ((IJoint)m_ThisRule.Joint).SaveData(m_ThisRule);
                ((IJoint)m_ThisRule.Joint).UpdateDrivenConstruction();
                InvalidInputIndicator.SetError(TypePBoltDiaList, "");
            }
            catch (Exception ex)
            {
                InvalidInputIndicator.SetError(TypePBoltDiaList, ex.Message);
            }
        }

        private void TypePBoltCenList_SelChange(Object sender, EventArgs e)
        {
            try
            {
                // Same sequence, applied to the TypeP bolt centres.
                m_ThisRule.TypePBoltCentres = TypePBoltCenList.stringKey;
                ((IJoint)m_ThisRule.Joint).SaveData(m_ThisRule);
                ((IJoint)m_ThisRule.Joint).UpdateDrivenConstruction();
                InvalidInputIndicator.SetError(TypePBoltCenList, "");
            }
            catch (Exception ex)
            {
                InvalidInputIndicator.SetError(TypePBoltCenList, ex.Message);
            }
        }

        private void TypeWNoOfBoltsList_SelChange(Object sender, EventArgs e)
        {
            try
            {
                // Same sequence, applied to the TypeW number of bolts.
                m_ThisRule.TypeWNumberOfBolts = TypeWNoOfBoltsList.stringKey;
                ((IJoint)m_ThisRule.Joint).SaveData(m_ThisRule);
                ((IJoint)m_ThisRule.Joint).UpdateDrivenConstruction();
                InvalidInputIndicator.SetError(TypeWNoOfBoltsList, "");
            }
            catch (Exception ex)
            {
                // The exception text is shown against this list so the failed choice is visible
                // where it was made.
                InvalidInputIndicator.SetError(TypeWNoOfBoltsList, ex.Message);
            }
        }
    }
}
