using System;

namespace Autodesk.SteelConnectionsDB
{
  /// <summary>A custom connection's template as the host keeps it on the connection type: its data, hash and unique id.</summary>
  internal class CustomTemplateInfo
  {
    internal byte[] _binaryData;
    internal string _hash;
    internal Guid _uid;
  }
}
