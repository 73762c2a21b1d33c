namespace Autodesk.AECDM.Revit.RevitAPIProxy.Abstractions
{
    /// <summary>
    /// Describes a parameter definition by its group and data type ids. The two flags let callers
    /// classify yes/no and numeric types without parsing the type id strings.
    /// </summary>
    public interface IDefinitionProxy
    {
        /// <summary>
        /// Get the split AEC type ID for Parameter Group
        /// </summary>
        string GetGroupTypeId();

        /// <summary>
        /// Get the split AEC type ID for Parameter Type
        /// </summary>
        string GetDataTypeId();

        /// <summary>
        /// Get whether the Parameter Type is boolean
        /// </summary>
        bool IsDataTypeBooleanYesNo();

        /// <summary>
        /// Get whether the Parameter Type is numeric
        /// </summary>
        bool IsDataTypeNumber();
    }
}
