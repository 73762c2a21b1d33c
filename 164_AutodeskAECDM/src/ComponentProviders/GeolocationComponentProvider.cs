using Autodesk.AECDM.Conversion.Tools;
using Autodesk.AECDM.DataTypes.Constants;
using Autodesk.AECDM.Revit.Conversion.Tools;
using Autodesk.AECDM.RevitConversion.Interface;
using Autodesk.AECDM.Revit.RevitAPIProxy.Abstractions;
using Autodesk.AECDM.TraversalAPI.Abstractions;
using Microsoft.Extensions.Logging;
using System;

/// <summary>
/// Defines a component provider responsible for processing Revit elements to extract and convert
/// geolocation information into a component implementing the ComplexSingleBase interface defined in
/// the DataTypesGen NuGet package.
/// </summary>
/// <remarks>  
/// ID:  autodesk.aec.geospatial:component.geolocationInfo-2.0.0 
/// </remarks>

namespace Autodesk.AECDM.ComponentProviders
{
    using Autodesk.AECDM.ComponentProvider.Abstractions;
    using System.ComponentModel.Composition;

    /// <summary>
    /// AECDM Geolocation component provider for Revit
    /// </summary>
    [Export(typeof(IComponentProvider<IElementProxy>))]
    public sealed class GeolocationComponentProvider : Autodesk.AECDM.Conversion.Tools.ComponentProviderBase<IElementProxy>
    {
        /// <summary>
        /// Chosen once at construction from the Revit API version, so it stays fixed for the
        /// provider's lifetime.
        /// </summary>
        private readonly IConverter _geolocationComponentConverter;

        /// <summary>
        /// Creates an <see cref="GeolocationComponentProvider"/> and initializes its converter based on Revit API version.
        /// </summary>
        [ImportingConstructor]        
        public GeolocationComponentProvider(
            IRevitProxy revitProxy,
            IIdentityProvider identityProvider,
            ILogger log,
            IDependencyCollector dependencyCollector,
            [Import("LineageUrn")] string lineageUrn) : base(identityProvider, log, dependencyCollector, ClassID.GeolocationInfo, lineageUrn)
        {
            // The converter is built with the base class Context, which carries the
            // GeolocationInfo class id and lineage URN passed to base.
            IConverterFactory factory = ConverterFactory.GetFactory(revitProxy.GetRevitAPIVersion());
            _geolocationComponentConverter = factory.CreateConverter(ClassID.GeolocationInfo, Context);
        }

        /// <inheritdoc/>
        public override bool ApplicableTo(IElementProxy element)
        {
            // Applicability is delegated entirely to the converter, so the elements this provider
            // handles follow the converter's CanConvert rules.
            return _geolocationComponentConverter.CanConvert(element);
        }

        /// <inheritdoc/>
        public override ComplexSingleBase? GetComponentFor(IElementProxy element)
        {
            // Null is rejected here explicitly; ApplicableTo passes null straight to the
            // converter.
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }

            // May return null when the converter yields nothing for the element.
            return _geolocationComponentConverter.Convert(element);
        }
    }
}
