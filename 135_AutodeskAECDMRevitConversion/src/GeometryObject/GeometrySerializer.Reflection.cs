using System.Reflection;

namespace Autodesk.AECDM.RevitConversion.GeometryObject;

/// <summary>
/// Implementation detail of <see cref="GeometrySerializer"/> which allows
/// to encapsulate reflection.
/// </summary>
internal sealed class GeometrySerializerImpl
{
    /// <summary>
    /// Generic DispatchProxy.Create closed over the Revit converter interface and ConverterProxy;
    /// it is resolved once here and invoked per serialization call.
    /// </summary>
    private readonly MethodInfo _proxyCreator;
    private readonly MethodInfo _serializeMethod;

    public int Version { get; } = 1;

    internal GeometrySerializerImpl(Assembly assembly)
    {
        _proxyCreator   = GetProxyCreator(assembly);

        // The Revit serialization utilities are only reached by reflection, so a missing type
        // surfaces here at construction rather than on first use.
        var serializerType = assembly.GetType("Autodesk.Revit.DB.GeometrySerializationUtils")
            ?? throw new ArgumentException("The assembly does not contain the expected type.", nameof(assembly));

        _serializeMethod = GetSerializeMethod(serializerType);
        // Overrides the initializer default of 1 with the version the assembly reports, which is
        // also 1 when it exposes no Version property.
        Version          = GetSerializerVersion(serializerType);
    }

    private static MethodInfo GetProxyCreator(Assembly assembly)
    {
        var converterType = assembly.GetType("Autodesk.Revit.DB.IATFGeometrySerializationIdConverter");
        if (converterType is null)
            throw new ArgumentException("The assembly does not contain the expected type.", nameof(assembly));

        // Picks the Create overload with two generic arguments and no parameters, so the interface
        // type and the proxy class can both be supplied at runtime.
        var generic = typeof(DispatchProxy).GetMethods(BindingFlags.Static | BindingFlags.Public)
            .FirstOrDefault(m => m.Name == "Create"
                && m.IsGenericMethodDefinition
                && m.GetGenericArguments().Length == 2
                && m.GetParameters().Length == 0);

        var creator = generic?.MakeGenericMethod(converterType, typeof(ConverterProxy));
        if (creator is null)
            throw new ArgumentException("The assembly does not contain the expected type.", nameof(assembly));

        return creator;
    }

    private static MethodInfo GetSerializeMethod(Type serializerType)
    {
        // The serialize method is static and non-public, so both binding flags are required; a
        // public-only lookup would return null and throw.
        return serializerType.GetMethod("SerializeGeometryAsBinaries", BindingFlags.Static | BindingFlags.NonPublic)
            ?? throw new ArgumentException("The assembly does not contain the expected method.", nameof(serializerType));
    }

    private static int GetSerializerVersion(Type serializerType)
    {
        var property = serializerType.GetProperty("Version", BindingFlags.Static | BindingFlags.Public);
        // An assembly that exposes no Version property is treated as version 1 instead of failing.
        if (property is null)
            return 1;

        // Only an int property is accepted; any other property type means an unexpected assembly
        // shape and is rejected.
        if (property.PropertyType != typeof(int))
            throw new ArgumentException("The type does not contain the expected property.", nameof(serializerType));

        return (property.GetValue(null)
            ?? throw new ArgumentException("The type does not contain the expected property.", nameof(serializerType))) is int versionValue ? versionValue : 1;
    }

    // The proxy is created per call, since each call uses a different context.
    private object BuildConverter(HasAECDMContext parent)
    {
        // Each Invoke yields a new proxy instance, so contexts set on one call never leak into
        // another.
        if (_proxyCreator.Invoke(null, null) is not ConverterProxy proxy)
            throw new InvalidOperationException("Failed to create ConverterProxy instance.");

        proxy.SetContext(parent);
        return proxy;
    }

    internal System.Collections.IEnumerable Serialize(
        HasAECDMContext parent,
        Autodesk.Revit.DB.Element element,
        List<Autodesk.Revit.DB.GeometryObject> geometries)
    {
        var converter = BuildConverter(parent);
        // Argument order must match the reflected method's signature exactly: document, element
        // id, geometry list, converter.
        var args = new object[] { element.Document, element.Id, geometries, converter };

        // A non-enumerable return means the reflected signature no longer matches what this code
        // expects.
        return _serializeMethod.Invoke(null, args) as System.Collections.IEnumerable
            ?? throw new InvalidOperationException("Serialization failed, returned value is not an IEnumerable.");
    }
}

/// <summary>
/// Converter proxy for Revit API geometry serialization.
/// </summary>
/// <remarks>
/// <see cref="DispatchProxy"/> must have a public parameterless constructor
/// and implement an interface that the Revit API expects.
/// We simply forward method calls below.
/// </remarks>
public class ConverterProxy : DispatchProxy
{
    private IATFGeometrySerializationIdConverterImpl? _impl;
    internal void SetContext(HasAECDMContext parent)
    {
        _impl = new IATFGeometrySerializationIdConverterImpl(parent);
    }

    /// <summary>
    /// Forwards method calls to the underlying converter implementation through reflection.
    /// </summary>
    /// <param name="targetMethod">Method invoked on the proxy.</param>
    /// <param name="args">Method arguments.</param>
    /// <returns>Returns method return value from the underlying implementation.</returns>
    /// <exception cref="ArgumentNullException">Thrown when <paramref name="targetMethod"/> is <see langword="null"/>.</exception>
    /// <exception cref="InvalidOperationException">Thrown, when the underlying method is missing or returns <see langword="null"/>.</exception>
    protected override object Invoke(MethodInfo? targetMethod, object?[]? args)
    {
        if (targetMethod is null)
            throw new ArgumentNullException(nameof(targetMethod), "Target method cannot be null.");

        // Dispatch is by method name only, so overloads on the implementation would make the
        // lookup ambiguous; a call before SetContext leaves _impl null and throws here.
        var method = _impl?.GetType().GetMethod(targetMethod.Name);
        if (method is null)
            throw new InvalidOperationException($"Method {targetMethod.Name} not found in ConverterImpl.");

        // Any null result is reported as an error, so forwarded methods must always return a
        // value.
        if (method.Invoke(_impl, args) is not { } result)
            throw new InvalidOperationException($"Method {targetMethod.Name} returned null.");

        return result;
    }

    /// <summary>
    /// Public implementation of the Revit API interface which may have had
    /// the included nullability context.
    /// </summary>
    private sealed class IATFGeometrySerializationIdConverterImpl : HasAECDMContext
    {
        internal IATFGeometrySerializationIdConverterImpl(HasAECDMContext parent) : base(parent.Context) { }

        public string GetExternalId(Autodesk.Revit.DB.ElementId elementId)
        {
            // Records the referenced element as a dependency before handing out its id, so the
            // reference is tracked even if the id is only embedded in binary data.
            Context.DependencyCollector.RegisterTotalDependency(elementId.Value);
            // Produces a small JSON object, e.g. {"AecdmId":"abc","Revit Element ID":"42"}, built
            // by interpolation; the interpolated values are inserted without escaping.
            return $"{{\"AecdmId\":\"{Context.GetAECDMId(elementId.Value)}\",\"Revit Element ID\":\"{elementId.Value}\"}}";
        }
    }
}
