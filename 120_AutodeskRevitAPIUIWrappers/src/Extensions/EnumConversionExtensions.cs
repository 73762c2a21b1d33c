/*
 * Converts the wrapper Result enum into Revit's UI Result through the shared EnumConverter helper,
 * as an extension method on Result.
 */
using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.API.Wrappers.Helpers;

namespace Autodesk.Revit.APIUI.Wrappers.Extensions
{
    [ExcludeFromCodeCoverage]
    public static class EnumConversionExtensions
    {
        #region Public Methods
        public static global::Autodesk.Revit.UI.Result ToRevit(this Result result)
        {
            return EnumConverter.Convert<Result, global::Autodesk.Revit.UI.Result>(result);
        }
        #endregion
    }
}
