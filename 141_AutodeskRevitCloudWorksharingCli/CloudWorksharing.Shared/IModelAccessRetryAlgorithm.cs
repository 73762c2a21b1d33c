namespace Autodesk.Revit.CloudWorksharing.Shared
{
    /// <summary>
    /// How a request that met model access contention is tried again; a request carries it in its
    /// "ModelAccessContentionRetryAlgo" property.
    /// </summary>
    public interface IModelAccessRetryAlgorithm
    {
    }
}
