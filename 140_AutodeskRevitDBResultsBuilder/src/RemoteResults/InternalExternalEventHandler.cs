namespace Autodesk.Revit.DB.ResultsBuilder.RemoteResults
{
    /// <summary>
    /// Runs the results service's own waiting actions in the host's API context.
    /// </summary>
    class InternalExternalEventHandler : Autodesk.Revit.UI.IExternalEventHandler
    {
        public void Execute(Autodesk.Revit.UI.UIApplication app)
        {
            ResultsProviderService.ExecuteInternalActions();
        }

        public string GetName()
        {
            return "ResultsBuilder internal actions";
        }
    }
}
