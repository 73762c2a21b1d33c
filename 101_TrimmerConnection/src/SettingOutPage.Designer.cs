using System;
using Microsoft.VisualBasic.CompilerServices;
using TrimmerConnection;

namespace TrimmerConnection
{
	[DesignerGenerated]
	public class SettingOutPage : ASBaseLibrary.ASPropertyPageBase
	{
		private System.ComponentModel.IContainer components;
		private AxASTCONTROLSLib.AxAstComboTableControl _SecEndSetoutList;
		internal virtual AxASTCONTROLSLib.AxAstComboTableControl SecEndSetoutList
		{
			get
			{
				return _SecEndSetoutList;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value2 = SecEndSetoutList_SelChange;
				AxASTCONTROLSLib.AxAstComboTableControl axAstComboTableControl = _SecEndSetoutList;
				if (axAstComboTableControl != null)
				{
					axAstComboTableControl.SelChange -= value2;
				}
				_SecEndSetoutList = value;
				axAstComboTableControl = _SecEndSetoutList;
				if (axAstComboTableControl != null)
				{
					axAstComboTableControl.SelChange += value2;
				}
			}
		}

		private AxASTCONTROLSLib.AxAstUnitControl _ClearanceText;
		internal virtual AxASTCONTROLSLib.AxAstUnitControl ClearanceText
		{
			get
			{
				return _ClearanceText;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value2 = ClearanceText_ValueChanged;
				AxASTCONTROLSLib.AxAstUnitControl axAstUnitControl = _ClearanceText;
				if (axAstUnitControl != null)
				{
					axAstUnitControl.ValueChanged -= value2;
				}
				_ClearanceText = value;
				axAstUnitControl = _ClearanceText;
				if (axAstUnitControl != null)
				{
					axAstUnitControl.ValueChanged += value2;
				}
			}
		}

		private AxASTCONTROLSLib.AxAstUnitControl _EndDistanceText;
		internal virtual AxASTCONTROLSLib.AxAstUnitControl EndDistanceText
		{
			get
			{
				return _EndDistanceText;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value2 = EndDistanceText_ValueChanged;
				AxASTCONTROLSLib.AxAstUnitControl axAstUnitControl = _EndDistanceText;
				if (axAstUnitControl != null)
				{
					axAstUnitControl.ValueChanged -= value2;
				}
				_EndDistanceText = value;
				axAstUnitControl = _EndDistanceText;
				if (axAstUnitControl != null)
				{
					axAstUnitControl.ValueChanged += value2;
				}
			}
		}

		private AxASTCONTROLSLib.AxAstCheckBoxControl _UseCSKMainCheck;
		internal virtual AxASTCONTROLSLib.AxAstCheckBoxControl UseCSKMainCheck
		{
			get
			{
				return _UseCSKMainCheck;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value2 = UseCSKMainCheck_ClickEvent;
				AxASTCONTROLSLib.AxAstCheckBoxControl axAstCheckBoxControl = _UseCSKMainCheck;
				if (axAstCheckBoxControl != null)
				{
					axAstCheckBoxControl.ClickEvent -= value2;
				}
				_UseCSKMainCheck = value;
				axAstCheckBoxControl = _UseCSKMainCheck;
				if (axAstCheckBoxControl != null)
				{
					axAstCheckBoxControl.ClickEvent += value2;
				}
			}
		}

		private AxASTCONTROLSLib.AxAstCheckBoxControl _UseCSKSecCheck;
		internal virtual AxASTCONTROLSLib.AxAstCheckBoxControl UseCSKSecCheck
		{
			get
			{
				return _UseCSKSecCheck;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value2 = UseCSKSecCheck_ClickEvent;
				AxASTCONTROLSLib.AxAstCheckBoxControl axAstCheckBoxControl = _UseCSKSecCheck;
				if (axAstCheckBoxControl != null)
				{
					axAstCheckBoxControl.ClickEvent -= value2;
				}
				_UseCSKSecCheck = value;
				axAstCheckBoxControl = _UseCSKSecCheck;
				if (axAstCheckBoxControl != null)
				{
					axAstCheckBoxControl.ClickEvent += value2;
				}
			}
		}

