/*
 * Runs the Lightbox rules engine over the whole active document after the user picks one element
 * that passes ExternalDataInstanceSelectionFilter. The picked reference only gates the run and is
 * not passed to RulesEngine. Cancelling the pick or any other failure is caught and logged, and
 * the command reports success either way.
 */
using Autodesk.LightboxDB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.ApplicationServices;
using Autodesk.LightboxUI.Filters;
using Autodesk.LightboxUI.logger;

namespace Autodesk.LightboxUI
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    [Journaling(JournalingMode.UsingCommandData)]
    public class CmdApplyRulesOnChanges : IExternalCommand
    {
        public Autodesk.Revit.UI.Result Execute(Autodesk.Revit.UI.ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            // Null-conditional access lets a missing active document skip the pick, leaving
            // reference1 null so the rules never run.
            UIDocument uiDoc = commandData?.Application?.ActiveUIDocument;

            try
            {
                Reference reference1 = uiDoc?.Selection?.PickObject(
                        ObjectType.Element,
                        new ExternalDataInstanceSelectionFilter(),
                        "Select an external instance:");
                if (null != reference1)
                {
                    RulesEngine.ExecuteRules(uiDoc.Document);
                }
            }
            catch (System.Exception ex)
            {
                Application.PostInHouseDbgWarn(ex.Message);
            }

            return Autodesk.Revit.UI.Result.Succeeded;
        }
    }
}
