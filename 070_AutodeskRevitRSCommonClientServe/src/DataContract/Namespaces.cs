namespace Autodesk.Revit.RS.Common.ClientServer.DataContract
{
    /// <summary>
    /// The XML namespaces of the service's data and message contracts on the wire.
    /// </summary>
    public static class Namespaces
    {
        public const string MODEL_NAMESPACE = "http://Autodesk.Revit.RevitServer.DataContract.Model";
        public const string MESSAGE_NAMESPACE = "http://Autodesk.Revit.RevitServer.DataContract.Message";
        public const string MODEL_ACCESS_NAMESPACE = "http://Autodesk.Revit.RevitServer.DataContract.ModelAccess";
        public const string LOCKS_NAMESPACE = "http://Autodesk.Revit.RevitServer.DataContract.Locks";
    }
}
