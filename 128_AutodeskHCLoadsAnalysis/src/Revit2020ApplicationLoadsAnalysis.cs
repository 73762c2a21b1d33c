using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.DB.Analysis;
using Autodesk.UI.Windows;

using Autodesk.HCLoadsAnalysis.Properties;

using SelectionChangedEventArgs = System.Windows.Controls.SelectionChangedEventArgs;

namespace Autodesk.HCLoadsAnalysis
{
    // main application class
    public class App : IExternalApplication
    {
        // implement the IExternalApplication interface

        // Executed when Revit application starts
        public Autodesk.Revit.UI.Result OnStartup(UIControlledApplication application)
        {
            // Lookup RevitCommandID
            // can be found in Revit_Commands.xml from software tookit
            RevitCommandId heatingLoadCmdId = RevitCommandId.LookupCommandId("ID_HEATING_AND_COOLING_LOADS_ANALYSIS");

            // Creating the binding enhances the handling of commands
            AddInCommandBinding binding = application.CreateAddInCommandBinding(heatingLoadCmdId);

            // Hook an Event Handler for Executed Event
            binding.Executed += new EventHandler<ExecutedEventArgs>(this.executeLoadsCalcCmd);

            // Hook an Event Handler for CanExecute Event
            binding.CanExecute += new EventHandler<CanExecuteEventArgs>(canExecuteLoadsCalcCmd);

            return Result.Succeeded;
        }

        // Executed when Revit application is ends
        public Autodesk.Revit.UI.Result OnShutdown(UIControlledApplication application)
        {
            return Result.Succeeded;
        }


        // Event Handler for CanExecute event
        public void canExecuteLoadsCalcCmd(object sender, CanExecuteEventArgs e)
        {
            UIApplication app = sender as UIApplication;

            // The command is enabled only when the sender is a UIApplication with an active UI
            // document that is not in a transaction.
            if (app == null)
            {
                e.CanExecute = false;
            }
            else
            {
                UIDocument uiDoc = app.ActiveUIDocument;

                if (uiDoc != null)
                {
                    Document doc = uiDoc.Document;

                    // An open transaction or regeneration makes the document modifiable. The
                    // command then cannot start its own transactions, so it is disabled.
                    if (doc.IsModifiable) // Revit document is in transaction or regeneration
                        e.CanExecute = false;
                    else
                        e.CanExecute = true;
                }
                else
                {
                    e.CanExecute = false;
                }
            }
        }

        // Event Handler for Executed event
        // Check for existing EAM
        // If EAM doesn't exist: prompt to create the EAM and run the Heating & Cooling Loads Calculation.
        // If EAM exits: prompt to use the existing EAM OR to update the existing EAM.
        // After The EAM is ensured created and is eithr the exisitng one or a new one or a new update one we run Loads Calculation.

