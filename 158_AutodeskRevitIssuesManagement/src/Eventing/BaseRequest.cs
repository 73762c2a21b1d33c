/*
 * Base request that carries only the batchable flag, which the request coordinator checks before
 * running it.
 */
namespace Autodesk.Revit.Issues.Management.Eventing
{
    public class BaseRequest : IRequest
    {
        protected BaseRequest(bool isBatchable)
        {
            this.IsBatchable = isBatchable;
        }

        public bool IsBatchable { get; }
    }
}