		private AxASTCONTROLSLib.AxAstControls _SetoutBitMap;
		internal virtual AxASTCONTROLSLib.AxAstControls SetoutBitMap
		{
			get
			{
				return _SetoutBitMap;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				_SetoutBitMap = value;
			}
		}

		private bool m_IsInitialising;
		private TrimmerConnection m_ThisRule;
		public override ASBaseLibrary.ASRuleBase CurrentRule
		{
			get
			{
				return m_ThisRule;
			}
			set
			{
				m_ThisRule = (TrimmerConnection)value;
				if (m_ThisRule != null)
				{
					SecEndSetoutList.tableName = ASBaseLibrary.GeneralHelpers.AddAstorRulesDSNToTableName(SecEndSetoutList.tableName);
					UpdateDisplay();
				}
			}
		}

		public SettingOutPage()
		{
			m_IsInitialising = false;
			InitializeComponent();
		}

		[System.Diagnostics.DebuggerNonUserCode]
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		public override void UpdateDisplay()
		{
			m_IsInitialising = true;
			((AstSTEELAUTOMATIONLib.IJoint)m_ThisRule.Joint).LoadData((AstSTEELAUTOMATIONLib.IRule)(object)m_ThisRule);
			SecEndSetoutList.stringKey = m_ThisRule.SecEndSetout;
			ClearanceText.DoubleValue = m_ThisRule.Clearance;
			EndDistanceText.DoubleValue = m_ThisRule.EndDistance;
			UseCSKMainCheck.Value = m_ThisRule.UseCSKBoltMain;
			UseCSKSecCheck.Value = m_ThisRule.UseCSKBoltSec;
			UseRCR_Check.Value = m_ThisRule.UseRCR;
			BoltInvertMain_Check.Value = m_ThisRule.BoltInvertMain;
			BoltInvertSec_Check.Value = m_ThisRule.BoltInvertSec;
			SwapCleatCheck.Value = m_ThisRule.SwapCleatSide;
			if (m_ThisRule.WCPExist)
			{
				SecEndSetoutList.Enabled = false;
			}
			else
			{
				SecEndSetoutList.Enabled = true;
			}
			if (Operators.CompareString(m_ThisRule.SecEndSetout, "Enddiststd", false) == 0)
			{
				EndDistanceText.Enabled = false;
				ClearanceText.Enabled = false;
			}
			if (SecEndSetoutList.Enabled && Operators.CompareString(m_ThisRule.SecEndSetout, "EnddistNonStd", false) == 0)
			{
				ClearanceText.Enabled = false;
				EndDistanceText.Enabled = true;
			}
			if (SecEndSetoutList.Enabled && Operators.CompareString(m_ThisRule.SecEndSetout, "Clearance", false) == 0)
			{
				ClearanceText.Enabled = true;
				EndDistanceText.Enabled = false;
			}
			if (CleatMatch.CskMainExist)
			{
				UseCSKMainCheck.Enabled = true;
			}
			else
			{
				UseCSKMainCheck.Enabled = false;
			}
			if (CleatMatch.CskSecExist)
			{
				if (m_ThisRule.SwapCleatSide)
				{
					UseCSKSecCheck.Enabled = false;
				}
				else
				{
					UseCSKSecCheck.Enabled = true;
				}
			}
			else
			{
				UseCSKSecCheck.Enabled = false;
			}
			if (m_ThisRule.MetsecExist && m_ThisRule.StandardCleat)
			{
				UseRCR_Check.Enabled = true;
			}
			else
			{
				UseRCR_Check.Enabled = false;
			}
			if (m_ThisRule.UseRCR)
			{
				UseCSKSecCheck.Enabled = false;
			}
			if (m_ThisRule.WCPExist)
			{
				UseCSKSecCheck.Enabled = false;
			}
			if (m_ThisRule.UseCSKBoltMain)
			{
				BoltInvertMain_Check.Enabled = false;
			}
			else
			{
				BoltInvertMain_Check.Enabled = true;
			}
			if (m_ThisRule.UseCSKBoltSec)
			{
				BoltInvertSec_Check.Enabled = false;
			}
			else
			{
				BoltInvertSec_Check.Enabled = true;
			}
			m_IsInitialising = false;
		}

