using System;
using Autodesk.Revit.Proxy;
using static Autodesk.Revit.Proxy.Functions;

namespace Autodesk.Revit.Proxy.DB
{
internal partial class AnnotationMultipleAlignmentUtilsProxy
{
/// <summary>
/// Frees the owned helper: at once on dispose; on finalization through the collector's hospice, or
/// directly when IsHandleCreated holds. Cleared afterwards, so a repeat call does nothing.
/// </summary>
internal virtual unsafe void ReleaseUnmanagedResources(bool disposing)
{
AnnotationMultipleAlignmentHelper* ownedObject = m_pOwnedObject;
if (ownedObject != null)
{
if (disposing)
{
delete_AnnotationMultipleAlignmentHelper(ownedObject);
delete(ownedObject);
}
else if (get_GarbageCollector() != null)
{
DiscardAnnotationMultipleAlignmentHelper(Hospice(get_GarbageCollector()), ownedObject);
}
else if (IsHandleCreated())
{
delete_AnnotationMultipleAlignmentHelper(ownedObject);
delete(ownedObject);
}
m_pOwnedObject = null;
}
}
}
}
