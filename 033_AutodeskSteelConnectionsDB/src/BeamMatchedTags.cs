/*
 * Holds four maps from old fine and medium face and edge ids to new tags, plus a string handle,
 * and resolves an old id to its new tag by searching the maps in a fixed order.
 */
namespace Autodesk.SteelConnectionsDB
{
  using System.Collections.Generic;

  internal class BeamMatchedTags
  {
    public string _strExtHnd;

    public Dictionary<int, int> _oldFineToNewFacesIndexes = new Dictionary<int, int>();
    public Dictionary<int, int> _oldFineToNewEdgesIndexes = new Dictionary<int, int>();
    public Dictionary<int, int> _oldMediumToNewFacesIndexes = new Dictionary<int, int>();
    public Dictionary<int, int> _oldMediumToNewEdgesIndexes = new Dictionary<int, int>();

    /// <summary>
    /// Leaves all four maps empty, so HasData returns false until entries are added.
    /// </summary>
    public BeamMatchedTags(string strExtHnd)
    {
      _strExtHnd = strExtHnd;
    }

    /// <summary>
    /// Keeps the caller's dictionaries as given rather than copying them, and leaves _strExtHnd
    /// null.
    /// </summary>
    public BeamMatchedTags(Dictionary<int, int> fineEdges, Dictionary<int, int> fineFaces, Dictionary<int, int> mediumEdges, Dictionary<int, int> mediumFaces)
    {
      _oldFineToNewEdgesIndexes = fineEdges;
      _oldFineToNewFacesIndexes = fineFaces;
      _oldMediumToNewEdgesIndexes = mediumEdges;
      _oldMediumToNewFacesIndexes = mediumFaces;
    }

    public bool HasData()
    {
      return (_oldFineToNewFacesIndexes.Count > 0 || _oldFineToNewEdgesIndexes.Count > 0 ||
          _oldMediumToNewEdgesIndexes.Count > 0 || _oldMediumToNewFacesIndexes.Count > 0);
    }

    public int GetNewTagForOldId(int nOldId)
    {
      int nNewTag = -1;
      // The first map containing the id wins, so an id present in both fine faces and medium edges
      // returns the fine face tag.
      if (_oldFineToNewFacesIndexes.TryGetValue(nOldId, out nNewTag))
      {
        return nNewTag;
      }
      if (_oldFineToNewEdgesIndexes.TryGetValue(nOldId, out nNewTag))
      {
        return nNewTag;
      }
      if (_oldMediumToNewFacesIndexes.TryGetValue(nOldId, out nNewTag))
      {
        return nNewTag;
      }
      if (_oldMediumToNewEdgesIndexes.TryGetValue(nOldId, out nNewTag))
      {
        return nNewTag;
      }
      // An id found in no map, such as 7 with all maps empty, gives -1.
      return -1;
    }
  }
}
