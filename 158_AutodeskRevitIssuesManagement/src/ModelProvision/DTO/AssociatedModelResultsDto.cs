/*
 * Result of an associated-model lookup. One constructor carries the models and the other an error
 * message, and each leaves the other property null.
 */
using System.Collections.Generic;

namespace Autodesk.Revit.Issues.Management.ModelProvision.DTO
{
    public class AssociatedModelResultsDto
    {
        public AssociatedModelResultsDto(IEnumerable<AssociatedModelDto> associatedModels)
        {
            AssociatedModels = associatedModels;
        }

        public AssociatedModelResultsDto(string errorMessage)
        {
            ErrorMessage = errorMessage;
        }

        public IEnumerable<AssociatedModelDto> AssociatedModels { get; }

        public string? ErrorMessage { get; }
    }
}