        public void executeLoadsCalcCmd(object sender, ExecutedEventArgs e)
        {
            Document doc = e.ActiveDocument;

            if (doc == null) return;

            UIApplication uiApp = new UIApplication(doc.Application);
            UIDocument uiDoc = uiApp.ActiveUIDocument;

            // use existing 
            bool createEnergyModel = false;

            // Ensure that we have EAM
            // Create EAM if needed before running the analysis.
            EnergyAnalysisDetailModel eam = EnergyAnalysisDetailModel.GetMainEnergyAnalysisDetailModel(doc);
            // Only the main energy analysis model is checked. When there is none, the user can
            // only create one or cancel.
            bool eamExists = eam != null;

            if (!eamExists)
            {
                // ask user if model should be generated
                TaskDialog eamrequireDlg = new TaskDialog(Resources.StringEAMRequired)
                {
                    Id = "TaskDialog_LoadsAnalysis_RequireEAM",
                    TitleAutoPrefix = false,
                    MainInstruction = Resources.StringMissingEAMMainInstruction,
                    CommonButtons = TaskDialogCommonButtons.Cancel
                };
                eamrequireDlg.AddCommandLink(TaskDialogCommandLinkId.CommandLink1, Resources.StringCreateEAMAndRunAnalysis);

                // Display the errorDlg message dialog and retrieve the results.
                TaskDialogResult resEamDlg = eamrequireDlg.Show();

                if (resEamDlg == TaskDialogResult.Cancel)
                {
                    return; // command cancelled/
                }
                else if (resEamDlg == TaskDialogResult.CommandLink1)
                {
                    createEnergyModel = true;
                }
            }
            else
            {
                TaskDialog eamExistingDlg = new TaskDialog(Resources.StringExistingEAMTitle)
                {
                    Id = "TaskDialog_LoadsAnalysis_UpdateEAM",
                    TitleAutoPrefix = false,
                    MainInstruction = Resources.StringExistingEAMMainInstruction,
                    CommonButtons = TaskDialogCommonButtons.Cancel
                };
                // CommandLink1 keeps the existing model and CommandLink2 regenerates it. Both
                // paths then go on to the loads dialog.
                eamExistingDlg.AddCommandLink(TaskDialogCommandLinkId.CommandLink1, Resources.StringUseExistingEAM, Resources.StringUseExistingEAMSupportingText);
                eamExistingDlg.AddCommandLink(TaskDialogCommandLinkId.CommandLink2, Resources.StringUpdateExistingEAM, Resources.StringUpdateExistingEAMSupportingText);

                // Display the errorDlg message dialog and retrieve the results.
                TaskDialogResult resEamDlg = eamExistingDlg.Show();

                if (resEamDlg == TaskDialogResult.Cancel)
                {
                    return; // command cancelled
                }
                else if (resEamDlg == TaskDialogResult.CommandLink1) // Use existing EAM
                {
                    createEnergyModel = false;
                }
                else if (resEamDlg == TaskDialogResult.CommandLink2) // Update existing EAM
                {
                    createEnergyModel = true;
                }
            }

            // Create energy model if needed
            if (createEnergyModel)
            {
                // Creating or updating the energy model changes the document, so it needs its own
                // transaction that is finished before the loads dialog opens.
                using (Transaction transGenerateModel = new Transaction(doc, Resources.StringCreateEAM))
                {
                    transGenerateModel.Start();
                    try
                    {
                        EnergyAnalysisDetailModel energyAnalysisModel = Autodesk.Revit.DB.Analysis.EnergyAnalysisDetailModel.Create(doc);
                    }
                    catch (Exception exc)
                    {
                        TaskDialog taskDialogGenerateModel = new TaskDialog(Resources.StringCreateEAMFailed)
                        {
                            MainInstruction = exc.Message,
                            TitleAutoPrefix = false
                        };

                        taskDialogGenerateModel.Show();

                        // On failure the partial model is rolled back and the command stops, so
                        // the loads dialog never runs against a half-built model.
                        transGenerateModel.RollBack();
                        return;
                    }
                    // A commit that does not succeed also stops the command without opening the
                    // dialog.
                    if (transGenerateModel.Commit() != TransactionStatus.Committed)
                        return;
                }
            }

            // open dialog box first to avoid possible modal action
            LoadsDialog loadsDlg = new LoadsDialog(uiDoc);
            loadsDlg.ShowDialog();

            return;
        }
    }

    /// <summary>
    /// Interaction logic for LoadsDialog.xaml
    /// </summary>
    public partial class LoadsDialog : ChildWindow
    {
        private UIDocument m_uiDoc;
        private Document m_doc;

        //ForEnergy Data Settings
        private static gbXMLServiceType m_serviceType = gbXMLServiceType.VAVSingleDuct;

