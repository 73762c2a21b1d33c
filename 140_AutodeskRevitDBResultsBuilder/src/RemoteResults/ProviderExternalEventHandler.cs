namespace Autodesk.Revit.DB.ResultsBuilder.RemoteResults
{
    /// <summary>
    /// Runs the providers' waiting notifications in the host's API context.
    /// </summary>
    class ProviderExternalEventHandler : Autodesk.Revit.UI.IExternalEventHandler
    {
        public void Execute(Autodesk.Revit.UI.UIApplication app)
        {
            ResultsProviderService.ExectuteAllEvents();
        }

        public string GetName()
        {
            return "ResultsBuilder provider events";
        }
    }
}
