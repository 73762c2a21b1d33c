/*
 * Declares a sink for a captured exception, accepting a nullable ExceptionDispatchInfo.
 */
using System.Runtime.ExceptionServices;

namespace Autodesk.Revit.Addin.Support
{
    public interface IRevitExceptionDispatcher
    {
        void DispatchException(ExceptionDispatchInfo? e);
    }
}
