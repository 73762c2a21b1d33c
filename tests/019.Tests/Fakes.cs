/*
 * Stands in for the host side of the converter pipeline. FakeElement holds a fixed parameter list
 * and hands it back unchanged in its given order. FakeParameterUtil exports those parameters as
 * they are and carries the schema set and type-id map that a test fills in. FakeRevitProxy answers
 * fixed model facts. AxisProvider gives every element the same line. Members the tests are not
 * meant to reach throw NotSupportedException, so any pipeline path that calls them fails the test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AECDM.ComponentProvider.Abstractions;
using Autodesk.AECDM.DataTypes.Aec;
using Autodesk.AECDM.DataTypes.Geometry;
using Autodesk.AECDM.DataTypes.Geometry.Curve;
using Autodesk.AECDM.DataTypes.Math;
using Autodesk.AECDM.Revit.RevitAPIProxy.Abstractions;
using Autodesk.AECDM.Schema.SchemaRepository;
using Autodesk.AECDM.TraversalAPI.Abstractions;

namespace Autodesk.AECDM.DataConverter.Tests;

// Small in-memory model for the pipeline: an element with parameters, the parameter utility and the host proxy.
internal sealed class FakeCategory : ICategoryProxy
{
    public long? GetId() => -2000011;
    /// <summary>
    /// The pipeline test expects this category to come out in the JSON as walls-2.0.0.
    /// </summary>
    public string GetBuiltInCategoryTypeId() => "autodesk.revit.category.family:walls-1.0.0";
}

/// <summary>
/// Every member returns zero, empty or false. This leaves the parameter's own type id as the only
/// thing that identifies it.
/// </summary>
internal sealed class FakeDefinition : IInternalDefinitionProxy
{
    public long GetId() => 0;
    public string GetName() => "";
    public string GetTypeId() => "";
    public bool IsVisible() => true;
    public string GetGroupTypeId() => "";
    public string GetDataTypeId() => "";
    public bool IsDataTypeBooleanYesNo() => false;
    public bool IsDataTypeNumber() => false;
}

/// <summary>
/// The runtime type of value decides which of IsInteger, IsDouble and IsString is true. A null
/// value makes HasValue false. The As methods cast directly, so asking for the wrong type throws
/// InvalidCastException.
/// </summary>
internal sealed class FakeParameter(string typeId, ParameterType type, object value) : IParameterProxy
{
    public IInternalDefinitionProxy Definition { get; } = new FakeDefinition();
    /// <summary>
    /// The id comes from string.GetHashCode. On .NET Core that hash differs between processes, so
    /// ids hold only within one run.
    /// </summary>
    public long GetId() => typeId.GetHashCode();
    public bool HasValue() => value != null;
    public bool IsVisible() => true;
    public bool IsBuiltInParameter() => type == ParameterType.BuiltIn;
    public bool IsReadOnly() => false;
    public bool IsNone() => false;
    public bool IsInteger() => value is int;
    public bool IsDouble() => value is double;
    public bool IsString() => value is string;
    public bool IsElementId() => false;
    public string GetTypeId() => typeId;
    public ParameterType GetParameterType() => type;
    public bool IsValidElementId() => false;
    public int AsInteger() => (int)value;
    public double AsDouble() => (double)value;
    /// <summary>
    /// The raw value is scaled by 0.3048. The wall height of 10.0 therefore appears as 3.048 in the
    /// pipeline test's expected JSON.
    /// </summary>
    public double AsDoubleInForgeStorageUnit() => (double)value * 0.3048;
    public string AsString() => (string)value;
    public long AsElementIdValue() => throw new NotSupportedException();
}

internal sealed class FakeElement(long id, string name, params IParameterProxy[] parameters) : IElementProxy
{
    public IList<IParameterProxy> Parameters { get; } = parameters;
    /// <summary>
    /// Lookup by built-in id is not supported, so the pipeline must find parameters through
    /// GetOrderedParameters.
    /// </summary>
    public IParameterProxy GetParameter(long builtinParameterId) => throw new NotSupportedException();
    public IList<IParameterProxy> GetOrderedParameters() => Parameters;
    public long GetId() => id;
    public long? GetCategoryId() => -2000011;
    public ICategoryProxy GetCategory() => new FakeCategory();
    public string GetName() => name;
    /// <summary>
    /// The unique id is derived from the numeric id; for example, 42 gives "uid-42".
    /// </summary>
    public string GetUniqueId() => $"uid-{id}";
    public string GetFamilyName() => "Basic Wall";
    public string GetElementTypeName() => "Generic - 200mm";
    public bool IsElementType() => false;
    public bool AllowsComponentType(string componentTypeId) => true;
    public IElementProxy GetOtherElement(long otherId) => throw new NotSupportedException();
    /// <summary>
    /// Returns itself, so code that unwraps the host element gets this fake back.
    /// </summary>
    public object GetElement() => this;
    public bool HasValidCategoryId() => true;
    public bool IsActiveSite() => false;
    public IElementProxy GetSiteLocationElement() => null;
}

internal sealed class FakeParameterUtil(HashSet<RevitCustomParameterSchema> schemas) : IParameterUtilProxy
{
    public HashSet<RevitCustomParameterSchema> CustomParameterSchemas { get; } = schemas;
    public Dictionary<string, string> TypeIdInRevitToASRTypeId { get; } = new();
    /// <summary>
    /// Returns no schema for any definition, so parameter schemas are found through the schema set
    /// and TypeIdInRevitToASRTypeId.
    /// </summary>
    public IParameterSchema GetParameterSchema(IDefinitionProxy definitionProxy) => null;
    public Dictionary<string, string> GetSpecialBuiltInParameterSchemaV2(Version revitVersion) => new();
    public Dictionary<string, string> GetParameterSchemaNameOverridesMap() => new();
    /// <summary>
    /// Every ordered parameter is exported, including ones with no schema, so skipping them is left
    /// to the pipeline.
    /// </summary>
    public List<IParameterProxy> GetExportedParameters(IElementProxy element) => element.GetOrderedParameters().ToList();
}

internal sealed class FakeRevitProxy : IRevitProxy
{
    /// <summary>
    /// Enumerating the whole model is not supported, so the pipeline must work only on elements
    /// passed in directly.
    /// </summary>
    public IEnumerable<IElementProxy> GetExportedElements(bool includeGeometricClosure = false) => throw new NotSupportedException();
    public IEnumerable<IInternalDefinitionProxy> GetUserCreatedParameters() => throw new NotSupportedException();
    public void GetChangedElements(Guid episode, out HashSet<IElementProxy> createElements, out HashSet<IElementProxy> updateElements, out HashSet<long> deleteElementIds) => throw new NotSupportedException();
    /// <summary>
    /// Returns no dependency elements, so only the traversed element itself is produced.
    /// </summary>
    public IEnumerable<IElementProxy> GetClosureElements(IDictionary<long, ISet<string>> closure) => Enumerable.Empty<IElementProxy>();
    public IElementProxy GetProjectLocationElement() => null;
    public Guid GetModelGuid() => Guid.Empty;
    public bool IsCloudModel => false;
    public bool IsWorksharedModel => false;
    public Version GetRevitAPIVersion() => new Version(26, 0);
    public string GetRevitVersionName() => "2026";
    public HashSet<string> GetCategorySchemaTypeIdSet() => new();
    public string GetPathName() => "model.rvt";
}

// A caller's geometry provider: the element's location line as its axis representation.
internal sealed class AxisProvider : ComponentProviderBase<IElementProxy>
{
    public override bool ApplicableTo(IElementProxy element) => true;
    /// <summary>
    /// A finite range from 0 to 5 at point (1, 2, 0) along +X. The pipeline test expects exactly
    /// these numbers under representation.axis.
    /// </summary>
    public override ComplexSingleBase GetComponentFor(IElementProxy element) =>
        Component.Representation.Axis(new Line(Paramrange.Finite(0, 5), new Point3d(1, 2, 0), new Vector3d(1, 0, 0)));
    public override string GetTypeId() => "autodesk.aec:component.representation.axis-1.0.0";
}
