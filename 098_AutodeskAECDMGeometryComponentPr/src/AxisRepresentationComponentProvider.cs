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
    /// This component provider generates an axis representation component for the given element proxy.
    /// </summary>
    [Export(typeof(IComponentProvider))]
    public sealed class AxisRepresentationComponentProvider : Autodesk.AECDM.Conversion.Tools.ComponentProviderBase<IElementProxy>
    {
        /// <summary>
        /// Set once in the constructor and never replaced, so every call on this instance uses the
        /// same version-matched converter.
        /// </summary>
        private readonly IConverter _axisRepresentationComponentConverter;

        /// <summary>
        /// Creates the provider with a converter for the axis representation component.
        /// </summary>
        /// <param name="revitProxy">The revit proxy</param>
        /// <param name="identityProvider">The rule identity provider</param>
        /// <param name="log">The rule logger</param>
        /// <param name="dependencyCollector">The dependency collector</param>
        /// <param name="lineageUrn">The lineage URN of the element.</param>
        [ImportingConstructor]
        public AxisRepresentationComponentProvider(
            IRevitProxy revitProxy,
            IIdentityProvider identityProvider,
            ILogger log,
            IDependencyCollector dependencyCollector,
            [Import("LineageUrn")] string lineageUrn)
            : base(identityProvider, log, dependencyCollector, "autodesk.aec:component.representation.axis-1.0.0", lineageUrn)
        {
            // The factory is chosen by the running Revit API version, so the converter always
            // matches the host's API; it is built once per provider instance.
            var converterFactory = ConverterFactory.GetFactory(revitProxy.GetRevitAPIVersion());
            // The converter is created with the base class Context, which is set up by the base
            // constructor before this body runs, so the order here depends on the base call
            // completing first.
            _axisRepresentationComponentConverter = converterFactory.CreateConverter("autodesk.aec:component.representation.axis-1.0.0", Context);
        }

        /// <summary>
        /// Checks whether the component provider should create and add the component for the given element.
        /// </summary>
        /// <param name="element">The Revit model element.</param>
        /// <returns>Returns true if the component should be created and added; otherwise, it should return false.</returns>
        public override bool ApplicableTo(IElementProxy element)
        {
            // Applicability is delegated entirely to the converter, so the provider and the
            // converter can never disagree about which elements get an axis component.
            return _axisRepresentationComponentConverter.CanConvert(element);
        }

        /// <summary>
        /// Gets the AecDM component for given Revit element.
        /// </summary>
        /// <param name="element">The Revit model element.</param>
        /// <returns>The AecDM component.</returns>
        public override ComplexSingleBase? GetComponentFor(IElementProxy element)
        {
            // The null check is done here rather than left to the converter, so a null element
            // fails fast with an argument error naming the parameter.
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }

            // The converter may return null, which the nullable return type passes straight on to
            // the caller.
            return _axisRepresentationComponentConverter.Convert(element);
        }
    }
}
