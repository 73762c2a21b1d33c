/*
 * Pairs a category's numeric id with two type-id strings: the built-in category type id from the
 * ICategoryProxy, and an override id that takes that id with its version suffix replaced by
 * "2.0.0". Both strings are computed once in the constructor. Equality and hashing use only the
 * numeric id, so mappings for the same category collapse together in sets and dictionary keys
 * whatever their strings hold.
 */
using Autodesk.AECDM.Revit.RevitAPIProxy.Abstractions;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.AECDM.Revit.RevitAPIProxy
{
    [ExcludeFromCodeCoverage]
    internal class CategoryIdsMapping
    {
        private const string V2CategoryOverridePostFix = "2.0.0";

        public long? RevitCategoryId { get; }

        public string BuiltInCategoryTypeId
        {
            get;
            private set;
        }

        public string OverriddenCategoryTypeId
        {
            get;
            private set;
        }

        internal CategoryIdsMapping(ICategoryProxy categoryProxy)
        {
            this.RevitCategoryId = categoryProxy.GetId();
            // CreateForgeCategorySchemaId also assigns BuiltInCategoryTypeId as a side effect, so
            // this one call fills both string properties.
            this.OverriddenCategoryTypeId = CreateForgeCategorySchemaId(categoryProxy);
        }

        public bool Equals(CategoryIdsMapping other)
        {
            // Lifted nullable comparison: two mappings whose ids are both null count as equal.
            return other != null && this.RevitCategoryId == other.RevitCategoryId;
        }

        public override int GetHashCode()
        {
            return this.RevitCategoryId.GetHashCode();
        }

        public override bool Equals(Object obj)
        {
            
            return Equals(obj as CategoryIdsMapping);
        }


        private string CreateForgeCategorySchemaId(ICategoryProxy categoryProxy)
        {
            this.BuiltInCategoryTypeId = categoryProxy.GetBuiltInCategoryTypeId();
            if (!string.IsNullOrEmpty(this.BuiltInCategoryTypeId))
            {
                // Keeps the text before the first '-' and appends the fixed suffix, e.g.
                // "abc-1.0.0" becomes "abc-2.0.0".
                return BuiltInCategoryTypeId.Substring(0, BuiltInCategoryTypeId.IndexOf('-')) + "-" + V2CategoryOverridePostFix;
            }
            // An empty or null built-in type id leaves the override id null; CategoryProxy returns
            // "" for categories without one.
            return null;
        }
    }
}
