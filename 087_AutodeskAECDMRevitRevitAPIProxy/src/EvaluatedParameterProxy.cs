/*
 * Serves parameter answers from a ParameterCache snapshot instead of the live Revit Parameter: the
 * storage type, flags, type id and every typed value come from the cache. Only the definition
 * proxy is built on demand, once, and only when the cached definition is an InternalDefinition.
 * ParameterProxyFactory picks this type whenever it is given a ParameterCache.
 */
using Autodesk.AECDM.Revit.RevitAPIProxy.Abstractions;
using Autodesk.Revit.DB;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.AECDM.Revit.RevitAPIProxy
{
    [ExcludeFromCodeCoverage]
    internal class EvaluatedParameterProxy : IParameterProxy
    {
        /// <summary>
        /// Stays null for non-internal definitions; each Definition read then repeats the type test
        /// and returns null.
        /// </summary>
        private IInternalDefinitionProxy _definition;

        internal EvaluatedParameterProxy(ParameterCache parameter)
        {
            this.ParameterCache = parameter ?? throw new ArgumentNullException(nameof(parameter));
        }

        public ParameterCache ParameterCache
        {
            get;
        }

        public IInternalDefinitionProxy Definition
        {
            get
            {
                if (this._definition == null
                    && this.ParameterCache.Definition is InternalDefinition internalDefinition)
                {
                    this._definition = DefinitionProxyFactory.CreateDefinitionProxy(internalDefinition);
                }
                return this._definition;
            }
        }

        public long GetId()
        {
            return this.ParameterCache.Id;
        }

        public bool HasValue()
        {
            return this.ParameterCache.HasValue;
        }

        public bool IsVisible()
        {
            return this.ParameterCache.IsVisible;
        }

        public bool IsBuiltInParameter()
        {
            return this.ParameterCache.IsBuiltInParameter;
        }

        public bool IsReadOnly()
        {
            return this.ParameterCache.IsReadOnly;
        }

        public bool IsNone()
        {
            // The storage checks are mutually exclusive, since each compares against a single
            // StorageType value.
            return this.ParameterCache.StorageType == StorageType.None;
        }

        public bool IsInteger()
        {
            return this.ParameterCache.StorageType == StorageType.Integer;
        }

        public bool IsDouble()
        {
            return this.ParameterCache.StorageType == StorageType.Double;
        }

        public bool IsString()
        {
            return this.ParameterCache.StorageType == StorageType.String;
        }

        public bool IsElementId()
        {
            return this.ParameterCache.StorageType == StorageType.ElementId;
        }

        public string GetTypeId()
        {
            return this.ParameterCache.TypeId;
        }

        public Abstractions.ParameterType GetParameterType()
        {
            // The built-in check comes before any prefix test, so a built-in parameter is never
            // classed as local or shared.
            if (this.ParameterCache.IsBuiltInParameter)
            {
                return Abstractions.ParameterType.BuiltIn;
            }
            // Classification goes by type id prefix: an id starting with "parameters." is Shared,
            // for example, and anything matching neither prefix is Unknown.
            if (this.ParameterCache.TypeId.StartsWith("revit.local."))
            {
                return Abstractions.ParameterType.Local;
            }
            if (this.ParameterCache.TypeId.StartsWith("parameters."))
            {
                return Abstractions.ParameterType.Shared;
            }
            return Abstractions.ParameterType.Unknown;
        }

        public bool IsValidElementId()
        {
            // Only ElementId storage with a value of 0 or more counts; a value of -1 or an integer
            // parameter gives false.
            return this.IsElementId() && this.AsElementIdValue() > -1;
        }

        public int AsInteger()
        {
            return this.ParameterCache.IntValue;
        }

        public double AsDouble()
        {
            return this.ParameterCache.DoubleValue;
        }

        public double AsDoubleInForgeStorageUnit()
        {
            // Captured when the snapshot was taken; ParameterProxy gets the same figure live
            // through reflection.
            return ParameterCache.DoubleInForgeStorageUnit;
        }

        public string AsString()
        {
            return this.ParameterCache.StringValue;
        }

        public long AsElementIdValue()
        {
            return this.ParameterCache.ElementIdValue;
        }
    }
}
