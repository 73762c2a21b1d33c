/*
 * Contract for converting ownership-transfer data and reporting the operations it supports.
 */
namespace Autodesk.Revit.FCC.ContextualData;

public interface IContextualDataConverter
{
    SupportedOperations[] GetSupportedOperations();

    Task<bool> Convert(string ownershipTransferData);
}
