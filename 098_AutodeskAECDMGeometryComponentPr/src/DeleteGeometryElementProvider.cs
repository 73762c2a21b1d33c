using System.Collections.Generic;
using System.ComponentModel.Composition;
using Autodesk.AECDM;
using Autodesk.AECDM.ComponentProvider.Abstractions;
using Autodesk.AECDM.Conversion.Tools;
using Autodesk.AECDM.Revit.Conversion.Tools;
using Autodesk.AECDM.Revit.RevitAPIProxy.Abstractions;
using Autodesk.AECDM.TraversalAPI.Abstractions;
using Microsoft.Extensions.Logging;

namespace Autodesk.AECDMGeometry.ComponentProviders
{
    /// <summary>
    /// This component provider generates a set of subelements for a deleted element.
    /// </summary>
    [Export(typeof(IComponentProvider<long>))]
    public sealed class DeleteGeometryElementProvider : Autodesk.AECDM.Conversion.Tools.ComponentProviderBase<long>
    {

        [Import] private IParameterUtilProxy ParameterUtil { get; set; } = null!;
        [Import] private IDependencyCollector DependencyCollector { get; set; } = null!;

        [ImportingConstructor]
        public DeleteGeometryElementProvider(
            IIdentityProvider identityProvider,
            ILogger log,
            IDependencyCollector dependencyCollector,
            [Import("LineageUrn")] string lineageUrn)
            : base(identityProvider, log, dependencyCollector, "autodesk.aec:component.representation.body-1.0.0", lineageUrn)
        {
        }

        /// <summary>
        /// Deleted element provider component is applied for all deleted elements and including elements for which geometry was not originally published  
        /// </summary>
        /// <param name="id">The Revit element ID.</param>
        /// <returns>A boolean value indicating whether the component applies.</returns>
        public override bool ApplicableTo(long id) => true;

        /// <summary>
        /// Deleted element provider itself does not return component
        /// </summary>
        /// <param name="revitId">The Revit element ID.</param>
        public override ComplexSingleBase? GetComponentFor(long revitId) => null;

        /// <summary>
        /// Returns exactly one deleted-element marker per id. The identifier comes from the same
        /// Context call used for geometry identifiers, in the mixed format, and the name is the id
        /// plus a suffix; for example id 42 gives the name "42-BodyGeometry".
        /// </summary>
        public override IList<IEntity> GetSubordinateElementsFor(long revitId)
        {
            return new List<IEntity>
            {
                new RevitAECDMDeletedElement(Context.GetUniqueGeometryElementIDFor(revitId, Constants.Formats.Identifiers.Mixed), $"{revitId}-BodyGeometry")
            };
        }
    }
}
