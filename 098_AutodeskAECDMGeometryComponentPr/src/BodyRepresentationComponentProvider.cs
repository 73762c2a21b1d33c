using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Autodesk.AECDM;
using Autodesk.AECDM.ComponentProvider.Abstractions;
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
    /// This Component Provider generates the Body Representation component for a given Revit element.
    /// </summary>
    [Export(typeof(IComponentProvider))]
    public sealed class BodyRepresentationComponentProvider : Autodesk.AECDM.Conversion.Tools.ComponentProviderBase<IElementProxy>
    {
        private readonly IConverter _geometryComponentConverter;

        /// <summary>
        /// Filled in by MEF property injection after construction, so it is not available inside
        /// the constructor.
        /// </summary>
        [Import]
        private IParameterUtilProxy ParameterUtil { get; set; } = null!;
        [Import]
        private IDependencyCollector DependencyCollector { get; set; } = null!;

        [ImportingConstructor]
        public BodyRepresentationComponentProvider(
            IRevitProxy revitProxy,
            IIdentityProvider identityProvider,
            ILogger log,
            IDependencyCollector dependencyCollector,
            [Import("LineageUrn")] string lineageUrn)
            : base(identityProvider, log, dependencyCollector, "autodesk.aec:component.representation.body-1.0.0", lineageUrn)
        {
            var converterFactory = ConverterFactory.GetFactory(revitProxy.GetRevitAPIVersion());
            // The provider reports the body representation schema to the base class, but the
            // converter is created for the geometry 2.0.0 schema; both strings must stay as they
            // are, because the deletion provider emits markers under the same body representation
            // name.
            _geometryComponentConverter = converterFactory.CreateConverter("autodesk.aec:component.geometry-2.0.0", Context);
        }

        /// <summary>
        /// Adds the given component to the batch builder.
        /// </summary>
        /// <param name="builder">The entity batch builder</param>
        public override void WriteToBatch(IEntityBatchBuilder<IElementProxy> builder)
        {
            // All output for this provider goes through the batch builder: the converter writes
            // straight into the batch source registered for this provider, which is why the
            // per-element methods below throw.
            _geometryComponentConverter.WriteToBatch(builder.GetBatchSourceFor(this), builder);
        }

        /// <summary>
        /// Checks whether the component provider should create and add the component for the given element.
        /// </summary>
        /// <param name="element">The Revit model element.</param>
        /// <returns>Returns true if the component should be created and added; otherwise, it should return false.</returns>
        public override bool ApplicableTo(IElementProxy element)
        {
            // Applicability is decided by the geometry converter, so only elements it can turn
            // into geometry reach WriteToBatch.
            return _geometryComponentConverter.CanConvert(element);
        }

        /// <summary>
        /// The get component for method should never be called. Use WriteToBatch instead.
        /// </summary>
        /// <param name="element">The element proxy.</param>
        public override ComplexSingleBase? GetComponentFor(IElementProxy element)
        {
            // Throws on purpose: body output is only ever produced through WriteToBatch, and a
            // caller using this path would get no geometry.
            throw new NotImplementedException("Use BodyRepresentationComponentProvider.WriteToBatch() instead.");
        }

        /// <summary>
        /// The get subordinate elements for method should never be called. Use WriteToBatch instead.
        /// </summary>
        /// <param name="element">The element proxy.</param>
        public override IList<IEntity> GetSubordinateElementsFor(IElementProxy element)
        {
            // Throws for the same reason as GetComponentFor; subordinate geometry elements are
            // written by the converter into the batch, not returned here.
            throw new NotImplementedException("Use BodyRepresentationComponentProvider.WriteToBatch() instead.");
        }

        protected override void FinishImpl()
        {
            // Lets the converter flush or release whatever it holds once the provider is finished;
            // it must run after the last WriteToBatch.
            _geometryComponentConverter.Finish();
        }
    }
}
