/*
 * Pairs a model identifier string with a GUID as a plain holder with two properties.
 */
using System;

namespace Autodesk.SteelConnectionsDB
{
  class ExtObjectId
  {
    internal string ModelId { set; get; }
    internal Guid ExtId { set; get; }
  }
}
