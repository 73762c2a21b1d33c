/*
 * Base type with two variants: an empty collection, and one that wraps a sequence of model
 * elements. The wrapper keeps the enumerable it is given and does not enumerate it.
 */
using Autodesk.ExtendedProperties.Model;
using System.Collections.Generic;

namespace Autodesk.ExtendedProperties.Server
{
  internal abstract class IElementCollection
  {
  }

  internal sealed class EmptyElementCollection : IElementCollection
  {
    public EmptyElementCollection()
    {
    }
  }

  internal sealed class ElementCollection : IElementCollection
  {
    public ElementCollection(IEnumerable<Element> m_elements)
    {
      this.m_elements = m_elements;
    }
    internal IEnumerable<Element> Elements { get { return m_elements; } }

    private IEnumerable<Element> m_elements;
  }
}
