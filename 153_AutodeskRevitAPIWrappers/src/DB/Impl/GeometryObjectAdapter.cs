/*
 * Generic base for adapters over Revit geometry objects; T must derive from GeometryObject.
 */
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Revit.API.Wrappers.DB.Impl;

[ExcludeFromCodeCoverage]
public class GeometryObjectAdapter<T>(T instance) : RevitAdapter<T>(instance), IGeometryObject where T : GeometryObject;
