using System;
using System.ComponentModel.Composition;
using Autodesk.AECDM;
using Autodesk.AECDM.Conversion.Tools;
using Autodesk.AECDM.Revit.Conversion.Tools;
using Autodesk.AECDM.RevitConversion.Interface;
using Autodesk.AECDM.Revit.RevitAPIProxy.Abstractions;
using Autodesk.AECDM.TraversalAPI.Abstractions;
using Microsoft.Extensions.Logging;
using IComponentProvider = Autodesk.AECDM.ComponentProvider.Abstractions.IComponentProvider<Autodesk.AECDM.Revit.RevitAPIProxy.Abstractions.IElementProxy>;

namespace Autodesk.AECDMGeometry.ComponentProviders
{
    /// <summary>
    /// This component provider generates an origin point component for the given element proxy.
    /// </summary>
    [Export(typeof(IComponentProvider))]
    public sealed class OriginPointComponentProvider : Autodesk.AECDM.Conversion.Tools.ComponentProviderBase<IElementProxy>
    {
        private readonly IConverter _originPointComponentConverter;

        /// <summary>
        /// Creates the provider with a converter for the origin point component.
        /// </summary>
        /// <param name="revitProxy">The revit proxy</param>
        /// <param name="identityProvider">The rule identity provider</param>
        /// <param name="log">The rule logger</param>
        /// <param name="dependencyCollector">The dependency collector</param>
        /// <param name="lineageUrn">The lineage URN of the element.</param>
        [ImportingConstructor]
        public OriginPointComponentProvider(
            IRevitProxy revitProxy,
            IIdentityProvider identityProvider,
            ILogger log,
            IDependencyCollector dependencyCollector,
            [Import("LineageUrn")] string lineageUrn)
            : base(identityProvider, log, dependencyCollector, "autodesk.aec:originPoint-1.0.0", lineageUrn)
        {
            // As with the other providers, the converter is matched to the running Revit API
            // version and built once per instance, after the base constructor has set up Context.
            var converterFactory = ConverterFactory.GetFactory(revitProxy.GetRevitAPIVersion());
            // The converter schema and the component name passed to the base class are the same
            // string here, unlike the body provider.
            _originPointComponentConverter = converterFactory.CreateConverter("autodesk.aec:originPoint-1.0.0", Context);
        }

        /// <summary>
        /// Checks whether the component provider should create and add the component for the given element.
        /// </summary>
        /// <param name="element">The Revit model element.</param>
        /// <returns>Returns true if the component should be created and added; otherwise, it should return false.</returns>
        public override bool ApplicableTo(IElementProxy element)
        {
            // Applicability is delegated to the converter, so only elements it can handle get an
            // origin point component.
            return _originPointComponentConverter.CanConvert(element);
        }

        /// <summary>
        /// Gets the AecDM component for given Revit element.
        /// </summary>
        /// <param name="element">The Revit model element.</param>
        /// <returns>The AecDM component.</returns>
        public override ComplexSingleBase? GetComponentFor(IElementProxy element)
        {
            // A null element fails fast with an argument error instead of reaching the converter.
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }

            // A null result from the converter is returned unchanged, which the nullable return
            // type allows.
            return _originPointComponentConverter.Convert(element);
        }
    }
}
