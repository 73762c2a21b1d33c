/*
 * Lists the four progress states of an ownership transfer.
 */
namespace Autodesk.Revit.FCC.ContextualData;

public enum OwnershipTransferStatusEnum
{
    NOT_STARTED,
    IN_PROGRESS,
    DONE,
    FAILED
}
