using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using AstSTEELAUTOMATIONLib;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;

namespace EC3JointDesign
{
   public partial class SettingsDlg : System.Windows.Forms.UserControl
   {
      private INodeStressAppModule  m_pCurSMRule = null;
      private List<int>             m_ComboBoxValues = null;
      private List<string>          m_StringList = null;

      public const string ReportFormat               = "ReportFormat";
      public const string ConclusionReportFormat     = "ConclusionReportFormat";
      public const string BoltThreadCondition        = "BoltThreadCondition";
      public const string ConcreteClass              = "ConcreteClass";
      public const string StandardEN                 = "StandardEN";
      public const string BoltsOption                = "BoltsOption";
      public const string FrictionClass              = "FrictionClass";
      public const string LoadDirection              = "LoadDirection";
      public const string SlipResistant              = "SlipResistant";
      public const string GroutLayerType             = "GroutLayerType";
      public const string Exposed                    = "Exposed";
      public const string DisplayOptions             = "DisplayOptions";

      public SettingsDlg()
      {
         InitializeComponent();
         this.Visible = false;
         m_ComboBoxValues = new List<int>();
         m_StringList = new List<string>();
         m_pCurSMRule = null;

         cbBoltThreadCond.Items.Clear();
         cbBoltThreadCond.Items.Add(AstCrtlDb.Instance.readUPS_PRP(41203));
         cbBoltThreadCond.Items.Add(AstCrtlDb.Instance.readUPS_PRP(41204));
         cbReportFormat.Items.Clear();
         cbReportFormat.Items.Add("RTF");
         cbReportFormat.Items.Add("HTML");
         AstorRules.Instance.fillComboWithItemsFromTable("RULE_JDDisplayOptions", ref cbTxtDisplayOptions);
         cbConcreteClass.Items.Clear();
         foreach (var mat in m_ConcreteMaterials)
         {
            cbConcreteClass.Items.Add(mat.Value);
         }
         lblConcreteClass.Visible = false;
         cbConcreteClass.Visible = false;
         cbStandard.Items.Clear();
         cbStandard.Items.Add("EN 10025");
         cbStandard.Items.Add("EN 10025-5");
         AstorRules.Instance.fillComboWithItemsFromTable("RULE_JDFormatRaport", ref cbTxtReportFormat);
         AstorRules.Instance.fillComboWithItemsFromTable("RULE_JDBoltsOption", ref cbBoltsOption);
         cbBoltsOption.Visible = false;
         lbBoltsOption.Visible = false;
         AstorRules.Instance.fillComboWithItemsFromTable("RULE_JDFrictionClass", ref cbFrictionClass);
         cbFrictionClass.Visible = false;
         lbFrictionClass.Visible = false;
         AstorRules.Instance.fillComboWithItemsFromTable("RULE_JDLoadDirection", ref cbLoadDir);
         cbLoadDir.Visible = false;
         lblLoadDir.Visible = false;
         AstorRules.Instance.fillComboWithItemsFromTable("RULE_JSlipResistant", ref cbSlipResistant);
         cbSlipResistant.Visible = false;
         lbSlipResistant.Visible = false;
         AstorRules.Instance.fillComboWithItemsFromTable("RULE_JDGroutLayer", ref cbGroutLayer);
         cbGroutLayer.Visible = false;
         lbGroutLayer.Visible = false;
         AstorRules.Instance.fillComboWithItemsFromTable("RULE_JDExposedOption", ref cbExposed);
      }

