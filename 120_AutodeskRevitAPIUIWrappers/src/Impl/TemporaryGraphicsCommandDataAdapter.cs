using Autodesk.Revit.API.Wrappers;
using Autodesk.Revit.API.Wrappers.DB;
using Autodesk.Revit.API.Wrappers.DB.Impl;
using System.Diagnostics.CodeAnalysis;
using RevitApi = Autodesk.Revit;

namespace Autodesk.Revit.APIUI.Wrappers.Impl
{
    /// <summary> A Wrapper around Autodesk.Revit.UI.TemporaryGraphicsCommandData </summary>
    [ExcludeFromCodeCoverage]
    public class TemporaryGraphicsCommandDataAdapter :
        RevitAdapter<RevitApi.UI.TemporaryGraphicsCommandData>, ITemporaryGraphicsCommandData
    {
        /// <summary>
        /// Creates a new instance of the TemporaryGraphicsCommandDataAdapter that will delegate all required calls to the provided Revit instance.
        /// </summary>
        /// <param name="instance">The Revit implementation.</param>
        public TemporaryGraphicsCommandDataAdapter(RevitApi.UI.TemporaryGraphicsCommandData instance)
            : base(instance)
        {
        }

        /// <summary> The Document context of the temporary graphics context server </summary>
        public IDocument Document => new DocumentAdapter(Instance.Document);

        /// <summary> The persistence index to be used when storing and retrieving stored geometry </summary>
        public int Index => Instance.Index;
    }
}
