using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace Autodesk.Revit.API.Wrappers.DB.ExtensibleStorage.Impl;

/// <inheritdoc cref="IField" />
[ExcludeFromCodeCoverage]
public class FieldAdapter(Field instance) : RevitAdapter<Field>(instance), IField
{
    /// <inheritdoc />
    public string FieldName => Instance.FieldName;
}
