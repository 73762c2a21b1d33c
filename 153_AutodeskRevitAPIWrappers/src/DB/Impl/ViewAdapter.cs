using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.API.Wrappers.DB.Impl;

/// <summary>
/// A concrete wrapper for any view with no dedicated adapter type.
/// </summary>
[ExcludeFromCodeCoverage]
public class ViewAdapter(View instance) : ViewAdapterBase<View>(instance);
