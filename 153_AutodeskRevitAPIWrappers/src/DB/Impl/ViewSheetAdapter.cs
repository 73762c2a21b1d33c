/*
 * Exposes a sheet view's number as a read-write property that reads from and writes to the wrapped
 * ViewSheet on every access.
 */
using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.API.Wrappers.DB.Impl;

/// <inheritdoc cref="IViewSheet" />
[ExcludeFromCodeCoverage]
public class ViewSheetAdapter(ViewSheet instance) : ViewAdapterBase<ViewSheet>(instance), IViewSheet
{
    /// <inheritdoc />
    public string SheetNumber
    {
        get => Instance.SheetNumber;
        set => Instance.SheetNumber = value;
    }
}