		[System.Diagnostics.DebuggerStepThrough]
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingOutPage));
			this.SecEndSetoutList = new AxASTCONTROLSLib.AxAstComboTableControl();
			this.ClearanceText = new AxASTCONTROLSLib.AxAstUnitControl();
			this.EndDistanceText = new AxASTCONTROLSLib.AxAstUnitControl();
			this.UseCSKMainCheck = new AxASTCONTROLSLib.AxAstCheckBoxControl();
			this.UseCSKSecCheck = new AxASTCONTROLSLib.AxAstCheckBoxControl();
			this.SetoutBitMap = new AxASTCONTROLSLib.AxAstControls();
			this.UseRCR_Check = new AxASTCONTROLSLib.AxAstCheckBoxControl();
			this.BoltInvertMain_Check = new AxASTCONTROLSLib.AxAstCheckBoxControl();
			this.BoltInvertSec_Check = new AxASTCONTROLSLib.AxAstCheckBoxControl();
			this.SwapCleatCheck = new AxASTCONTROLSLib.AxAstCheckBoxControl();
			((System.ComponentModel.ISupportInitialize)this.InvalidInputIndicator).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.SecEndSetoutList).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.ClearanceText).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.EndDistanceText).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.UseCSKMainCheck).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.UseCSKSecCheck).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.SetoutBitMap).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.UseRCR_Check).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.BoltInvertMain_Check).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.BoltInvertSec_Check).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.SwapCleatCheck).BeginInit();
			this.SuspendLayout();
			this.SecEndSetoutList.Location = new System.Drawing.Point(12, 5);
			this.SecEndSetoutList.Name = "SecEndSetoutList";
			this.SecEndSetoutList.OcxState = (System.Windows.Forms.AxHost.State)resources.GetObject("SecEndSetoutList.OcxState");
			this.SecEndSetoutList.Size = new System.Drawing.Size(259, 20);
			this.SecEndSetoutList.TabIndex = 15;
			this.ClearanceText.Location = new System.Drawing.Point(12, 30);
			this.ClearanceText.Name = "ClearanceText";
			this.ClearanceText.OcxState = (System.Windows.Forms.AxHost.State)resources.GetObject("ClearanceText.OcxState");
			this.ClearanceText.Size = new System.Drawing.Size(242, 20);
			this.ClearanceText.TabIndex = 16;
			this.EndDistanceText.Location = new System.Drawing.Point(12, 55);
			this.EndDistanceText.Name = "EndDistanceText";
			this.EndDistanceText.OcxState = (System.Windows.Forms.AxHost.State)resources.GetObject("EndDistanceText.OcxState");
			this.EndDistanceText.Size = new System.Drawing.Size(242, 20);
			this.EndDistanceText.TabIndex = 17;
			this.UseCSKMainCheck.Location = new System.Drawing.Point(12, 80);
			this.UseCSKMainCheck.Name = "UseCSKMainCheck";
			this.UseCSKMainCheck.OcxState = (System.Windows.Forms.AxHost.State)resources.GetObject("UseCSKMainCheck.OcxState");
			this.UseCSKMainCheck.Size = new System.Drawing.Size(169, 20);
			this.UseCSKMainCheck.TabIndex = 18;
			this.UseCSKSecCheck.Location = new System.Drawing.Point(12, 105);
			this.UseCSKSecCheck.Name = "UseCSKSecCheck";
			this.UseCSKSecCheck.OcxState = (System.Windows.Forms.AxHost.State)resources.GetObject("UseCSKSecCheck.OcxState");
			this.UseCSKSecCheck.Size = new System.Drawing.Size(169, 20);
			this.UseCSKSecCheck.TabIndex = 19;
			this.SetoutBitMap.Location = new System.Drawing.Point(290, 6);
			this.SetoutBitMap.Name = "SetoutBitMap";
			this.SetoutBitMap.OcxState = (System.Windows.Forms.AxHost.State)resources.GetObject("SetoutBitMap.OcxState");
			this.SetoutBitMap.Size = new System.Drawing.Size(215, 211);
			this.SetoutBitMap.TabIndex = 20;
			this.UseRCR_Check.Location = new System.Drawing.Point(12, 130);
			this.UseRCR_Check.Name = "UseRCR_Check";
			this.UseRCR_Check.OcxState = (System.Windows.Forms.AxHost.State)resources.GetObject("UseRCR_Check.OcxState");
			this.UseRCR_Check.Size = new System.Drawing.Size(169, 20);
			this.UseRCR_Check.TabIndex = 21;
			this.BoltInvertMain_Check.Location = new System.Drawing.Point(12, 155);
			this.BoltInvertMain_Check.Name = "BoltInvertMain_Check";
			this.BoltInvertMain_Check.OcxState = (System.Windows.Forms.AxHost.State)resources.GetObject("BoltInvertMain_Check.OcxState");
			this.BoltInvertMain_Check.Size = new System.Drawing.Size(169, 20);
			this.BoltInvertMain_Check.TabIndex = 22;
			this.BoltInvertSec_Check.Location = new System.Drawing.Point(12, 180);
			this.BoltInvertSec_Check.Name = "BoltInvertSec_Check";
			this.BoltInvertSec_Check.OcxState = (System.Windows.Forms.AxHost.State)resources.GetObject("BoltInvertSec_Check.OcxState");
			this.BoltInvertSec_Check.Size = new System.Drawing.Size(169, 20);
			this.BoltInvertSec_Check.TabIndex = 23;
			this.SwapCleatCheck.Location = new System.Drawing.Point(12, 205);
			this.SwapCleatCheck.Name = "SwapCleatCheck";
			this.SwapCleatCheck.OcxState = (System.Windows.Forms.AxHost.State)resources.GetObject("SwapCleatCheck.OcxState");
			this.SwapCleatCheck.Size = new System.Drawing.Size(169, 20);
			this.SwapCleatCheck.TabIndex = 39;
			this.ClientSize = new System.Drawing.Size(517, 229);
			this.Controls.Add(this.SwapCleatCheck);
			this.Controls.Add(this.BoltInvertSec_Check);
			this.Controls.Add(this.BoltInvertMain_Check);
			this.Controls.Add(this.UseRCR_Check);
			this.Controls.Add(this.SetoutBitMap);
			this.Controls.Add(this.UseCSKSecCheck);
			this.Controls.Add(this.UseCSKMainCheck);
			this.Controls.Add(this.EndDistanceText);
			this.Controls.Add(this.ClearanceText);
			this.Controls.Add(this.SecEndSetoutList);
			this.Name = "SettingOutPage";
			((System.ComponentModel.ISupportInitialize)this.InvalidInputIndicator).EndInit();
			((System.ComponentModel.ISupportInitialize)this.SecEndSetoutList).EndInit();
			((System.ComponentModel.ISupportInitialize)this.ClearanceText).EndInit();
			((System.ComponentModel.ISupportInitialize)this.EndDistanceText).EndInit();
			((System.ComponentModel.ISupportInitialize)this.UseCSKMainCheck).EndInit();
			((System.ComponentModel.ISupportInitialize)this.UseCSKSecCheck).EndInit();
			((System.ComponentModel.ISupportInitialize)this.SetoutBitMap).EndInit();
			((System.ComponentModel.ISupportInitialize)this.UseRCR_Check).EndInit();
			((System.ComponentModel.ISupportInitialize)this.BoltInvertMain_Check).EndInit();
			((System.ComponentModel.ISupportInitialize)this.BoltInvertSec_Check).EndInit();
			((System.ComponentModel.ISupportInitialize)this.SwapCleatCheck).EndInit();
			this.ResumeLayout(false);
		}

		private void SecEndSetoutList_SelChange(object sender, EventArgs e)
		{
			try
			{
				m_ThisRule.SecEndSetout = SecEndSetoutList.stringKey;
				((AstSTEELAUTOMATIONLib.IJoint)m_ThisRule.Joint).SaveData((AstSTEELAUTOMATIONLib.IRule)(object)m_ThisRule);
				((AstSTEELAUTOMATIONLib.IJoint)m_ThisRule.Joint).UpdateDrivenConstruction();
				InvalidInputIndicator.SetError(SecEndSetoutList, "");
			}
			catch (Exception val)
			{
				ProjectData.SetProjectError(val);
				Exception ex = val;
				InvalidInputIndicator.SetError(SecEndSetoutList, ex.Message);
				ProjectData.ClearProjectError();
			}
		}

		private void ClearanceText_ValueChanged(object sender, EventArgs e)
		{
			try
			{
				m_ThisRule.Clearance = checked((int)Math.Round(ClearanceText.DoubleValue));
				((AstSTEELAUTOMATIONLib.IJoint)m_ThisRule.Joint).SaveData((AstSTEELAUTOMATIONLib.IRule)(object)m_ThisRule);
				((AstSTEELAUTOMATIONLib.IJoint)m_ThisRule.Joint).UpdateDrivenConstruction();
				InvalidInputIndicator.SetError(ClearanceText, "");
			}
			catch (Exception val)
			{
				ProjectData.SetProjectError(val);
				Exception ex = val;
				InvalidInputIndicator.SetError(ClearanceText, ex.Message);
				ProjectData.ClearProjectError();
			}
		}

		private void EndDistanceText_ValueChanged(object sender, EventArgs e)
		{
			try
			{
				m_ThisRule.EndDistance = checked((int)Math.Round(EndDistanceText.DoubleValue));
				((AstSTEELAUTOMATIONLib.IJoint)m_ThisRule.Joint).SaveData((AstSTEELAUTOMATIONLib.IRule)(object)m_ThisRule);
				((AstSTEELAUTOMATIONLib.IJoint)m_ThisRule.Joint).UpdateDrivenConstruction();
				InvalidInputIndicator.SetError(EndDistanceText, "");
			}
			catch (Exception val)
			{
				ProjectData.SetProjectError(val);
				Exception ex = val;
				InvalidInputIndicator.SetError(EndDistanceText, ex.Message);
				ProjectData.ClearProjectError();
			}
		}

		private void UseCSKMainCheck_ClickEvent(object sender, EventArgs e)
		{
			try
			{
				if (UseCSKMainCheck.Value)
				{
					m_ThisRule.UseCSKBoltMain = true;
				}
				else
				{
					m_ThisRule.UseCSKBoltMain = false;
				}
				((AstSTEELAUTOMATIONLib.IJoint)m_ThisRule.Joint).SaveData((AstSTEELAUTOMATIONLib.IRule)(object)m_ThisRule);
				((AstSTEELAUTOMATIONLib.IJoint)m_ThisRule.Joint).UpdateDrivenConstruction();
				InvalidInputIndicator.SetError(UseCSKMainCheck, "");
			}
			catch (Exception val)
			{
				ProjectData.SetProjectError(val);
				Exception ex = val;
				InvalidInputIndicator.SetError(UseCSKMainCheck, ex.Message);
				ProjectData.ClearProjectError();
			}
		}

		private void UseCSKSecCheck_ClickEvent(object sender, EventArgs e)
		{
			try
			{
				if (UseCSKSecCheck.Value)
				{
					m_ThisRule.UseCSKBoltSec = true;
				}
				else
				{
					m_ThisRule.UseCSKBoltSec = false;
				}
				((AstSTEELAUTOMATIONLib.IJoint)m_ThisRule.Joint).SaveData((AstSTEELAUTOMATIONLib.IRule)(object)m_ThisRule);
				((AstSTEELAUTOMATIONLib.IJoint)m_ThisRule.Joint).UpdateDrivenConstruction();
				InvalidInputIndicator.SetError(UseCSKSecCheck, "");
			}
			catch (Exception val)
			{
				ProjectData.SetProjectError(val);
				Exception ex = val;
				InvalidInputIndicator.SetError(UseCSKSecCheck, ex.Message);
				ProjectData.ClearProjectError();
			}
		}

		private AxASTCONTROLSLib.AxAstCheckBoxControl _UseRCR_Check;
		internal virtual AxASTCONTROLSLib.AxAstCheckBoxControl UseRCR_Check
		{
			get
			{
				return _UseRCR_Check;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value2 = UseRCR_Check_ClickEvent;
				AxASTCONTROLSLib.AxAstCheckBoxControl axAstCheckBoxControl = _UseRCR_Check;
				if (axAstCheckBoxControl != null)
				{
					axAstCheckBoxControl.ClickEvent -= value2;
				}
				_UseRCR_Check = value;
				axAstCheckBoxControl = _UseRCR_Check;
				if (axAstCheckBoxControl != null)
				{
					axAstCheckBoxControl.ClickEvent += value2;
				}
			}
		}

		private void UseRCR_Check_ClickEvent(object sender, EventArgs e)
		{
			try
			{
				if (UseRCR_Check.Value)
				{
					m_ThisRule.UseRCR = true;
				}
				else
				{
					m_ThisRule.UseRCR = false;
				}
				((AstSTEELAUTOMATIONLib.IJoint)m_ThisRule.Joint).SaveData((AstSTEELAUTOMATIONLib.IRule)(object)m_ThisRule);
				((AstSTEELAUTOMATIONLib.IJoint)m_ThisRule.Joint).UpdateDrivenConstruction();
				InvalidInputIndicator.SetError(UseRCR_Check, "");
			}
			catch (Exception val)
			{
				ProjectData.SetProjectError(val);
				Exception ex = val;
				InvalidInputIndicator.SetError(UseRCR_Check, ex.Message);
				ProjectData.ClearProjectError();
			}
		}

		private AxASTCONTROLSLib.AxAstCheckBoxControl _BoltInvertMain_Check;
		internal virtual AxASTCONTROLSLib.AxAstCheckBoxControl BoltInvertMain_Check
		{
			get
			{
				return _BoltInvertMain_Check;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value2 = BoltInvertMain_Check_ClickEvent;
				AxASTCONTROLSLib.AxAstCheckBoxControl axAstCheckBoxControl = _BoltInvertMain_Check;
				if (axAstCheckBoxControl != null)
				{
					axAstCheckBoxControl.ClickEvent -= value2;
				}
				_BoltInvertMain_Check = value;
				axAstCheckBoxControl = _BoltInvertMain_Check;
				if (axAstCheckBoxControl != null)
				{
					axAstCheckBoxControl.ClickEvent += value2;
				}
			}
		}

		private AxASTCONTROLSLib.AxAstCheckBoxControl _BoltInvertSec_Check;
		internal virtual AxASTCONTROLSLib.AxAstCheckBoxControl BoltInvertSec_Check
		{
			get
			{
				return _BoltInvertSec_Check;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value2 = BoltInvertSec_Check_ClickEvent;
				AxASTCONTROLSLib.AxAstCheckBoxControl axAstCheckBoxControl = _BoltInvertSec_Check;
				if (axAstCheckBoxControl != null)
				{
					axAstCheckBoxControl.ClickEvent -= value2;
				}
				_BoltInvertSec_Check = value;
				axAstCheckBoxControl = _BoltInvertSec_Check;
				if (axAstCheckBoxControl != null)
				{
					axAstCheckBoxControl.ClickEvent += value2;
				}
			}
		}

		private void BoltInvertMain_Check_ClickEvent(object sender, EventArgs e)
		{
			try
			{
				if (BoltInvertMain_Check.Value)
				{
					m_ThisRule.BoltInvertMain = true;
				}
				else
				{
					m_ThisRule.BoltInvertMain = false;
				}
				((AstSTEELAUTOMATIONLib.IJoint)m_ThisRule.Joint).SaveData((AstSTEELAUTOMATIONLib.IRule)(object)m_ThisRule);
				((AstSTEELAUTOMATIONLib.IJoint)m_ThisRule.Joint).UpdateDrivenConstruction();
				InvalidInputIndicator.SetError(BoltInvertMain_Check, "");
			}
			catch (Exception val)
			{
				ProjectData.SetProjectError(val);
				Exception ex = val;
				InvalidInputIndicator.SetError(BoltInvertMain_Check, ex.Message);
				ProjectData.ClearProjectError();
			}
		}

		private void BoltInvertSec_Check_ClickEvent(object sender, EventArgs e)
		{
			try
			{
				if (BoltInvertSec_Check.Value)
				{
					m_ThisRule.BoltInvertSec = true;
				}
				else
				{
					m_ThisRule.BoltInvertSec = false;
				}
				((AstSTEELAUTOMATIONLib.IJoint)m_ThisRule.Joint).SaveData((AstSTEELAUTOMATIONLib.IRule)(object)m_ThisRule);
				((AstSTEELAUTOMATIONLib.IJoint)m_ThisRule.Joint).UpdateDrivenConstruction();
				InvalidInputIndicator.SetError(BoltInvertSec_Check, "");
			}
			catch (Exception val)
			{
				ProjectData.SetProjectError(val);
				Exception ex = val;
				InvalidInputIndicator.SetError(BoltInvertSec_Check, ex.Message);
				ProjectData.ClearProjectError();
			}
		}

		private AxASTCONTROLSLib.AxAstCheckBoxControl _SwapCleatCheck;
		internal virtual AxASTCONTROLSLib.AxAstCheckBoxControl SwapCleatCheck
		{
			get
			{
				return _SwapCleatCheck;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value2 = SwapCleatCheck_ClickEvent;
				AxASTCONTROLSLib.AxAstCheckBoxControl axAstCheckBoxControl = _SwapCleatCheck;
				if (axAstCheckBoxControl != null)
				{
					axAstCheckBoxControl.ClickEvent -= value2;
				}
				_SwapCleatCheck = value;
				axAstCheckBoxControl = _SwapCleatCheck;
				if (axAstCheckBoxControl != null)
				{
					axAstCheckBoxControl.ClickEvent += value2;
				}
			}
		}

		private void SwapCleatCheck_ClickEvent(object sender, EventArgs e)
		{
			if (m_IsInitialising || m_ThisRule.SwapCleatSide == SwapCleatCheck.Value)
			{
				return;
			}
			m_ThisRule.SwapCleatSide = SwapCleatCheck.Value;
			((AstSTEELAUTOMATIONLib.IJoint)m_ThisRule.Joint).SaveData((AstSTEELAUTOMATIONLib.IRule)(object)m_ThisRule);
			((AstSTEELAUTOMATIONLib.IJoint)m_ThisRule.Joint).UpdateDrivenConstruction();
			UpdateDisplay();
		}
	}
}