        /// <summary>
        /// The position of each label is the gbXMLServiceType value it stands for, because
        /// UI_Initialized and SetParametersForLoadsAnalysis convert between index and enum with a
        /// plain cast. Keep this list in enum order.
        /// </summary>
        private readonly IList<string> s_serviceTypes  = new List<string>
        {
            Properties.Resources.StringServiceTypeCentralHeatingRadiators,
            Properties.Resources.StringServiceTypeCentralHeatingConvectors,
            Properties.Resources.StringServiceTypeCentralHeatingRadiantFloor,
            Properties.Resources.StringServiceTypeCentralHeatingHotAir,
            Properties.Resources.StringServiceTypeOtherRoomHeater,
            Properties.Resources.StringServiceTypeRadiantHeaterFlue,
            Properties.Resources.StringServiceTypeRadiantHeaterNoFlue,
            Properties.Resources.StringServiceTypeRadiantHeaterMultiburner,
            Properties.Resources.StringServiceTypeForcedConvectionHeaterFlue,
            Properties.Resources.StringServiceTypeForcedConvectionHeaterNoFlue,
            Properties.Resources.StringServiceTypeVAVSingleDuct,
            Properties.Resources.StringServiceTypeVAVDualDuct,
            Properties.Resources.StringServiceTypeVAVIndoorPackagedCabinet,
            Properties.Resources.StringServiceTypeVAVTerminalReheat,
            Properties.Resources.StringServiceTypeFanCoilSystem,
            Properties.Resources.StringServiceTypeInductionSystem,
            Properties.Resources.StringServiceTypeConstantVolumeFixedOA,
            Properties.Resources.StringServiceTypeConstantVolumeVariableOA,
            Properties.Resources.StringServiceTypeConstantVolumeTerminalReheat,
            Properties.Resources.StringServiceTypeMultizoneHotDeckColdDeck,
            Properties.Resources.StringServiceTypeConstantVolumeDualDuct,
            Properties.Resources.StringServiceTypeRadiantCooledCeilings,
            Properties.Resources.StringServiceTypeActiveChilledBeams,
            Properties.Resources.StringServiceTypeWaterLoopHeatPump,
            Properties.Resources.StringServiceTypeVariableRefrigerantFlow,
            Properties.Resources.StringServiceTypeSplitSystemsWithNaturalVentilation,
            Properties.Resources.StringServiceTypeSplitSystemsWithMechanicalVentilation,
            Properties.Resources.StringServiceTypeSplitSystemsWithMechanicalVentilationWithCooling
        };

        /// <summary>
        /// The position of each label is its HVACLoadConstructionClass value, for the same
        /// index-to-enum cast.
        /// </summary>
        private static IList<string> s_infiltrationClasses = new List<string>
        {
            Properties.Resources.StringInfiltrationClassLoose,
            Properties.Resources.StringInfiltrationClassMedium,
            Properties.Resources.StringInfiltrationClassTight,
            Properties.Resources.StringInfiltrationClassNone
        };

        /// <summary>
        /// Each label doubles as the lookup key on the way back.
        /// ReportType_ComboBox_SelectionChanged finds the enum by matching the text, so two report
        /// types must never share the same label.
        /// </summary>
        private readonly IDictionary<HVACLoadLoadsReportType, String> s_reportTypes = new Dictionary<HVACLoadLoadsReportType, String>
        {
            { HVACLoadLoadsReportType.Simple, Properties.Resources.StringBuildingReportTypeSimple },
            { HVACLoadLoadsReportType.Standard, Properties.Resources.StringBuildingReportTypeStandard },
            { HVACLoadLoadsReportType.Detailed, Properties.Resources.StringBuildingReportTypeDetailed },
            { HVACLoadLoadsReportType.Compact, Properties.Resources.StringBuildingReportTypeCompact }
        };

        /// <summary>
        /// These fields are static, so the last values read or set survive between openings of the
        /// dialog within the session. They are overwritten from the document's energy settings
        /// whenever those settings exist.
        /// </summary>
        private static HVACLoadConstructionClass m_infiltrationClass = HVACLoadConstructionClass.Medium;
        private static HVACLoadLoadsReportType m_reportType = HVACLoadLoadsReportType.Standard;
        private static bool m_useLoadsCredit = false;

