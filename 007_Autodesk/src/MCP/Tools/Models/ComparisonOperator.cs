/*
 * Selects how a parameter filter compares an element's parameter value with the given value.
 */
namespace Autodesk.MCP.Tools.Models
{
    public enum ComparisonOperator
    {
        Equals = 0,
        Contains = 1,
        StartsWith = 2,
        EndsWith = 3,
        GreaterThan = 4,
        LessThan = 5,
    }
}