      public void setJoint(INodeStressAppModule pVal)
      {
         m_pCurSMRule = pVal;
         switch (((IStressModuleJoint)m_pCurSMRule.Joint).JointName.ToLowerInvariant())
         {
            case "doublesideclipangle":
               lbBoltsOption.Visible = true;
               cbBoltsOption.Visible = true;
               lbFrictionClass.Visible = true;
               cbFrictionClass.Visible = true;
               lbSlipResistant.Visible = true;
               cbSlipResistant.Visible = true;
               lbBoltsOption.Top = lblConcreteClass.Top;
               cbBoltsOption.Top = cbConcreteClass.Top;
               EC3Utils.moveControl(lbBoltsOption, ref lbFrictionClass);
               EC3Utils.moveControl(cbBoltsOption, ref cbFrictionClass);
               EC3Utils.moveControl(lbFrictionClass, ref lbSlipResistant);
               EC3Utils.moveControl(cbFrictionClass, ref cbSlipResistant);
               break;
            case "baseplatecut":
               if (((int)(JointDesignUtils.Utils.getJointParameter(m_pCurSMRule.Joint, "SecondaryConcreteObject", 0))) == 0)
               {
                  lblConcreteClass.Visible = true;
                  cbConcreteClass.Visible = true;
               }
               cbGroutLayer.Visible = true;
               lbGroutLayer.Visible = true;
               EC3Utils.moveControl(lblConcreteClass, ref lbGroutLayer);
               EC3Utils.moveControl(cbConcreteClass, ref cbGroutLayer);
               break;
            case "baseplate":
               if (((int)(JointDesignUtils.Utils.getJointParameter(m_pCurSMRule.Joint, "SecondaryConcreteObject", 0))) == 0)
               {
                  lblConcreteClass.Visible = true;
                  cbConcreteClass.Visible = true;
               }
               cbLoadDir.Visible = true;
               lblLoadDir.Visible = true;
               cbGroutLayer.Visible = true;
               lbGroutLayer.Visible = true;

               // Changing the y coordonates
               cbLoadDir.Top = cbBoltsOption.Top;
               lblLoadDir.Top = lbBoltsOption.Top;
               EC3Utils.moveControl(lblLoadDir, ref lbGroutLayer);
               EC3Utils.moveControl(cbLoadDir, ref cbGroutLayer);
               break;
            case "tubebaseplate":
               if (((int)(JointDesignUtils.Utils.getJointParameter(m_pCurSMRule.Joint, "SecondaryConcreteObject", 0))) == 0)
               {
                  lblConcreteClass.Visible = true;
                  cbConcreteClass.Visible = true;
               }
               cbLoadDir.Visible = true;
               lblLoadDir.Visible = true;
               cbGroutLayer.Visible = true;
               lbGroutLayer.Visible = true;
               // Changing the y coordonates
               cbLoadDir.Top = cbBoltsOption.Top;
               lblLoadDir.Top = lbBoltsOption.Top;
               EC3Utils.moveControl(lblLoadDir, ref lbGroutLayer);
               EC3Utils.moveControl(cbLoadDir, ref cbGroutLayer);
               break;
            case "cornerbaseplate":
               if (((int)(JointDesignUtils.Utils.getJointParameter(m_pCurSMRule.Joint, "SecondaryConcreteObject", 0))) == 0)
               {
                  lblConcreteClass.Visible = true;
                  cbConcreteClass.Visible = true;
               }
               cbLoadDir.Visible = true;
               lblLoadDir.Visible = true;
               // changing the fomrat of loadDir combo
               cbLoadDir.Items.Clear();
               cbLoadDir.Items.Add("Z");
               cbLoadDir.Items.Add("Y");
               EC3Utils.moveControl(lblConcreteClass, ref lblLoadDir);
               EC3Utils.moveControl(cbConcreteClass, ref cbLoadDir);
               break;
            case "hssbracingcomplex":
               lbBoltsOption.Visible = true;
               cbBoltsOption.Visible = true;
               lbFrictionClass.Visible = true;
               cbFrictionClass.Visible = true;
               cbSlipResistant.Visible = true;
               lbSlipResistant.Visible = true;

               // Changing the y coordonates
               lbBoltsOption.Top = lblConcreteClass.Top;
               cbBoltsOption.Top = cbConcreteClass.Top;
               EC3Utils.moveControl(lbBoltsOption, ref lbFrictionClass);
               EC3Utils.moveControl(cbBoltsOption, ref cbFrictionClass);
               EC3Utils.moveControl(lbFrictionClass, ref lbSlipResistant);
               EC3Utils.moveControl(cbFrictionClass, ref cbSlipResistant);
               break;
            case "splicejoint":
               lbBoltsOption.Visible = true;
               cbBoltsOption.Visible = true;
               lbSlipResistant.Visible = true;
               cbSlipResistant.Visible = true;
               lbFrictionClass.Visible = true;
               cbFrictionClass.Visible = true;
               // Changing the y coordonates
               lbBoltsOption.Top = lblConcreteClass.Top;
               cbBoltsOption.Top = cbConcreteClass.Top;
               EC3Utils.moveControl(lbBoltsOption, ref lbSlipResistant);
               EC3Utils.moveControl(cbBoltsOption, ref cbSlipResistant);
               EC3Utils.moveControl(lbSlipResistant, ref lbFrictionClass);
               EC3Utils.moveControl(cbSlipResistant, ref cbFrictionClass);
               break;
            default:
               break;
         }
         //Update the combo-boxes
         List<ComboBox> comboBoxList = new List<ComboBox>();
         comboBoxList.Add(cbReportFormat);
         comboBoxList.Add(cbTxtReportFormat);
         comboBoxList.Add(cbBoltThreadCond);
         comboBoxList.Add(cbConcreteClass);
         comboBoxList.Add(cbStandard);
         comboBoxList.Add(cbBoltsOption);
         comboBoxList.Add(cbFrictionClass);
         comboBoxList.Add(cbLoadDir);
         comboBoxList.Add(cbSlipResistant);
         comboBoxList.Add(cbGroutLayer);
         comboBoxList.Add(cbExposed);
         comboBoxList.Add(cbTxtDisplayOptions);
         m_StringList.Add(ReportFormat);
         m_StringList.Add(ConclusionReportFormat);
         m_StringList.Add(BoltThreadCondition);
         m_StringList.Add(ConcreteClass);
         m_StringList.Add(StandardEN);
         m_StringList.Add(BoltsOption);
         m_StringList.Add(FrictionClass);
         m_StringList.Add(LoadDirection);
         m_StringList.Add(SlipResistant);
         m_StringList.Add(GroutLayerType);
         m_StringList.Add(Exposed);
         m_StringList.Add(DisplayOptions);
         //Save the defaults
         m_ComboBoxValues.AddRange((int[]) (ArrayList.Repeat(0, comboBoxList.Count).ToArray(typeof(int))));
         m_ComboBoxValues[0] = JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignReportFormat");
         m_ComboBoxValues[1] = JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignConclusionReportFormat");
         m_ComboBoxValues[3] = JointDesignUtils.Utils.getDefaultConcreteClass();
         m_ComboBoxValues[11] = JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignDisplayOptions");

         // Set new joint in combos, if equal to -1 not defined (old joint or first insertion) => setting the defaults
         for (int i = 0; i < comboBoxList.Count; ++i)
         {
            int value = -1;
            comboBoxList[i].Tag = i;
            value = (int)JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData(m_pCurSMRule.Joint, m_pCurSMRule, m_StringList[i], m_ComboBoxValues[i]);
            if (value > -1 && comboBoxList[i].Items.Count > value)
            {
               comboBoxList[i].SelectedIndex = value;
            }
         }
         gbReport.Text = AstCrtlDb.Instance.readUPS_PRP(88148);
         lbReportFormat.Text = AstCrtlDb.Instance.readUPS_PRP(88150);
         lblBoltThreadCondition.Text = AstCrtlDb.Instance.readUPS_PRP(41172);
         lblTxtReportFormat.Text = AstCrtlDb.Instance.readUPS_PRP(96824);
         lblConcreteClass.Text = AstCrtlDb.Instance.readUPS_PRP(96723);
         lbStandard.Text = AstCrtlDb.Instance.readUPS_PRP(71332);
         lbBoltsOption.Text = AstCrtlDb.Instance.readUPS_PRP(81009);
         lbFrictionClass.Text = AstCrtlDb.Instance.readUPS_PRP(95224);
         lblLoadDir.Text = AstCrtlDb.Instance.readUPS_PRP(96829);
         lbSlipResistant.Text = AstCrtlDb.Instance.readUPS_PRP(96830);
         lbGroutLayer.Text = AstCrtlDb.Instance.readUPS_PRP(96831);
         lbExposed.Text = AstCrtlDb.Instance.readUPS_PRP(97087);
         lbDisplayOptions.Text = AstCrtlDb.Instance.readUPS_PRP(96832);

      }

