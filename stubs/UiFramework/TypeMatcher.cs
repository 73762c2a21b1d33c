// Stand-in for the CAD host's UI framework: TypeMatcher, finds where a typed search text occurs in a name.
using System;
using System.Collections.Generic;

namespace UIFramework;

public static class TypeMatcher
{
    /// <summary>Each occurrence of the keyword in the name, ignoring case, in order and not overlapping; none for a blank keyword.</summary>
    public static IList<MatchItem> ComputeHighlightItems(string name, string keyword)
    {
        var matches = new List<MatchItem>();
        if (string.IsNullOrEmpty(name) || string.IsNullOrWhiteSpace(keyword))
            return matches;
        for (int at = name.IndexOf(keyword, StringComparison.OrdinalIgnoreCase); at >= 0;
             at = name.IndexOf(keyword, at + keyword.Length, StringComparison.OrdinalIgnoreCase))
            matches.Add(new MatchItem(at, keyword.Length));
        return matches;
    }
}
