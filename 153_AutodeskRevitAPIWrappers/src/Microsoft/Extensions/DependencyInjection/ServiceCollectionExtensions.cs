/*
 * Registers the Revit adapter statics and factories as singletons in a Microsoft dependency
 * injection container. TryAddSingleton skips any interface that already has a registration, so a
 * caller who registers its own implementation first keeps it, and calling this method twice adds
 * nothing new.
 */
using Autodesk.Revit.API.Wrappers.DB;
using Autodesk.Revit.API.Wrappers.DB.DirectContext3D;
using Autodesk.Revit.API.Wrappers.DB.DirectContext3D.Impl;
using Autodesk.Revit.API.Wrappers.DB.ExtensibleStorage;
using Autodesk.Revit.API.Wrappers.DB.ExtensibleStorage.Impl;
using Autodesk.Revit.API.Wrappers.DB.Impl;
using Autodesk.Revit.API.Wrappers.Factories;
using Autodesk.Revit.API.Wrappers.Factories.ExtensibleStorage;
using Autodesk.Revit.API.Wrappers.Factories.ExtensibleStorage.Impl;
using Autodesk.Revit.API.Wrappers.Factories.Impl;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace Microsoft.Extensions.DependencyInjection;

public static class ServiceCollectionExtensions
{
    /// <summary>
    /// Returns the same collection it was given, so calls can be chained.
    /// </summary>
    public static IServiceCollection AddRevitAPIAdapters(this IServiceCollection services)
    {
        // Static
        services.TryAddSingleton<IDrawContextStatic, DrawContextStaticAdapter>();
        services.TryAddSingleton<IIndexTriangleStatic, IndexTriangleStaticAdapter>();
        services.TryAddSingleton<IVertexPositionColoredStatic, VertexPositionColoredStaticAdapter>();
        services.TryAddSingleton<IVertexPositionNormalColoredStatic, VertexPositionNormalColoredStaticAdapter>();
        services.TryAddSingleton<IVertexPositionStatic, VertexPositionStaticAdapter>();
        services.TryAddSingleton<ISchemaStatic, SchemaStaticAdapter>();
        services.TryAddSingleton<IDirectShapeStatic, DirectShapeStaticAdapter>();
        services.TryAddSingleton<ISpecTypeIdStatic, SpecTypeIdStaticAdapter>();
        services.TryAddSingleton<IUnitTypeIdStatic, UnitTypeIdStaticAdapter>();
        services.TryAddSingleton<IElementIdStatic, ElementIdStaticAdapter>();
        services.TryAddSingleton<ITemporaryGraphicsManagerStatic, TemporaryGraphicsManagerStaticAdapter>();
        services.TryAddSingleton<IView3DStatic, View3DStaticAdapter>();

        // Factories
        services.TryAddSingleton<IEntityFactory, EntityFactory>();
        services.TryAddSingleton<ISchemaBuilderFactory, SchemaBuilderFactory>();
        // AdapterFactory takes the DirectShape, DrawContext, IndexTriangle and three vertex static
        // wrappers plus IViewFactory through its constructor, all registered in this method; their
        // order does not matter because the container resolves them only when AdapterFactory is
        // first requested.
        services.TryAddSingleton<IAdapterFactory, AdapterFactory>();
        services.TryAddSingleton<IFilteredElementCollectorFactory, FilteredElementCollectorFactory>();
        services.TryAddSingleton<IViewFactory, ViewFactory>();
        services.TryAddSingleton<IBoundingBoxUVAdapterFactory, BoundingBoxUVAdapterFactory>();
        // This singleton is a different object from the one AdapterFactory.TemporaryGraphics
        // creates lazily, though both use the same static manager adapter.
        services.TryAddSingleton<ITemporaryGraphicsFactory, TemporaryGraphicsFactory>();
        services.TryAddSingleton<IImageExportOptionsFactory, ImageExportOptionsFactory>();
        services.TryAddSingleton<IViewOrientation3DFactory, ViewOrientation3DFactory>();
        services.TryAddSingleton<IXYZFactory, XYZFactory>();
        return services;
    }
}
