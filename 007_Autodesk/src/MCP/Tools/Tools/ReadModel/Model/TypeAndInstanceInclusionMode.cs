/*
 * Chooses whether a model read returns element instances, types, or both.
 */
namespace Autodesk.MCP.Tools.Tools.ReadModel.Model;

public enum TypeAndInstanceInclusionMode
{
    InstancesOnly = 0,

    TypesOnly = 1,

    TypesAndInstances = 2,
}