      protected override void WndProc(ref Message m)
      {
         if (m.Msg == 2050)
         {
            int previousReport = (int)JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData(m_pCurSMRule.Joint, m_pCurSMRule, ReportFormat, 0);
            int prevConclusionReport = (int)JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData(m_pCurSMRule.Joint, m_pCurSMRule, ConclusionReportFormat, 0);
            int prevDispayOptions = (int)JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData(m_pCurSMRule.Joint, m_pCurSMRule, DisplayOptions ,0);
            for (int i = 0; i < m_ComboBoxValues.Count; ++i)
            {
               if (i != 3 || cbConcreteClass.Visible == true)
               {
                  (m_pCurSMRule.Joint as IStressModuleJoint).SetJointNSAModuleSpecificData(m_pCurSMRule, m_ComboBoxValues[i], m_StringList[i]);
               }
            }
            if (previousReport != (int)JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData(m_pCurSMRule.Joint, m_pCurSMRule, ReportFormat, 0) ||
                 prevConclusionReport != (int)JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData(m_pCurSMRule.Joint, m_pCurSMRule, ConclusionReportFormat, 0) ||
                 prevDispayOptions != (int)JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData(m_pCurSMRule.Joint, m_pCurSMRule, DisplayOptions, 0))
            {
               string reportname = (m_pCurSMRule.Joint as IStressModuleJoint).GetModuleOutputFileName(m_pCurSMRule);
               if (System.IO.File.Exists(reportname + ".xml") == true)
               {
                  AstDocReport.AstDocReportCOM docReport = new AstDocReport.AstDocReportCOM(reportname + ".xml");
                  docReport.SupportMathMl = true;
                  docReport.MakeGreekSubstitutions = true;
                  docReport.DisplayOptions = (AstDocReport.eDisplayOptions)cbTxtDisplayOptions.SelectedIndex;
                  if (cbTxtReportFormat.SelectedIndex == 0)
                  {
                     docReport.GenerateReportFromXML(reportname + ".txt", AstDocReport.OutputReportType.eOutDocFormatTextMultiColumn);
                  }
                  else
                  {
                     docReport.GenerateReportFromXML(reportname + ".txt", AstDocReport.OutputReportType.eOutDocFormatTextSingleColumn);
                  }
                  if (cbReportFormat.SelectedIndex == 1)
                  {
                     docReport.GenerateReportFromXML(reportname + ".html", AstDocReport.OutputReportType.eOutDocFormatHtml);
                  }
                  else
                  {
                     docReport.GenerateReportFromXML(reportname + ".rtf", AstDocReport.OutputReportType.eOutDocFormatRtf);

                  }
               }
            }
         }
         else
         { base.WndProc(ref m); }
      }

      private void SelectedIndexChanged(object sender, EventArgs e)
      {
         ComboBox box = sender as ComboBox;
         if (box != null && m_ComboBoxValues.Count > (int)box.Tag)
         {
            m_ComboBoxValues[(int)box.Tag] = box.SelectedIndex;
            if ((int)box.Tag == 4)
            {
               cbExposed.Enabled = (box.SelectedIndex == 0);
            }
            else if ((int)box.Tag == 5)
            {
               cbSlipResistant.Enabled = (box.SelectedIndex == 1);
               cbFrictionClass.Enabled = (box.SelectedIndex == 1);
            }
         }
      }
   }
}
