// Stands in for the association engine library: ElementsGroup, several element ids of one reference that an association treats as one.
using System.Collections.Generic;

namespace LightboxCore.Model
{
    public class ElementsGroup
    {
        public int Id { get; set; } = -1;
        public int ReferenceId { get; set; } = -1;
        public SortedSet<string> ElementIds { get; set; } = new SortedSet<string>();

        public int Count => ElementIds?.Count ?? 0;

        public ElementsGroup Copy()
        {
            var copy = (ElementsGroup)MemberwiseClone();
            copy.ElementIds = new SortedSet<string>(ElementIds ?? new SortedSet<string>());
            return copy;
        }
    }
}
