using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Revit.API.Wrappers.DB.Impl;

/// <summary>
/// Used to specify a storage location for models, both workshared and not. 
/// These specifications can generally be communicated to the user in the format 
/// that Revit documentation uses. The format uses UNC paths for server-based 
/// storage locations and the Project name used on BIM 360.
/// </summary>
[ExcludeFromCodeCoverage]
public sealed class ModelPathAdapter : RevitAdapter<ModelPath>, IModelPath
{
    public ModelPathAdapter(ModelPath instance) : base(instance) { }

    /// <summary>
    /// The path corresponds to a local or server-based file path.
    /// </summary>
    public string CentralServerPath => Instance.CentralServerPath;

    /// <summary>
    /// The path corresponds to a cloud model.
    /// Set automatically by Revit; setting this property in the API is ignored.
    /// </summary>
    public bool CloudPath => Instance.CloudPath;

    /// <summary>
    /// True if this object has no path data; otherwise false.
    /// </summary>
    public bool Empty => Instance.Empty;

    /// <summary>
    /// The path corresponds to a server-based file path.
    /// To set this property to true, use CentralServerPath instead.
    /// </summary>
    public bool ServerPath => Instance.ServerPath;

    /// <summary>
    /// Standard dispose pattern; the wrapped host path is released only through this explicit call.
    /// </summary>
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Both GUIDs come straight from the host with no conversion.
    /// </summary>
    public Guid GetModelGUID()
        => Instance.GetModelGUID();

    public Guid GetProjectGUID()
        => Instance.GetProjectGUID();

    /// <summary>
    /// There is no finalizer, so disposing is always true when this is reached.
    /// </summary>
    private void Dispose(bool disposing)
    {
        if (disposing)
            Instance.Dispose();
    }

    /// <summary>
    /// The region for models in BIM 360.
    /// </summary>
    public string Region => Instance.Region;
}
