using Autodesk.AECDM.Revit.RevitAPIProxy.Abstractions;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Autodesk.AECDM.Revit.RevitAPIProxy
{
    /// <summary>
    /// Element proxy that restricts which component types an element may take part in; all other
    /// behaviour comes from EvaluatedElementProxy.
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal sealed class ClosureElementProxy : EvaluatedElementProxy
    {
        // Allowed component types; an empty set allows every component type.
        private readonly ISet<string> _allowedComponentTypes;

        internal ClosureElementProxy(Element element, ISet<string> componentTypeIds) : base(element)
        {
            // Copies the caller's set, so later changes to it do not affect this proxy; a null set
            // throws.
            this._allowedComponentTypes = new HashSet<string>(componentTypeIds ?? throw new ArgumentNullException(nameof(componentTypeIds)));

            //But If nothing is specified then everything is allowed
            if (!_allowedComponentTypes.Any())
            {
                return;
            }

            // Added only when some types are listed, so listing any type still keeps alternate
            // identifiers, while an empty list stays unrestricted.
            this._allowedComponentTypes.Add("autodesk.aec:component.alternateIdentifiers-1.0.0");
        }

        /// <summary>
        /// A null or empty type id is always rejected, even when no restrictions are set.
        /// </summary>
        public override bool AllowsComponentType(string componentTypeId)
        {
            if (string.IsNullOrEmpty(componentTypeId))
            {
                return false;
            }

            //If no restrictions specified then everything is allowed
            if (!_allowedComponentTypes.Any())
            {
                return true;
            }

            return _allowedComponentTypes.Contains(componentTypeId);
        }

    }
}
