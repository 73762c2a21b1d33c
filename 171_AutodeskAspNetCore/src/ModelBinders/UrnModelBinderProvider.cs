using System;
using Autodesk.Extensions;
using Microsoft.AspNetCore.Mvc.ModelBinding;

namespace Autodesk.AspNetCore.ModelBinders
{
#pragma warning disable IDE1006 // Naming Styles
    public class UrnModelBinderProvider : IModelBinderProvider
#pragma warning restore IDE1006 // Naming Styles
    {
        /// <summary>
        /// Supplies UrnModelBinder for parameters whose model type is exactly Urn; returning null
        /// for every other type lets MVC ask the next registered provider.
        /// </summary>
        public IModelBinder GetBinder(ModelBinderProviderContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            return context.Metadata.ModelType == typeof(Urn)
                ? new UrnModelBinder()
                : null;
        }
    }
}
