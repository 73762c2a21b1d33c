/*
 * Binds action parameters of type Urn from the request value under the parameter's name. Input
 * that cannot be parsed raises a BadInputException, which maps to 400, instead of a model-state
 * error.
 */
using System.Threading.Tasks;
using Autodesk.AspNetCore.Exceptions;
using Autodesk.Extensions;
using Microsoft.AspNetCore.Mvc.ModelBinding;

namespace Autodesk.AspNetCore.ModelBinders
{
#pragma warning disable IDE1006 // Naming Styles
    public class UrnModelBinder : IModelBinder
#pragma warning restore IDE1006 // Naming Styles
    {
        public Task BindModelAsync(ModelBindingContext bindingContext)
        {
            // Any other model type returns without setting Result, leaving the parameter unbound.
            if (bindingContext.ModelType != typeof(Urn)) return Task.CompletedTask;

            var urnString = bindingContext.ValueProvider.GetValue(bindingContext.ModelName).FirstValue;
            var urnMaybe = Urn.TryFromString(urnString);
            if (urnMaybe.HasNoValue)
                throw new BadInputException($"'{urnString}' is an invalid {typeof(Urn).Name}");

            bindingContext.Result = ModelBindingResult.Success(urnMaybe.Value);
            return Task.CompletedTask;
        }
    }
}
