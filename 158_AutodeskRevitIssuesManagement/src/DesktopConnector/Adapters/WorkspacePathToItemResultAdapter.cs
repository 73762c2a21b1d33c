using System;
using System.Diagnostics.CodeAnalysis;
using Autodesk.DesktopConnector.API;

namespace Autodesk.Revit.Issues.Management.DesktopConnector.Adapters
{
    /// <summary>
    /// Null results are rejected at construction. Item still throws when the lookup produced no
    /// item.
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal class WorkspacePathToItemResultAdapter : IWorkspacePathToItemResultAdapter
    {
        private readonly WorkspacePathToItemResult _workspacePathToItemResult;

        public WorkspacePathToItemResultAdapter(WorkspacePathToItemResult workspacePathToItemResult)
        {
            _workspacePathToItemResult = workspacePathToItemResult ?? throw new ArgumentNullException(nameof(workspacePathToItemResult));
        }

        /// <summary>
        ///     The <see cref="Result"/> of the requested <see cref="IWorkspacePathToItemResultAdapter"/>.
        /// </summary>
        /// <remarks>
        ///     If success <see cref="Item"/> will be populated.
        /// </remarks>
        public Result Result => _workspacePathToItemResult.Result;
        
        /// <summary>
        ///     The <see cref="IItemAdapter"/> returned by the request.
        /// </summary>
        /// <remarks>
        ///     Check <see cref="Result"/> to determine if object will be returned.
        /// </remarks>
        public IItemAdapter Item
        {
            get
            {
                // Reading Item without first checking Result throws here instead of wrapping null.
                if (_workspacePathToItemResult.Item is null)
                {
                    throw new InvalidOperationException("Null Item requested, has Result been correctly checked?");
                }
                return new ItemAdapter(_workspacePathToItemResult.Item);
            }
        }
    }
}
