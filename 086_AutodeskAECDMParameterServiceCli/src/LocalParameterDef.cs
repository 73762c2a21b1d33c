namespace Autodesk.AECDM.ParameterServiceClient.Abstractions
{
    /// <summary>
    /// A definition as supplied by the caller before creation; LocalParameterDefId lets results be
    /// matched back to inputs.
    /// </summary>
    public class LocalParameterDef
    {
        /// <summary>
        /// Get and set local parameter id to reference for service
        /// </summary>
        public string LocalParameterDefId { get; set; }
        /// <summary>
        /// Get and set local parameter definition name
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Get and set local parameter data type
        /// </summary>
        public string DataTypeId { get; set; }
        /// <summary>
        /// Get and set local parameter readonly state
        /// </summary>
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// Get and set version
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// The isReadyOnly argument sets IsReadOnly.
        /// </summary>
        public LocalParameterDef(string localParameterId, string name, string dataTypeId, bool isReadyOnly)
        {
            LocalParameterDefId = localParameterId;
            Name = name;
            DataTypeId = dataTypeId;
            IsReadOnly = isReadyOnly;
            // Every new instance starts at version "1.0.0"; set Version afterwards to send a
            // different one.
            Version = "1.0.0";
        }
    }
}
