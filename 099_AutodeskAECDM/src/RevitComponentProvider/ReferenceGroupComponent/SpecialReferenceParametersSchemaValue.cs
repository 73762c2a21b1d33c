/*
 * Holds what a reference-group special parameter needs to produce its schema value: the Revit
 * element, which special reference parameter to read, and an identity provider. The constructor
 * rejects a null element or identity provider and stores the parameter type as given.
 */
using Autodesk.AECDM.Revit.RevitAPIProxy.Abstractions;
using Autodesk.AECDM.TraversalAPI;
using Autodesk.AECDM.TraversalAPI.Abstractions;

namespace Autodesk.AECDM.RevitComponentProvider.ReferenceGroupComponent
{
    /// <summary>
    /// Mapping the Revit special parameter value to the Schema parameter value.
    /// </summary>
    internal class SpecialReferenceParametersSchemaValue : IPrimitiveParameterProxy
    {
        private readonly IElementProxy _elementProxy;
        private readonly SpecialReferenceParameters.SpecialReferenceParametersType _specialParamType;
        private readonly IIdentityProvider _identityProvider;

        internal SpecialReferenceParametersSchemaValue(IElementProxy elementProxy, SpecialReferenceParameters.SpecialReferenceParametersType specialParamType, IIdentityProvider identityProvider)
        {
            _elementProxy = elementProxy ?? throw new ArgumentNullException(nameof(elementProxy));
            _specialParamType = specialParamType;
            _identityProvider = identityProvider ?? throw new ArgumentNullException(nameof(identityProvider));
        }
    }
}
