namespace Autodesk.Revit.Issues.Management.ModelProvision.DTO
{
    /// <summary>
    /// Model and Error are both optional.
    /// </summary>
    public class LoadModelResult
    {
        public Model? Model { get; set; }

        /// <remarks>
        /// This usually exists, when it's not empty, if there's no general error, then the Model.Error contains the error info
        /// </remarks>
        public ModelError? Error { get; set; }
    }
}
