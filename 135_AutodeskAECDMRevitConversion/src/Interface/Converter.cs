/*
 * Defines the base class for turning Revit elements into AECDM components, and a factory that
 * finds concrete converters by their type id. A caller gets a converter from
 * ConverterFactory.CreateConverter and calls WriteToBatch. WriteToBatch sends each proxy through
 * CanConvert and then Convert. Those two methods unwrap the Revit Element, call the subclass
 * hooks, and catch their exceptions as logged errors. Convert also updates the context's per-type
 * encounter and success counters. The factory's static id-to-type map is filled by reflection over
 * the executing assembly and is shared by every factory instance.
 */
using Autodesk.AECDM.ComponentProvider.Abstractions;
using Autodesk.AECDM.DataTypes.Aec;
using Autodesk.AECDM.Revit.Conversion.Tools;
using Autodesk.AECDM.Revit.RevitAPIProxy.Abstractions;
using Autodesk.AECDM.TraversalAPI.Abstractions;
using Autodesk.AECDM.Utilities;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Autodesk.AECDM.RevitConversion.Interface
{
    /// <summary>
    /// Base class to convert a Revit Element to
    /// a component.
    /// </summary>
    public abstract class Converter : HasAECDMContext, IConverter
    {
        #region Abstract Impl

        /// <summary>
        /// Subclass test for whether an element is eligible. CanConvert catches any exception
        /// thrown here, logs it, and treats it as false.
        /// </summary>
        internal abstract bool CanConvertImpl(Element element);

        /// <summary>
        /// Subclass conversion. Convert logs a null return as a warning and a thrown exception as
        /// an error, and gives null to its caller in both cases.
        /// </summary>
        internal abstract ComplexSingleBase ConvertImpl(Element element);

        #endregion // Abstract

        /// <summary>
        /// Key for the context's encounter and success counters, and the type named in every log
        /// message.
        /// </summary>
        private readonly string _typeId;

        protected Converter(string typeId, AECDMContext context) : base(context)
        {
            // An empty id is rejected too, with the same ArgumentNullException.
            if (string.IsNullOrEmpty(typeId))
            {
                throw new ArgumentNullException(nameof(typeId));
            }
            _typeId = typeId;
        }

        /// <summary>
        /// Forge Type Id associated with this converter.
        /// </summary>
        public string GetTypeId() => _typeId;

        /// <summary>
        /// Convert can still return null after CanConvert passed, when ConvertImpl yields null or
        /// throws, and that null is handed to AddComponent as is.
        /// </summary>
        public virtual void WriteToBatch(
            IEnumerable<IElementProxy> sourceElements,
            IEntityBatchBuilder<IElementProxy> builder)
        {
            foreach (var element in sourceElements)
            {
                if (CanConvert(element))
                {
                    builder.AddComponent(element, Convert(element));
                }
            }
        }

        /// <summary>
        /// Throws ArgumentException when the proxy wraps anything other than a Revit Element.
        /// </summary>
        protected static Element GetRevitElement(IElementProxy element) => element.GetElement() as Element ??
            throw new ArgumentException("Element is not of type Autodesk.Revit.DB.Element", nameof(element));

        public bool CanConvert(IElementProxy element)
        {
            // A proxy that does not wrap an Element gives false without calling CanConvertImpl and
            // without logging.
            if (element.GetElement() is not Element revitElement)
                return false;

            try
            {
                return CanConvertImpl(revitElement);
            }
            catch (Exception ex)
            {
                Context.LogError(
                    $"Element ({revitElement.Id.Value}:{revitElement.Category?.Name ?? "[NULL Category]"}) could not be checked for conversion to {GetTypeId()}: {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// The core element conversion. The element source
        /// MUST be an Autodesk.Revit.DB.Element, but the interface
        /// used here means that the parameter doesn't have any 
        /// dependency on the Revit API at build time.
        /// </summary>
        public ComplexSingleBase Convert(IElementProxy element)
        {
            // Counted before any work, so failures count as encounters. For example, 10 calls with
            // 2 null results give 10 encounters and 8 successes.
            Context.IncrementComponentEncounter(GetTypeId());

            // This is outside the try, so a non-Element proxy throws to the caller instead of
            // being logged.
            var revitElement = GetRevitElement(element);
            try
            {
                var data = ConvertImpl(revitElement);
                if (null == data)
                {
                    Context.LogWarning(
                        $"Element ({revitElement.Id.Value}:{revitElement.Category?.Name ?? "[NULL Category]"}) could not be converted to {GetTypeId()}.", 
                        $"Element ({{revitElement.Id.Value}}:{revitElement.Category?.Name ?? ""}) could not be converted to {GetTypeId()}.");
                    return null;
                }
                Context.IncrementComponentSuccess(GetTypeId());
                return data;
            }
            catch (Exception ex)
            {
                Context.LogError($"Element ({revitElement.Id.Value}:{revitElement.Category?.Name ?? "[NULL Category]"}) could not be converted to {GetTypeId()}: {ex.Message}");
                return null;
            }
        }

        /// <summary>
        /// Hook for subclasses to run work after all elements have been written; the base does
        /// nothing.
        /// </summary>
        public virtual void Finish() { }
    }

    /// <summary>
    /// A factory providing the converter registered for
    /// each type id.
    /// </summary>
    public sealed class ConverterFactory : IConverterFactory
    {
        /// <summary>
        /// Static map shared by all factory instances. RegisterAll clears and rebuilds it.
        /// </summary>
        private static Dictionary<string, Type> _converterTypes = new();

        /// <summary>
        /// Reads a public static string property named TypeId by reflection. A missing, non-string,
        /// null or empty TypeId throws. A later type with the same id overwrites the earlier entry.
        /// </summary>
        internal static bool Register(Type converterType)
        {
            var typeIdProperty = converterType.GetProperty("TypeId",
                BindingFlags.Public | BindingFlags.Static);
            if (null == typeIdProperty)
            {
                throw new ArgumentException(
                    $"TypeId property not found in {converterType.Name}", nameof(converterType));
            }

            if (typeIdProperty.PropertyType != typeof(string))
            {
                throw new ArgumentException(
                    $"TypeId property in {converterType.Name} is not of type string", nameof(converterType));
            }
#pragma warning disable CS8603 // Possible null reference return.
            // Null target because the property is static.
            var typeId = typeIdProperty.GetValue(null) as string;
            if (string.IsNullOrEmpty(typeId))
            {
                throw new ArgumentException(
                    $"TypeId property in {converterType.Name} is null or empty", nameof(converterType));
            }

            _converterTypes[typeId] = converterType;
            return true;
        }

        /// <summary>
        /// Registers every concrete class in this assembly that implements IConverter. The abstract
        /// Converter is skipped by IsAbstract. Any exception from Register propagates out of the
        /// factory's construction.
        /// </summary>
        private static bool RegisterAll()
        {
            _converterTypes.Clear();
            var converterType = typeof(IConverter);
            foreach (var type in Assembly.GetExecutingAssembly().GetTypes()
                .Where(t => t.IsClass && !t.IsAbstract && converterType.IsAssignableFrom(t)))
            {
                if (!Register(type))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Instance field initializer, so each new ConverterFactory rescans the assembly. The
        /// constructor retries only when this scan returned false.
        /// </summary>
        private bool _isRegistered = RegisterAll();

        /// <summary>One factory serves every host API version here.</summary>
        public static IConverterFactory GetFactory(Version apiVersion) => new ConverterFactory();

        public ConverterFactory()
        {
            if (!_isRegistered && !RegisterAll())
            {
                throw new InvalidOperationException("Failed to register all converters.");
            }
        }

        public IConverter CreateConverter(string forgeTypeId, AECDMContext context)
        {
            if (string.IsNullOrEmpty(forgeTypeId))
            {
                throw new ArgumentNullException(nameof(forgeTypeId));
            }

#pragma warning disable CS8600
            // An unknown id leaves converterType null, which leads to the ArgumentException below.
            _converterTypes.TryGetValue(forgeTypeId, out var converterType);
            if (null == converterType)
            {
                throw new ArgumentException($"Converter for {forgeTypeId} not found.", nameof(forgeTypeId));
            }
            // GetConstructor with a type array finds only public instance constructors. Each
            // registered converter therefore needs a public constructor taking exactly an
            // AECDMContext.
            var constructor = converterType.GetConstructor(new[] { typeof(AECDMContext) });
            if (constructor == null)
            {
                throw new InvalidOperationException(
                    $"Converter for {forgeTypeId} does not have a constructor that takes Context.");
            }
            // ReSharper disable once ConditionIsAlwaysTrueOrFalse
#pragma warning disable CA1508 // Avoid dead conditional code
            if (constructor.Invoke(new object[] { context }) is IConverter converter)
#pragma warning restore CA1508 // Avoid dead conditional code
            {
                return converter;
            }
             // Reached only when the constructed object does not implement IConverter.
             throw new InvalidOperationException($"Converter for {forgeTypeId} is not of type IConverter.");
#pragma warning restore CS8600
        }
    }
}