        public LoadsDialog(UIDocument uiDoc)
        {
            m_uiDoc = uiDoc;
            m_doc = uiDoc.Document;

            this.InitializeComponent();

            // The UIApplication is built from the document's application only to obtain the main
            // window handle.
            UIApplication uiApp = new UIApplication(m_doc.Application);

            // set window parent to enable closing the dialog along with parent window action
            // (e.g. sign in, sign out or close revit). This action can also help to avoid
            // possible modal action (some of these modal actions block the The Loads dialog
            // or FormaIt dialog).
            SetParent(uiApp.MainWindowHandle);
        }

        private void UI_Initialized(object sender, EventArgs e)
        {
            // The settings are read before the combo boxes are filled, so the preselected indexes
            // reflect the document.
            GetParametersForLoadsAnalysis();

            BuildingService_ComboBox.ItemsSource = s_serviceTypes;
            // The selected index is the enum value cast to int. This only lines up while
            // s_serviceTypes stays in enum order.
            BuildingService_ComboBox.SelectedIndex = (int)m_serviceType;

            BuildingInfiltrationClass_ComboBox.ItemsSource = s_infiltrationClasses;
            BuildingInfiltrationClass_ComboBox.SelectedIndex = (int)m_infiltrationClass;

            // populate document reporting type
            List<string> reportOptions = s_reportTypes.Select(x => x.Value).ToList();
            ReportType_ComboBox.ItemsSource = reportOptions;
            string selectedType;
            // If the stored report type has no label in s_reportTypes, the first listed option is
            // shown instead.
            if (s_reportTypes.TryGetValue(m_reportType, out selectedType))
                ReportType_ComboBox.SelectedItem = selectedType;
            else
                ReportType_ComboBox.SelectedIndex = 0;

            UseLoadCredits_CheckBox.IsChecked = m_useLoadsCredit;
        }

        /// <summary>
        /// Retrieve parameters set in Building Info and Other Assumptions fields.
        /// </summary>
        private void GetParametersForLoadsAnalysis()
        {
            // The dialog defaults come from the project's energy settings. When there are none,
            // the static values from earlier use or the field initializers stay in place.
            EnergyDataSettings settings = EnergyDataSettings.GetEnergyDataSettings(m_doc);

            if (settings != null)
            {
                m_serviceType = settings.ServiceType;
                m_infiltrationClass = settings.BuildingConstructionClass;
                m_reportType = settings.ProjectReportType;
                m_useLoadsCredit = settings.UseHeatingCredits;
            }
        }

