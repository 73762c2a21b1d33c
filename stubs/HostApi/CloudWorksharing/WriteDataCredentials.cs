// Stand-in for the host's cloud worksharing model-data layer: WriteDataCredentials, temporary storage credentials and the object key format.
namespace Autodesk.Revit.CloudWorksharing.ModelData.DataContracts
{
    public class WriteDataCredentials
    {
        /// <summary>The object key format; {0} takes the file's name under the model.</summary>
        public string Path { get; set; }

        public string AccessKey { get; set; }

        public string SecretAccessKey { get; set; }

        public string SessionToken { get; set; }
    }
}
