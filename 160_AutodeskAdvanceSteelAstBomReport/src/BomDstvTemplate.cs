using System.Collections.Generic;

namespace Autodesk.AdvanceSteel.AstBomReport
{
    /// <summary>
    /// A DSTV list template: the fields of each record kind, the separator between fields and
    /// whether an empty field is written as a space.
    /// </summary>
    public class BomDstvTemplate
    {
        private readonly Dictionary<eDstvTemplatePart, DstvTag[]> m_tags = new Dictionary<eDstvTemplatePart, DstvTag[]>();

        public string Separator = ";";
        public bool PutSpaceForEmptyValues;

        public void setDstvTags(eDstvTemplatePart part, params DstvTag[] tags)
        {
            m_tags[part] = tags;
        }

        /// <summary>A record kind the template does not define has no fields.</summary>
        public DstvTag[] getDstvTagAt(eDstvTemplatePart part)
        {
            DstvTag[] tags;
            return m_tags.TryGetValue(part, out tags) ? tags : new DstvTag[0];
        }
    }
}