        /// <summary>
        /// Retrieves the parameters from the dialog fields.
        /// Sets them in the analytical model.
        /// Performs error handling related to the exceptions of setting the parameters.
        /// </summary>
        /// <remarks>
        /// This is called in the context of the Run analysis button.
        /// </remarks>
        /// <return>True if the parameters were set and committed.
        /// False if setting the parameters failed or the transaction was not committed.</return>
        /// 
        private bool SetParametersForLoadsAnalysis()
        {
            using (Transaction trans = new Transaction(m_doc, "Set Parameters for Loads Calculation"))
            {
                trans.Start();

                try
                {
                    EnergyDataSettings settings = EnergyDataSettings.GetEnergyDataSettings(m_doc);

                    if (settings != null)
                    {
                        if (BuildingService_ComboBox.SelectedItem != null)
                            settings.ServiceType = m_serviceType = (gbXMLServiceType)BuildingService_ComboBox.SelectedIndex;

                        if (BuildingInfiltrationClass_ComboBox.SelectedItem != null)
                            settings.BuildingConstructionClass = m_infiltrationClass = (HVACLoadConstructionClass)BuildingInfiltrationClass_ComboBox.SelectedIndex;

                        if (ReportType_ComboBox.SelectedItem != null)
                            settings.ProjectReportType = m_reportType;

                        if (UseLoadCredits_CheckBox != null)
                            settings.UseHeatingCredits = m_useLoadsCredit = UseLoadCredits_CheckBox.IsChecked.Value;
                    }
                }
                catch (Autodesk.Revit.Exceptions.InvalidOperationException)
                {
                    // We cannot set our desired Revit shared parameters (probably file not found).
                    // This is a non recoverable error: we have to cancel the loads run.
                    // We must return false like on Cancel Run Analysis.
                    // Throwing an exception triggers Revit crash.
                    //
                    // InvalidOperation exceptions are more serious than other exceptions.
                    return false;
                }
                catch (Exception)
                {
                    // Something unexpected happened: we still want do go to try to run the analysis, but maybe the parameters
                    // of the analytical model won't be set correctly. Calculations may be wrong.
                }

                // This returns true only for a committed transaction. The general catch above
                // still reaches this commit, so the analysis can run with only some settings
                // applied.
                if (trans.Commit() == TransactionStatus.Committed)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Called in the context of the Run Analysis button.
        /// </summary>
        private TransactionStatus RunLoadsAnalysis()
        {
            TransactionStatus status = TransactionStatus.Uninitialized;

            using (Transaction trans = new Transaction(m_doc))
            {
                trans.Start("Create Loads Report");

                // create document view if it is not existing
                // If ViewHVACLoadsReport instance with the same name already exits,
                // the old instance will be returned.
                ViewHVACLoadsReport viewHVACLoadsReport = ViewHVACLoadsReport.Create(
                    m_doc, Properties.Resources.StringLoadsReportName);

                if (viewHVACLoadsReport != null)
                    viewHVACLoadsReport.RunLoadsAnalysis();

                // Regeneration happens inside the transaction, so the report view is up to date
                // before it is committed and shown.
                m_doc.Regenerate();

                status = trans.Commit();

                // The report view is activated only after the commit. A view cannot become active
                // while its document has an open transaction.
                m_uiDoc.ActiveView = viewHVACLoadsReport;
                m_uiDoc.RefreshActiveView();
            }

            return status;
        }

        private void RunAnalysis_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Close the UI first to avoid possible modal action that blocks the UI upon actions like sign out from Presense,
            // sign out from FormaIt or close of Revit.
            // This also triggers following closing order: Loads Calculation UI closing, if opened FormaIt UI dialog closing
            // and lastly Revit which results in Revit crash.
            base.DialogResult = true;
            // The window is closed before any model change, so that sign-out or application
            // shutdown cannot be blocked by a modal window that is still open. The parameters and
            // the report are then run after closing.
            this.Close();

            bool success = this.SetParametersForLoadsAnalysis();
            // The report is run only when the settings transaction committed. An
            // InvalidOperationException while setting the values ends the run, like a cancel.
            if (success) this.RunLoadsAnalysis();
        }

        private void Cancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Close the UI first to avoid possible modal action that blocks the UI upon actions like sign out from Presense,
            // sign out from FormaIt or close of Revit.
            // This also triggers following closing order: Loads Calculation UI closing, if opened FormaIt UI dialog closing
            // and lastly Revit which results in Revit crash.
            base.DialogResult = false;
            // The window is closed the same way as for Run Analysis. No settings are written and
            // no report is made.
            this.Close();
        }

        /// <summary>
        /// Used to launch help when button pressed
        /// </summary>
        protected override bool OnContextHelp()
        {
            // The help topic is opened by its context id. Returning true marks the help request as
            // handled.
            ContextualHelp contextHelp = new ContextualHelp(ContextualHelpType.ChmFile, "HID_LOADS_ANALYSIS");
            contextHelp.Launch();

            return true;
        }

        private void ReportType_ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string val = ReportType_ComboBox.SelectedItem as string;
            // When no label matches, for example while the selection is cleared, m_reportType
            // keeps its previous value.
            foreach (HVACLoadLoadsReportType key in s_reportTypes.Keys)
            {
                if (s_reportTypes[key] == val)
                    m_reportType = key;
            }
        }
    }
}
