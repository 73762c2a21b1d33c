namespace Autodesk.MCP.Tools.Models
{
    public class ParameterModification
    {
        /// <summary>
        /// Value is always sent as a string and must be converted to the parameter's storage type.
        /// </summary>
        public string ParameterName { get; set; }

        public string Value { get; set; }  // Value to set for this parameter
    }
}
