namespace Autodesk.Revit.DB.ResultsBuilder.RemoteResults
{
    /// <summary>
    /// A provider's message to the user.
    /// </summary>
    public class ResultsProviderMessage
    {
        public ResultsProviderMessage(string description)
        {
            Description = description;
        }

        public string Description { get; private set; }
    }
}
