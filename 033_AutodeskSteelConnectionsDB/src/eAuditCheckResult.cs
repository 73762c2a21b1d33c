namespace Autodesk.SteelConnectionsDB
{
  /// <summary>The outcome of checking a document's steel model against its elements.</summary>
  internal enum eAuditCheckResult
  {
    eOk,
    eNotOk,
    eNoFabricationFound
  }
}
