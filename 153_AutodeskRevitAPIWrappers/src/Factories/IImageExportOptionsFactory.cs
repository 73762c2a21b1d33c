/*
 * Creates an image export options wrapper, taking no arguments.
 */
using Autodesk.Revit.API.Wrappers.DB;

namespace Autodesk.Revit.API.Wrappers.Factories
{
    public interface IImageExportOptionsFactory
    {
        IImageExportOptions Create();
    }
}
