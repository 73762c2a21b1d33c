using System.Collections.Generic;
using DSCROOTSCOMLib;

namespace Autodesk.AdvanceSteel.AstBomReport
{
    /// <summary>
    /// The named values of a report item (and of the level above it), from which DSTV fields are
    /// evaluated. The tokens a DSTV record used are collected in EvaluatedDstvTokens.
    /// </summary>
    public class BomLogicAttributeSet
    {
        private readonly Dictionary<string, object> m_attrs = new Dictionary<string, object>();

        public List<string> EvaluatedDstvTokens = new List<string>();

        public BomLogicAttributeSet()
        {
        }

        /// <summary>Starts with a copy of the parent's values.</summary>
        public BomLogicAttributeSet(BomLogicAttributeSet parent)
        {
            if (parent != null)
            {
                foreach (KeyValuePair<string, object> pair in parent.m_attrs)
                {
                    m_attrs[pair.Key] = pair.Value;
                }
            }
        }

        /// <summary>Adds a value unless the name already has one.</summary>
        public void AddAttr(string name, object value)
        {
            if (!m_attrs.ContainsKey(name))
            {
                m_attrs[name] = value;
            }
        }

        /// <summary>Sets a value, replacing any the name had.</summary>
        public void SetAttr(string name, object value)
        {
            m_attrs[name] = value;
        }

        public Dictionary<string, object> getDictionary()
        {
            return m_attrs;
        }

        public void FillTokens(out GenericString tokens)
        {
            tokens = new GenericString();
            foreach (string name in m_attrs.Keys)
            {
                tokens.Add(name);
            }
        }

        /// <summary>
        /// The value of the tag's token when it is one of the given tokens, else the tag's text
        /// itself; cut to the tag's length; an empty value is a space when asked.
        /// </summary>
        public string EvaluateDstvTagItem(ref GenericString tokens, ref DstvTag tag, bool putSpaceForEmptyValues)
        {
            string value;
            if (tag.Token != null && tokens.Contains(tag.Token))
            {
                object attr = m_attrs[tag.Token];
                value = attr == null ? "" : attr.ToString();
                if (!EvaluatedDstvTokens.Contains(tag.Token))
                {
                    EvaluatedDstvTokens.Add(tag.Token);
                }
            }
            else
            {
                value = tag.Token ?? "";
            }
            if (tag.Length > 0 && value.Length > tag.Length)
            {
                value = value.Substring(0, tag.Length);
            }
            if (value.Length == 0 && putSpaceForEmptyValues)
            {
                value = " ";
            }
            return value;
        }
    }
}
