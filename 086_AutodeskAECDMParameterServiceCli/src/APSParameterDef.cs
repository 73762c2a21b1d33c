namespace Autodesk.AECDM.ParameterServiceClient.Abstractions
{
    /// <summary>
    /// A definition as returned by the service; private setters keep it fixed once it is built.
    /// </summary>
    public class APSParameterDef
    {
        /// <summary>
        /// Get and set parameter definition id
        /// </summary>
        public string APSParameterDefId { get; private set; }
        
        /// <summary>
        /// Get and set parameter definition name
        /// </summary>
        public string Name { get; private set; } 

        /// <summary>
        /// Get and set data type id
        /// </summary>
        public string DataTypeId { get; private set; }

        /// <summary>
        /// Get and set is read only
        /// </summary>
        public bool IsReadOnly { get; private set; }

        /// <summary>
        /// Arguments are stored as given, with no null or format check.
        /// </summary>
        public APSParameterDef(string apsParameterId, string name, string dataTypeId, bool isReadOnly)
        {
            APSParameterDefId = apsParameterId;
            Name = name;
            DataTypeId = dataTypeId;
            IsReadOnly = isReadOnly;
        }
    }
}
