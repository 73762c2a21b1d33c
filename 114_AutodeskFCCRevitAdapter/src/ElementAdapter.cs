/*
 * Exposes a native Revit element through IElement and builds new wrappers for its id and design
 * option on every read.
 */
using Autodesk.FCC.Abstractions;
using Autodesk.Revit.DB;

namespace Autodesk.FCC.RevitAdapter
{
    /// <summary>
    /// Revit-native wrapper for generic <see cref="IElement"/>.
    /// </summary>
    public class ElementAdapter : IElement
    {
        private readonly Element _element;

        public ElementAdapter(Element element)
        {    
            _element = element;
        }
        public IElementId Id => new ElementIdAdapter(_element.Id);
        /// <summary>
        /// When the element has no design option this returns null rather than a wrapper around
        /// null.
        /// </summary>
        public IElement? DesignOption => _element.DesignOption is null ? null : new ElementAdapter(_element.DesignOption);

        public Element NativeElement => _element;
    }
}
