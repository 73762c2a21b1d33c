/*
 * Narrows a Revit Definition to an InternalDefinition and reads its id, name, type id and
 * visibility live on each call. This adds to the lazy group and data-type queries inherited from
 * DefinitionBaseProxy. EvaluatedParameterProxy and ParameterProxy create it through
 * DefinitionProxyFactory.
 */
using Autodesk.AECDM.Revit.RevitAPIProxy.Abstractions;
using Autodesk.Revit.DB;
using System;

namespace Autodesk.AECDM.Revit.RevitAPIProxy
{
    internal class InternalDefinitionProxy : DefinitionBaseProxy, IInternalDefinitionProxy
    {
        public InternalDefinition InternalDefinition { get; }

        public InternalDefinitionProxy(Definition definition) : base(definition)
        {
            // A null definition fails earlier in the base constructor; an external definition
            // fails here with ArgumentException.
            this.InternalDefinition = definition as InternalDefinition;
            if (this.InternalDefinition == null)
            {
                throw new ArgumentException("Definition is not a valid InternalDefinition");
            }
        }

        public long GetId()
        {
            return this.InternalDefinition.Id.Value;
        }

        public string GetName()
        {
            return this.InternalDefinition.Name;
        }

        public string GetTypeId()
        {
            return this.InternalDefinition.GetTypeId().TypeId;
        }

        public bool IsVisible()
        {
            return this.InternalDefinition.Visible;
        }
    }
}
