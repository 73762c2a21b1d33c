/*
 * Narrows a Revit Definition to an ExternalDefinition and keeps the typed reference, inheriting
 * the lazy data-type queries from DefinitionBaseProxy.
 */
using Autodesk.AECDM.Revit.RevitAPIProxy.Abstractions;
using Autodesk.Revit.DB;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.AECDM.Revit.RevitAPIProxy
{
    [ExcludeFromCodeCoverage]
    internal class ExternalDefinitionProxy : DefinitionBaseProxy, IDefinitionProxy
    {
        public ExternalDefinition ExternalDefinition { get; }

        internal ExternalDefinitionProxy(Definition definition) : base(definition)
        {
            // The base constructor runs first, so a null definition fails there with
            // ArgumentNullException and any other definition type fails here with
            // ArgumentException.
            this.ExternalDefinition = definition as ExternalDefinition;
            if (this.ExternalDefinition == null)
            {
                throw new ArgumentException("Definition is not a valid EnternalDefinition");
            }
        }
    }
}
