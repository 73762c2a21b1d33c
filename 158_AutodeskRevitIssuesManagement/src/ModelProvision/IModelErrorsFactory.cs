using Autodesk.Revit.Issues.Management.ModelProvision.DTO;
using System;

namespace Autodesk.Revit.Issues.Management.ModelProvision;

/// <summary>
/// Builds an error response; the exception may be null.
/// </summary>
public interface IModelErrorsFactory
{
    /// <summary>
    /// Simple factory method to create error responses based on exception.
    /// </summary>
    ModelError CreateError(Exception? exception);
}
