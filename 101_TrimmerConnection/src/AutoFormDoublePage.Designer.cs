using Microsoft.VisualBasic.CompilerServices;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace TrimmerConnection
{
    [DesignerGenerated()]
    public class AutoFormDoublePage : ASBaseLibrary.ASPropertyPageBase
    {

        // Control overrides dispose to clean up the component list.
        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        // Required by the Windows Form Designer
        private IContainer components;

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AutoFormDoublePage));
            this.TypeWNoOfBoltsDList = new AxASTCONTROLSLib.AxAstComboTableControl();
            this.TypePBoltCenDList = new AxASTCONTROLSLib.AxAstComboTableControl();
            this.TypePBoltDiaDList = new AxASTCONTROLSLib.AxAstComboTableControl();
            this.BoltArrangementDList = new AxASTCONTROLSLib.AxAstComboTableControl();
            this.AutoformDirDList = new AxASTCONTROLSLib.AxAstComboTableControl();
            this.SetoutBitMap = new AxASTCONTROLSLib.AxAstControls();
            ((System.ComponentModel.ISupportInitialize)(this.InvalidInputIndicator)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TypeWNoOfBoltsDList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TypePBoltCenDList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TypePBoltDiaDList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BoltArrangementDList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AutoformDirDList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SetoutBitMap)).BeginInit();
            this.SuspendLayout();
            // 
            // TypeWNoOfBoltsDList
            // 
            this.TypeWNoOfBoltsDList.Location = new System.Drawing.Point(12, 117);
            this.TypeWNoOfBoltsDList.Name = "TypeWNoOfBoltsDList";
            this.TypeWNoOfBoltsDList.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("TypeWNoOfBoltsDList.OcxState")));
            this.TypeWNoOfBoltsDList.Size = new System.Drawing.Size(252, 20);
            this.TypeWNoOfBoltsDList.TabIndex = 30;
            // 
            // TypePBoltCenDList
            // 
            this.TypePBoltCenDList.Location = new System.Drawing.Point(12, 91);
            this.TypePBoltCenDList.Name = "TypePBoltCenDList";
            this.TypePBoltCenDList.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("TypePBoltCenDList.OcxState")));
            this.TypePBoltCenDList.Size = new System.Drawing.Size(252, 20);
            this.TypePBoltCenDList.TabIndex = 29;
            // 
            // TypePBoltDiaDList
            // 
            this.TypePBoltDiaDList.Location = new System.Drawing.Point(12, 64);
            this.TypePBoltDiaDList.Name = "TypePBoltDiaDList";
            this.TypePBoltDiaDList.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("TypePBoltDiaDList.OcxState")));
            this.TypePBoltDiaDList.Size = new System.Drawing.Size(252, 20);
            this.TypePBoltDiaDList.TabIndex = 28;
            // 
            // BoltArrangementDList
            // 
            this.BoltArrangementDList.Location = new System.Drawing.Point(12, 38);
            this.BoltArrangementDList.Name = "BoltArrangementDList";
            this.BoltArrangementDList.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("BoltArrangementDList.OcxState")));
            this.BoltArrangementDList.Size = new System.Drawing.Size(252, 20);
            this.BoltArrangementDList.TabIndex = 27;
            // 
            // AutoformDirDList
            // 
            this.AutoformDirDList.Location = new System.Drawing.Point(12, 12);
            this.AutoformDirDList.Name = "AutoformDirDList";
            this.AutoformDirDList.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("AutoformDirDList.OcxState")));
            this.AutoformDirDList.Size = new System.Drawing.Size(252, 20);
            this.AutoformDirDList.TabIndex = 26;
            // 
            // SetoutBitMap
            // 
            this.SetoutBitMap.Location = new System.Drawing.Point(290, 9);
            this.SetoutBitMap.Name = "SetoutBitMap";
            this.SetoutBitMap.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("SetoutBitMap.OcxState")));
            this.SetoutBitMap.Size = new System.Drawing.Size(215, 211);
            this.SetoutBitMap.TabIndex = 31;
            // 
            // AutoFormDoublePage
            // 
            this.ClientSize = new System.Drawing.Size(517, 229);
            this.Controls.Add(this.SetoutBitMap);
            this.Controls.Add(this.TypeWNoOfBoltsDList);
            this.Controls.Add(this.TypePBoltCenDList);
            this.Controls.Add(this.TypePBoltDiaDList);
            this.Controls.Add(this.BoltArrangementDList);
            this.Controls.Add(this.AutoformDirDList);
            this.Name = "AutoFormDoublePage";
            ((System.ComponentModel.ISupportInitialize)(this.InvalidInputIndicator)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TypeWNoOfBoltsDList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TypePBoltCenDList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TypePBoltDiaDList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BoltArrangementDList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AutoformDirDList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SetoutBitMap)).EndInit();
            this.ResumeLayout(false);
        }

        private AxASTCONTROLSLib.AxAstComboTableControl withEventsField_TypeWNoOfBoltsDList;

        internal virtual AxASTCONTROLSLib.AxAstComboTableControl TypeWNoOfBoltsDList
        {
            get
            {
                return withEventsField_TypeWNoOfBoltsDList;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var eventHandler = new EventHandler(TypeWNoOfBoltsDList_SelChange);
                var axAstComboTableControl = withEventsField_TypeWNoOfBoltsDList;
                if (axAstComboTableControl != null)
                {
                    axAstComboTableControl.SelChange -= eventHandler;
                }
                withEventsField_TypeWNoOfBoltsDList = value;
                axAstComboTableControl = withEventsField_TypeWNoOfBoltsDList;
                if (axAstComboTableControl != null)
                {
                    axAstComboTableControl.SelChange += eventHandler;
                }
            }
        }

        private AxASTCONTROLSLib.AxAstComboTableControl withEventsField_TypePBoltCenDList;

        internal virtual AxASTCONTROLSLib.AxAstComboTableControl TypePBoltCenDList
        {
            get
            {
                return withEventsField_TypePBoltCenDList;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var eventHandler = new EventHandler(TypePBoltCenDList_SelChange);
                var axAstComboTableControl = withEventsField_TypePBoltCenDList;
                if (axAstComboTableControl != null)
                {
                    axAstComboTableControl.SelChange -= eventHandler;
                }
                withEventsField_TypePBoltCenDList = value;
                axAstComboTableControl = withEventsField_TypePBoltCenDList;
                if (axAstComboTableControl != null)
                {
                    axAstComboTableControl.SelChange += eventHandler;
                }
            }
        }

        private AxASTCONTROLSLib.AxAstComboTableControl withEventsField_TypePBoltDiaDList;

        internal virtual AxASTCONTROLSLib.AxAstComboTableControl TypePBoltDiaDList
        {
            get
            {
                return withEventsField_TypePBoltDiaDList;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var eventHandler = new EventHandler(TypePBoltDiaDList_SelChange);
                var axAstComboTableControl = withEventsField_TypePBoltDiaDList;
                if (axAstComboTableControl != null)
                {
                    axAstComboTableControl.SelChange -= eventHandler;
                }
                withEventsField_TypePBoltDiaDList = value;
                axAstComboTableControl = withEventsField_TypePBoltDiaDList;
                if (axAstComboTableControl != null)
                {
                    axAstComboTableControl.SelChange += eventHandler;
                }
            }
        }

        private AxASTCONTROLSLib.AxAstComboTableControl withEventsField_BoltArrangementDList;

        internal virtual AxASTCONTROLSLib.AxAstComboTableControl BoltArrangementDList
        {
            get
            {
                return withEventsField_BoltArrangementDList;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var eventHandler = new EventHandler(BoltArrangementDList_SelChange);
                var axAstComboTableControl = withEventsField_BoltArrangementDList;
                if (axAstComboTableControl != null)
                {
                    axAstComboTableControl.SelChange -= eventHandler;
                }
                withEventsField_BoltArrangementDList = value;
                axAstComboTableControl = withEventsField_BoltArrangementDList;
                if (axAstComboTableControl != null)
                {
                    axAstComboTableControl.SelChange += eventHandler;
                }
            }
        }

        private AxASTCONTROLSLib.AxAstComboTableControl withEventsField_AutoformDirDList;

        internal virtual AxASTCONTROLSLib.AxAstComboTableControl AutoformDirDList
        {
            get
            {
                return withEventsField_AutoformDirDList;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var eventHandler = new EventHandler(AutoformDirDList_SelChange);
                var axAstComboTableControl = withEventsField_AutoformDirDList;
                if (axAstComboTableControl != null)
                {
                    axAstComboTableControl.SelChange -= eventHandler;
                }
                withEventsField_AutoformDirDList = value;
                axAstComboTableControl = withEventsField_AutoformDirDList;
                if (axAstComboTableControl != null)
                {
                    axAstComboTableControl.SelChange += eventHandler;
                }
            }
        }

        private AxASTCONTROLSLib.AxAstControls withEventsField_SetoutBitMap;

        internal virtual AxASTCONTROLSLib.AxAstControls SetoutBitMap
        {
            get
            {
                return withEventsField_SetoutBitMap;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                withEventsField_SetoutBitMap = value;
            }
        }

        private bool m_IsInitialising;
        public AutoFormDoublePage() : base()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            // Add any initialization after the InitializeComponent() call
            m_IsInitialising = false;
        }

        private TrimmerConnectionDouble m_ThisRule;

        public override ASBaseLibrary.ASRuleBase CurrentRule
        {
            get
            {
                return m_ThisRule;
            }

            set
            {
                m_ThisRule = (TrimmerConnectionDouble)value;
                if (m_ThisRule != null)
                {
                    TypeWNoOfBoltsDList.tableName = ASBaseLibrary.GeneralHelpers.AddAstorRulesDSNToTableName(TypeWNoOfBoltsDList.tableName);
                    TypePBoltCenDList.tableName = ASBaseLibrary.GeneralHelpers.AddAstorRulesDSNToTableName(TypePBoltCenDList.tableName);
                    TypePBoltDiaDList.tableName = ASBaseLibrary.GeneralHelpers.AddAstorRulesDSNToTableName(TypePBoltDiaDList.tableName);
                    BoltArrangementDList.tableName = ASBaseLibrary.GeneralHelpers.AddAstorRulesDSNToTableName(BoltArrangementDList.tableName);
                    AutoformDirDList.tableName = ASBaseLibrary.GeneralHelpers.AddAstorRulesDSNToTableName(AutoformDirDList.tableName);
                    AutoformDirDList.stringKey = m_ThisRule.AutoFormDirection;
                    BoltArrangementDList.stringKey = m_ThisRule.BoltArrangement;
                    TypePBoltDiaDList.stringKey = m_ThisRule.TypePBoltDiameter;
                    TypePBoltCenDList.stringKey = m_ThisRule.TypePBoltCentres;
                    TypeWNoOfBoltsDList.stringKey = m_ThisRule.TypeWNumberOfBolts;
                    UpdateDisplay();
                }
            }
        }

        public override void UpdateDisplay()
        {
            m_IsInitialising = true;
            m_ThisRule.Joint.LoadData(m_ThisRule);
            AutoformDirDList.Enabled = false;
            BoltArrangementDList.Enabled = false;
            TypePBoltDiaDList.Enabled = false;
            TypePBoltCenDList.Enabled = false;
            TypeWNoOfBoltsDList.Enabled = false;
            AutoformDirDList.Enabled = false;
            m_IsInitialising = false;
        }
        // Leave a message describing the cause of the invalid field

        private void AutoformDirDList_SelChange(object sender, EventArgs e)
        {
            try
            {
                m_ThisRule.AutoFormDirection = AutoformDirDList.stringKey;
                m_ThisRule.Joint.SaveData(m_ThisRule);
                m_ThisRule.Joint.UpdateDrivenConstruction();
                InvalidInputIndicator.SetError(AutoformDirDList, "");
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception e1 = ex;
                {
                    InvalidInputIndicator.SetError(AutoformDirDList, e1.Message);
                }
                ProjectData.ClearProjectError();
            }
        }

        private void BoltArrangementDList_SelChange(object sender, EventArgs e)
        {
            try
            {
                m_ThisRule.BoltArrangement = BoltArrangementDList.stringKey;
                m_ThisRule.Joint.SaveData(m_ThisRule);
                m_ThisRule.Joint.UpdateDrivenConstruction();
                InvalidInputIndicator.SetError(BoltArrangementDList, "");
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception e1 = ex;
                {
                    InvalidInputIndicator.SetError(BoltArrangementDList, e1.Message);
                }
                ProjectData.ClearProjectError();
            }
        }

        private void TypePBoltDiaDList_SelChange(object sender, EventArgs e)
        {
            try
            {
                m_ThisRule.TypePBoltDiameter = TypePBoltDiaDList.stringKey;
                m_ThisRule.Joint.SaveData(m_ThisRule);
                m_ThisRule.Joint.UpdateDrivenConstruction();
                InvalidInputIndicator.SetError(TypePBoltDiaDList, "");
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception e1 = ex;
                {
                    InvalidInputIndicator.SetError(TypePBoltDiaDList, e1.Message);
                }
                ProjectData.ClearProjectError();
            }
        }

        private void TypePBoltCenDList_SelChange(object sender, EventArgs e)
        {
            try
            {
                m_ThisRule.TypePBoltCentres = TypePBoltCenDList.stringKey;
                m_ThisRule.Joint.SaveData(m_ThisRule);
                m_ThisRule.Joint.UpdateDrivenConstruction();
                InvalidInputIndicator.SetError(TypePBoltCenDList, "");
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception e1 = ex;
                {
                    InvalidInputIndicator.SetError(TypePBoltCenDList, e1.Message);
                }
                ProjectData.ClearProjectError();
            }
        }

        private void TypeWNoOfBoltsDList_SelChange(object sender, EventArgs e)
        {
            try
            {
                m_ThisRule.TypeWNumberOfBolts = TypeWNoOfBoltsDList.stringKey;
                m_ThisRule.Joint.SaveData(m_ThisRule);
                m_ThisRule.Joint.UpdateDrivenConstruction();
                InvalidInputIndicator.SetError(TypeWNoOfBoltsDList, "");
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception e1 = ex;
                {
                    InvalidInputIndicator.SetError(TypeWNoOfBoltsDList, e1.Message);
                }
                ProjectData.ClearProjectError();
            }
        }
    }
}
