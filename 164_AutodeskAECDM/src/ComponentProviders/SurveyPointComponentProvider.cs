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
/// surveyPoint information into a component implementing the IComplexSingleObject interface defined in
/// the DataTypesGen NuGet package.
/// </summary>
/// <remarks>  
/// ID:  autodesk.aec.geospatial:component.controlPoint-2.0.0        
/// </remarks>

namespace Autodesk.AECDM.ComponentProviders
{
    using Autodesk.AECDM.ComponentProvider.Abstractions;
    using System.ComponentModel.Composition;

    /// <summary>
    /// AECDM survey point component provider for Revit
    /// </summary>
    [Export(typeof(IComponentProvider<IElementProxy>))]
    public sealed class SurveyPointComponentProvider : Autodesk.AECDM.Conversion.Tools.ComponentProviderBase<IElementProxy>
    {
        private readonly IConverter _surveyPointComponentConverter;

        /// <summary>
        /// Creates an <see cref="SurveyPointComponentProvider"/> and initializes its converter based on Revit API version.
        /// </summary>
        [ImportingConstructor]
        public SurveyPointComponentProvider(
            IRevitProxy revitProxy,
            IIdentityProvider identityProvider,
            ILogger log,
            IDependencyCollector dependencyCollector,
            [Import("LineageUrn")] string lineageUrn) : base(identityProvider, log, dependencyCollector, ClassID.ControlPoint, lineageUrn)
        {
           

            // The converter is built with the base class Context, which carries the ControlPoint
            // class id and lineage URN passed to base.
            IConverterFactory factory = ConverterFactory.GetFactory(revitProxy.GetRevitAPIVersion());
            _surveyPointComponentConverter = factory.CreateConverter(ClassID.ControlPoint, Context);
        }

        /// <inheritdoc/>
        public override bool ApplicableTo(IElementProxy element)
        {
            // Applicability is delegated entirely to the converter, so the survey point elements
            // handled follow its CanConvert rules.
            return _surveyPointComponentConverter.CanConvert(element);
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
            return _surveyPointComponentConverter.Convert(element);
        }
    }
}
