/*
 * Decides whether an exception should stop processing: repository errors, cancellations,
 * terminated executions and FatalErrorException count as fatal.
 */
using System;

namespace Autodesk.ExtendedProperties.Server
{
    internal static class FatalErrorClassifier
    {
        internal static bool IsFatal(Exception e)
        {
            return e is Autodesk.AecRepository.Elements.Generated.Entities.AecRepositoryException || e is OperationCanceledException || e is ExecutionTerminatedException || e is FatalErrorException;
        }
    }
}
