/*
 * Sets how many element parameters a read returns, from none up to all.
 */
namespace Autodesk.MCP.Tools.Tools.ReadModel.Model;

public enum ParametersOutputType
{
    None = 0,

    KeyParameters = 1,

    SpecificParameters = 2,

    AllParameters = 3,
}
