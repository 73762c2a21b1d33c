using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Revit.API.Wrappers.DB.ExternalService.Impl;

/// <inheritdoc cref="IExternalServer" />
[ExcludeFromCodeCoverage]
public class ExternalServerAdapter(Autodesk.Revit.DB.ExternalService.IExternalServer instance)
    : RevitAdapter<Autodesk.Revit.DB.ExternalService.IExternalServer>(instance), IExternalServer
{
    /// <inheritdoc />
    public string GetDescription() => Instance.GetDescription();

    /// <inheritdoc />
    public string GetName() => Instance.GetName();

    /// <inheritdoc />
    public Guid GetServerId() => Instance.GetServerId();

    /// <inheritdoc />
    public string GetVendorId() => Instance.GetVendorId();
}
