using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using ASBaseLibrary;
using AstSTEELAUTOMATIONLib;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace TrimmerConnection
{
	[DesignerGenerated]
	public class SettingOutBaseCleatPage : ASPropertyPageBase
	{
		private IContainer components;

		private bool m_IsInitialising;

		private TrimmerConnectionBaseCleat m_ThisRule;

		[AccessedThroughProperty("SecEndSetoutList")]
		private AxASTCONTROLSLib.AxAstComboTableControl _SecEndSetoutList;

		[AccessedThroughProperty("EndDistanceText")]
		private AxASTCONTROLSLib.AxAstUnitControl _EndDistanceText;

		[AccessedThroughProperty("ClearanceText")]
		private AxASTCONTROLSLib.AxAstUnitControl _ClearanceText;

		[AccessedThroughProperty("UseCSKCheck")]
		private AxASTCONTROLSLib.AxAstCheckBoxControl _UseCSKCheck;

		[AccessedThroughProperty("UseRCR_Check")]
		private AxASTCONTROLSLib.AxAstCheckBoxControl _UseRCR_Check;

		[AccessedThroughProperty("PackPlateBitMap")]
		private AxASTCONTROLSLib.AxAstControls _PackPlateBitMap;

		[AccessedThroughProperty("BoltInvertCheck")]
		private AxASTCONTROLSLib.AxAstCheckBoxControl _BoltInvertCheck;

		[AccessedThroughProperty("VerbackmarkText")]
		private AxASTCONTROLSLib.AxAstUnitControl _VerbackmarkText;

		internal virtual AxASTCONTROLSLib.AxAstComboTableControl SecEndSetoutList
		{
			get
			{
				return _SecEndSetoutList;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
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

		internal virtual AxASTCONTROLSLib.AxAstUnitControl EndDistanceText
		{
			get
			{
				return _EndDistanceText;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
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

		internal virtual AxASTCONTROLSLib.AxAstUnitControl ClearanceText
		{
			get
			{
				return _ClearanceText;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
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

		internal virtual AxASTCONTROLSLib.AxAstCheckBoxControl UseCSKCheck
		{
			get
			{
				return _UseCSKCheck;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value2 = UseCSKCheck_ClickEvent;
				AxASTCONTROLSLib.AxAstCheckBoxControl axAstCheckBoxControl = _UseCSKCheck;
				if (axAstCheckBoxControl != null)
				{
					axAstCheckBoxControl.ClickEvent -= value2;
				}
				_UseCSKCheck = value;
				axAstCheckBoxControl = _UseCSKCheck;
				if (axAstCheckBoxControl != null)
				{
					axAstCheckBoxControl.ClickEvent += value2;
				}
			}
		}

		internal virtual AxASTCONTROLSLib.AxAstCheckBoxControl UseRCR_Check
		{
			get
			{
				return _UseRCR_Check;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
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

		internal virtual AxASTCONTROLSLib.AxAstCheckBoxControl BoltInvertCheck
		{
			get
			{
				return _BoltInvertCheck;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value2 = BoltInvertCheck_ClickEvent;
				AxASTCONTROLSLib.AxAstCheckBoxControl axAstCheckBoxControl = _BoltInvertCheck;
				if (axAstCheckBoxControl != null)
				{
					axAstCheckBoxControl.ClickEvent -= value2;
				}
				_BoltInvertCheck = value;
				axAstCheckBoxControl = _BoltInvertCheck;
				if (axAstCheckBoxControl != null)
				{
					axAstCheckBoxControl.ClickEvent += value2;
				}
			}
		}

		internal virtual AxASTCONTROLSLib.AxAstUnitControl VerbackmarkText
		{
			get
			{
				return _VerbackmarkText;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value2 = VerbackmarkText_ValueChanged;
				AxASTCONTROLSLib.AxAstUnitControl axAstUnitControl = _VerbackmarkText;
				if (axAstUnitControl != null)
				{
					axAstUnitControl.ValueChanged -= value2;
				}
				_VerbackmarkText = value;
				axAstUnitControl = _VerbackmarkText;
				if (axAstUnitControl != null)
				{
					axAstUnitControl.ValueChanged += value2;
				}
			}
		}

		public override ASRuleBase CurrentRule
		{
			get
			{
				return m_ThisRule;
			}
			set
			{
				m_ThisRule = (TrimmerConnectionBaseCleat)value;
				if (m_ThisRule != null)
				{
					SecEndSetoutList.tableName = GeneralHelpers.AddAstorRulesDSNToTableName(SecEndSetoutList.tableName);
					UpdateDisplay();
				}
			}
		}

		public SettingOutBaseCleatPage()
		{
			m_IsInitialising = false;
			InitializeComponent();
		}

		[DebuggerNonUserCode]
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		[DebuggerStepThrough]
		private void InitializeComponent()
		{
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(SettingOutBaseCleatPage));
			SecEndSetoutList = new AxASTCONTROLSLib.AxAstComboTableControl();
			EndDistanceText = new AxASTCONTROLSLib.AxAstUnitControl();
			ClearanceText = new AxASTCONTROLSLib.AxAstUnitControl();
			UseCSKCheck = new AxASTCONTROLSLib.AxAstCheckBoxControl();
			UseRCR_Check = new AxASTCONTROLSLib.AxAstCheckBoxControl();
			PackPlateBitMap = new AxASTCONTROLSLib.AxAstControls();
			BoltInvertCheck = new AxASTCONTROLSLib.AxAstCheckBoxControl();
			VerbackmarkText = new AxASTCONTROLSLib.AxAstUnitControl();
			((ISupportInitialize)InvalidInputIndicator).BeginInit();
			((ISupportInitialize)SecEndSetoutList).BeginInit();
			((ISupportInitialize)EndDistanceText).BeginInit();
			((ISupportInitialize)ClearanceText).BeginInit();
			((ISupportInitialize)UseCSKCheck).BeginInit();
			((ISupportInitialize)UseRCR_Check).BeginInit();
			((ISupportInitialize)PackPlateBitMap).BeginInit();
			((ISupportInitialize)BoltInvertCheck).BeginInit();
			((ISupportInitialize)VerbackmarkText).BeginInit();
			SuspendLayout();
			SecEndSetoutList.Location = new Point(12, 12);
			SecEndSetoutList.Name = "SecEndSetoutList";
			SecEndSetoutList.OcxState = (AxHost.State)componentResourceManager.GetObject("SecEndSetoutList.OcxState");
			SecEndSetoutList.Size = new Size(260, 20);
			SecEndSetoutList.TabIndex = 16;
			EndDistanceText.Location = new Point(12, 64);
			EndDistanceText.Name = "EndDistanceText";
			EndDistanceText.OcxState = (AxHost.State)componentResourceManager.GetObject("EndDistanceText.OcxState");
			EndDistanceText.Size = new Size(244, 20);
			EndDistanceText.TabIndex = 21;
			ClearanceText.Location = new Point(12, 38);
			ClearanceText.Name = "ClearanceText";
			ClearanceText.OcxState = (AxHost.State)componentResourceManager.GetObject("ClearanceText.OcxState");
			ClearanceText.Size = new Size(244, 20);
			ClearanceText.TabIndex = 20;
			UseCSKCheck.Location = new Point(12, 90);
			UseCSKCheck.Name = "UseCSKCheck";
			UseCSKCheck.OcxState = (AxHost.State)componentResourceManager.GetObject("UseCSKCheck.OcxState");
			UseCSKCheck.Size = new Size(169, 20);
			UseCSKCheck.TabIndex = 29;
			UseRCR_Check.Location = new Point(12, 116);
			UseRCR_Check.Name = "UseRCR_Check";
			UseRCR_Check.OcxState = (AxHost.State)componentResourceManager.GetObject("UseRCR_Check.OcxState");
			UseRCR_Check.Size = new Size(169, 20);
			UseRCR_Check.TabIndex = 30;
			PackPlateBitMap.Location = new Point(290, 12);
			PackPlateBitMap.Name = "PackPlateBitMap";
			PackPlateBitMap.OcxState = (AxHost.State)componentResourceManager.GetObject("PackPlateBitMap.OcxState");
			PackPlateBitMap.Size = new Size(215, 195);
			PackPlateBitMap.TabIndex = 31;
			BoltInvertCheck.Location = new Point(12, 142);
			BoltInvertCheck.Name = "BoltInvertCheck";
			BoltInvertCheck.OcxState = (AxHost.State)componentResourceManager.GetObject("BoltInvertCheck.OcxState");
			BoltInvertCheck.Size = new Size(169, 20);
			BoltInvertCheck.TabIndex = 32;
			VerbackmarkText.Location = new Point(12, 168);
			VerbackmarkText.Name = "VerbackmarkText";
			VerbackmarkText.OcxState = (AxHost.State)componentResourceManager.GetObject("VerbackmarkText.OcxState");
			VerbackmarkText.Size = new Size(243, 20);
			VerbackmarkText.TabIndex = 33;
			base.ClientSize = new Size(517, 229);
			base.Controls.Add(VerbackmarkText);
			base.Controls.Add(BoltInvertCheck);
			base.Controls.Add(PackPlateBitMap);
			base.Controls.Add(UseRCR_Check);
			base.Controls.Add(UseCSKCheck);
			base.Controls.Add(EndDistanceText);
			base.Controls.Add(ClearanceText);
			base.Controls.Add(SecEndSetoutList);
			base.Name = "SettingOutBaseCleatPage";
			((ISupportInitialize)InvalidInputIndicator).EndInit();
			((ISupportInitialize)SecEndSetoutList).EndInit();
			((ISupportInitialize)EndDistanceText).EndInit();
			((ISupportInitialize)ClearanceText).EndInit();
			((ISupportInitialize)UseCSKCheck).EndInit();
			((ISupportInitialize)UseRCR_Check).EndInit();
			((ISupportInitialize)PackPlateBitMap).EndInit();
			((ISupportInitialize)BoltInvertCheck).EndInit();
			((ISupportInitialize)VerbackmarkText).EndInit();
			ResumeLayout(false);
		}

		public override void UpdateDisplay()
		{
			m_IsInitialising = true;
			m_ThisRule.Joint.LoadData(m_ThisRule);
			SecEndSetoutList.stringKey = m_ThisRule.SecEndSetout;
			ClearanceText.DoubleValue = m_ThisRule.Clearance;
			EndDistanceText.DoubleValue = m_ThisRule.EndDist_Base;
			UseCSKCheck.Value = m_ThisRule.UseCSKBoltSec;
			if (m_ThisRule.UseRCR)
			{
				UseRCR_Check.Value = true;
			}
			else
			{
				UseRCR_Check.Value = false;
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
				UseCSKCheck.Enabled = false;
			}
			else
			{
				UseCSKCheck.Enabled = true;
			}
			if (m_ThisRule.BoltInvert)
			{
				BoltInvertCheck.Value = true;
			}
			else
			{
				BoltInvertCheck.Value = false;
			}
			VerbackmarkText.DoubleValue = m_ThisRule.VerticalBackMark;
			if (m_ThisRule.WCPExist)
			{
				SecEndSetoutList.Enabled = false;
			}
			else
			{
				SecEndSetoutList.Enabled = true;
			}
			if (m_ThisRule.WCPExist || m_ThisRule.SwapCleatSide || (m_ThisRule.UseRCR && UseRCR_Check.Enabled))
			{
				UseCSKCheck.Enabled = false;
			}
			else
			{
				UseCSKCheck.Enabled = true;
			}
			if (Operators.CompareString(m_ThisRule.SecEndSetout, "Enddiststd", TextCompare: false) == 0)
			{
				EndDistanceText.Enabled = false;
				ClearanceText.Enabled = false;
			}
			if (Operators.CompareString(m_ThisRule.SecEndSetout, "EnddistNonStd", TextCompare: false) == 0)
			{
				EndDistanceText.Enabled = true;
				ClearanceText.Enabled = false;
			}
			if (Operators.CompareString(m_ThisRule.SecEndSetout, "Clearance", TextCompare: false) == 0)
			{
				EndDistanceText.Enabled = false;
				ClearanceText.Enabled = true;
			}
			if (m_ThisRule.UseCSKBoltSec && UseCSKCheck.Enabled)
			{
				BoltInvertCheck.Enabled = false;
			}
			else
			{
				BoltInvertCheck.Enabled = true;
			}
			if (m_ThisRule.StandardCleat)
			{
				VerbackmarkText.Enabled = false;
			}
			else
			{
				VerbackmarkText.Enabled = true;
			}
			m_IsInitialising = false;
		}

		private void SecEndSetoutList_SelChange(object sender, EventArgs e)
		{
			try
			{
				m_ThisRule.SecEndSetout = SecEndSetoutList.stringKey;
				m_ThisRule.Joint.SaveData(m_ThisRule);
				m_ThisRule.Joint.UpdateDrivenConstruction();
				InvalidInputIndicator.SetError(SecEndSetoutList, "");
			}
			catch (Exception exception1)
			{
				ProjectData.SetProjectError(exception1);
				Exception ex = exception1;
				InvalidInputIndicator.SetError(SecEndSetoutList, ex.Message);
				ProjectData.ClearProjectError();
			}
		}

		private void ClearanceText_ValueChanged(object sender, EventArgs e)
		{
			try
			{
				m_ThisRule.Clearance = checked((int)Math.Round(ClearanceText.DoubleValue));
				m_ThisRule.Joint.SaveData(m_ThisRule);
				m_ThisRule.Joint.UpdateDrivenConstruction();
				InvalidInputIndicator.SetError(ClearanceText, "");
			}
			catch (Exception exception1)
			{
				ProjectData.SetProjectError(exception1);
				Exception ex = exception1;
				InvalidInputIndicator.SetError(ClearanceText, ex.Message);
				ProjectData.ClearProjectError();
			}
		}

		private void EndDistanceText_ValueChanged(object sender, EventArgs e)
		{
			try
			{
				m_ThisRule.EndDist_Base = checked((int)Math.Round(EndDistanceText.DoubleValue));
				m_ThisRule.Joint.SaveData(m_ThisRule);
				m_ThisRule.Joint.UpdateDrivenConstruction();
				InvalidInputIndicator.SetError(EndDistanceText, "");
			}
			catch (Exception exception1)
			{
				ProjectData.SetProjectError(exception1);
				Exception ex = exception1;
				InvalidInputIndicator.SetError(EndDistanceText, ex.Message);
				ProjectData.ClearProjectError();
			}
		}

		private void UseCSKCheck_ClickEvent(object sender, EventArgs e)
		{
			try
			{
				if (UseCSKCheck.Value)
				{
					m_ThisRule.UseCSKBoltSec = true;
				}
				else
				{
					m_ThisRule.UseCSKBoltSec = false;
				}
				m_ThisRule.Joint.SaveData(m_ThisRule);
				m_ThisRule.Joint.UpdateDrivenConstruction();
				InvalidInputIndicator.SetError(UseCSKCheck, "");
			}
			catch (Exception exception1)
			{
				ProjectData.SetProjectError(exception1);
				Exception ex = exception1;
				InvalidInputIndicator.SetError(UseCSKCheck, ex.Message);
				ProjectData.ClearProjectError();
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
				m_ThisRule.Joint.SaveData(m_ThisRule);
				m_ThisRule.Joint.UpdateDrivenConstruction();
				InvalidInputIndicator.SetError(UseRCR_Check, "");
			}
			catch (Exception exception1)
			{
				ProjectData.SetProjectError(exception1);
				Exception ex = exception1;
				InvalidInputIndicator.SetError(UseRCR_Check, ex.Message);
				ProjectData.ClearProjectError();
			}
		}

		private void BoltInvertCheck_ClickEvent(object sender, EventArgs e)
		{
			try
			{
				if (BoltInvertCheck.Value)
				{
					m_ThisRule.BoltInvert = true;
				}
				else
				{
					m_ThisRule.BoltInvert = false;
				}
				m_ThisRule.Joint.SaveData(m_ThisRule);
				m_ThisRule.Joint.UpdateDrivenConstruction();
				InvalidInputIndicator.SetError(BoltInvertCheck, "");
			}
			catch (Exception exception1)
			{
				ProjectData.SetProjectError(exception1);
				Exception ex = exception1;
				InvalidInputIndicator.SetError(BoltInvertCheck, ex.Message);
				ProjectData.ClearProjectError();
			}
		}

		private void VerbackmarkText_ValueChanged(object sender, EventArgs e)
		{
			try
			{
				m_ThisRule.VerticalBackMark = VerbackmarkText.DoubleValue;
				m_ThisRule.Joint.SaveData(m_ThisRule);
				m_ThisRule.Joint.UpdateDrivenConstruction();
				InvalidInputIndicator.SetError(VerbackmarkText, "");
			}
			catch (Exception exception1)
			{
				ProjectData.SetProjectError(exception1);
				Exception ex = exception1;
				InvalidInputIndicator.SetError(VerbackmarkText, ex.Message);
				ProjectData.ClearProjectError();
			}
		}
	}
}
