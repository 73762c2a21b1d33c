using Autodesk.AECDM.ComponentProvider.Abstractions;
using Autodesk.AECDM.Revit.RevitAPIProxy.Abstractions;
using Autodesk.AECDM.TraversalAPI.Abstractions;
using System.Collections.Generic;

namespace Autodesk.AECDM.Revit.Conversion.Tools
{
    /// <summary>
    /// Converts host elements into one component type, identified by its type id.
    /// </summary>
    public interface IConverter
    {
        string GetTypeId();

        bool CanConvert(IElementProxy element);

        ComplexSingleBase Convert(IElementProxy element);

        void WriteToBatch(IEnumerable<IElementProxy> sourceElements, IEntityBatchBuilder<IElementProxy> builder);

        void Finish();
    }
}
