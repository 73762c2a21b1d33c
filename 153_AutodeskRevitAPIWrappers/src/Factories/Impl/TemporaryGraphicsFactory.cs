/*
 * Creates adapters for Revit temporary graphics: in-canvas control data built from an image path
 * and a point, the built-in multi-server handler service taken from the external service registry,
 * and the temporary graphics manager of a document. Every instance of this factory shares one
 * static manager adapter.
 */
using System.Diagnostics.CodeAnalysis;
using Autodesk.Extensions;
using Autodesk.Revit.API.Wrappers.DB;
using Autodesk.Revit.API.Wrappers.DB.ExternalService;
using Autodesk.Revit.API.Wrappers.DB.ExternalService.Impl;
using Autodesk.Revit.API.Wrappers.DB.Impl;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;

namespace Autodesk.Revit.API.Wrappers.Factories.Impl;

/// <summary>
///     Produces concrete instances of ICR temporary graphics related adapters
/// </summary>
[ExcludeFromCodeCoverage]
public class TemporaryGraphicsFactory : ITemporaryGraphicsFactory
{
    /// <summary>
    /// Static, so the instance registered in dependency injection and the ones
    /// AdapterFactory.TemporaryGraphics creates lazily all use this same manager adapter.
    /// </summary>
    private static readonly TemporaryGraphicsManagerStaticAdapter _temporaryGraphicsManager = new();

    public IInCanvasControlData CreateInCanvasControlData(string imagePath, IXYZ xyz)
    {
        Check.IsNotNull(imagePath, "imagePath");
        Check.IsNotNull(xyz, "xyz");
        return new InCanvasControlDataAdapter(new InCanvasControlData(imagePath,
            xyz.ToRevit<XYZ>()));
    }

    public IMultiServerService CreateHandlerService()
    {
        // The `as` cast gives null both when the registry returns nothing and when it returns a
        // service that is not a MultiServerService, and both cases reach the exception below.
        MultiServerService? handlerService =
            ExternalServiceRegistry.GetService(global::Autodesk.Revit.DB.ExternalService.ExternalServices.BuiltInExternalServices.TemporaryGraphicsHandlerService) as
                MultiServerService;

        // Fail if a concrete Revit implementation cannot be obtained.
        if (handlerService == null)
        {
            // The message carries the Guid of the built-in service, read through the GuidEnum
            // cast.
            throw new InvalidOperationException("Unable to created built in external service for temporary graphics handling. Service ID: " + ((GuidEnum)global::Autodesk.Revit.DB.ExternalService.ExternalServices.BuiltInExternalServices.TemporaryGraphicsHandlerService).Guid);
        }

        return new MultiServerServiceAdapter(handlerService!);
    }

    public ITemporaryGraphicsManager GetManager(IDocument document)
    {
        // Returns whatever the shared static adapter gives for this document, with no caching
        // here.
        return _temporaryGraphicsManager.GetTemporaryGraphicsManager(document);
    }
}
