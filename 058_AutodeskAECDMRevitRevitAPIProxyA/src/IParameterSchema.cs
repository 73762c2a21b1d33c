namespace Autodesk.AECDM.Revit.RevitAPIProxy.Abstractions
{
    /// <summary>
    /// Schema entry for one parameter as it is sent to the AEC schema. ParameterType holds the
    /// schema data type string, not the ParameterType enum.
    /// </summary>
    public interface IParameterSchema
    {
        /// <summary>
        /// Stable key for the parameter across exports.
        /// </summary>
        string ParameterUniqueId { get; }

        string ParameterSpecId { get; }

        string TypeId { get; }

        string ParameterCategoryTypeId { get; }

        string ParameterDescription { get; }

        string ParameterName { get; }

        /// <summary>
        /// The whole schema entry as raw JSON, kept alongside the parsed fields.
        /// </summary>
        string ParameterRawJsonString { get; }

        /// <summary>
        /// Indicates whether or not the parameter is read-only within Revit.
        /// </summary>
        bool ParameterIsReadOnly { get; }

        /// <summary>
        /// Returns the string fed into the AEC Schema as the parameter's data type.
        /// </summary>
        string ParameterType { get; }

        /// <summary>
        /// Returns <c>true</c> if currently stored as local parameter
        /// </summary>
        bool IsLocalParameter();

        /// <summary>
        /// Returns <c>true</c> if currently stored as shared parameter
        /// </summary>
        bool IsSharedParameter();
    }
}
