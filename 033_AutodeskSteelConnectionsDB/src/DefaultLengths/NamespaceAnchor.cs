namespace Autodesk.SteelConnectionsDB.DefaultLengths
{
  // The callback imports this namespace of the project's own and uses nothing from it yet: one placeholder type.
  internal static class NamespaceAnchor
  {
  }
}
