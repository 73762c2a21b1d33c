/*
 * Wraps a Revit Category behind ICategoryProxy and exposes its numeric id and its built-in
 * category type id string, where an empty string means the category has none.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.AECDM.Revit.RevitAPIProxy.Abstractions;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.AECDM.Revit.RevitAPIProxy
{
    [ExcludeFromCodeCoverage]
    internal class CategoryProxy : ICategoryProxy
    {
        public Category Category { get; }

        internal CategoryProxy(Category category)
        {
            if(category == null)
            {
                throw new ArgumentNullException(nameof(category));
            }
            this.Category = category;
        }

        public long? GetId()
        {
            // Never returns null despite the nullable return type, since Id.Value is a plain long.
            return this.Category.Id.Value;
        }

        public string GetBuiltInCategoryTypeId()
        {
            var categoryId = this.Category.BuiltInCategory;
            if (categoryId != BuiltInCategory.INVALID)
            {
                // Category here binds to the static Revit method, not the instance property, under
                // C#'s same-name type rule.
                var categoryTypeId = Category.GetBuiltInCategoryTypeId(categoryId)?.TypeId;
                if (categoryTypeId != null)
                {
                    return categoryTypeId;
                }
            }

            // Reached for INVALID categories and for null type ids; CategoryIdsMapping treats this
            // as having no override.
            return string.Empty;
        }
    }
}
