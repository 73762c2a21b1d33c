namespace Autodesk.Revit.RS.Common.ClientServer.DataContract
{
    /// <summary>
    /// Constants the data contracts share.
    /// </summary>
    public static class CommonConstants
    {
        /// <summary>The XML namespace of the model data contracts.</summary>
        public const string WcfNamespace = Namespaces.MODEL_NAMESPACE;
    }
}
