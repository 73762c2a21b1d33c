/*
 * Identifies an analysis display style by its element id value; the name is kept only for display
 * through ToString. Equality and hashing use Id alone, so two keys with the same Id match whatever
 * their names. Keys built by Default or Fake all share Id -1 and so equal one another. isDefault
 * treats any Id at or below zero as default, which covers both of those kinds of key.
 */
namespace ResultsExplorer.Avf
{
    public class StyleKey
    {
        public static StyleKey FromData(string styleName, long id)
        {
            return new StyleKey
            {
                StyleName = styleName,
                Id = id
            };
        }

        public static StyleKey FromStyle(Autodesk.Revit.DB.Analysis.AnalysisDisplayStyle style)
        {
            return FromData(style.Name, style.Id.Value);
        }

        public static StyleKey Default()
        {
            return FromData("", -1L);
        }

        public static StyleKey Fake(string styleName)
        {
            return FromData(styleName, -1L);
        }

        public string StyleName { get; private set; }

        public long Id { get; private set; }

        public bool isDefault()
        {
            return Id <= 0L;
        }

        public override bool Equals(object obj)
        {
            if (obj != null)
            {
                StyleKey styleKey = obj as StyleKey;
                if (styleKey != null)
                {
                    return Id == styleKey.Id;
                }
            }

            return false;
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        public override string ToString()
        {
            return StyleName;
        }
    }
}
