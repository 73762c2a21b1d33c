using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace PropertyTesting
{
  /// <summary>
  /// A property the energy model or its gbXML export must have: why it matters, how to prepare a
  /// document for it and the check, which returns one message per violation.
  /// </summary>
  public interface IProperty
  {
    string Why { get; }

    string TODO { get; }

    void SetUp(Document RevitDoc);

    IEnumerable<string> Run(Document RevitDoc);
  }
}
