namespace Autodesk.SteelConnectionsDB.NewDefaults
{
  // The callback imports this namespace of the project's own: one placeholder type.
  internal static class NamespaceAnchor
  {
  }
}
