/*
 * Converts a set of model objects into IFC instances in a fixed priority order, counting exports
 * per element type and recording each product in a map. FilterObjects and ExportMainParts are
 * hooks for the view-specific subclasses. ExportMainParts receives every object that had a
 * converter, plus compound beams.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.Modelling;
using EbInstanceModel;

namespace IFCPlugin
{
  internal class ObjectExport
  {
    public IfcExportResults ExportObjects(IEnumerable<FilerObject> selectedObjs, ObjectConverterFactory objConvFactory ,out Dictionary<FilerObject, P21Instance> map)
    {
      map = new Dictionary<FilerObject, P21Instance>();

      FilterObjects(selectedObjs);

      var sortedObjs = SortObjects(selectedObjs);

      var handledObjects = new List<FilerObject>();
      var results = new IfcExportResults();
      foreach (var obj in sortedObjs)
      {
        // Only non-null products enter the map. A converter is counted even if it produced
        // nothing, and map.Add throws if the same object appears twice.
        var ifcConverter = objConvFactory.getIFCConverter(obj);
        if (ifcConverter != null)
        {
          handledObjects.Add(obj);
          var exPart = ifcConverter.Convert();
          if (exPart != null)
          {
            map.Add(obj, exPart);
          }

          results.IncExportedObjectCounter(ifcConverter.GetElementType());
        }
        else if (obj is CompoundBeam)
        {
           handledObjects.Add(obj);
        }
      }

      //Hack for adding dependent components not directly selected --->
      ExportMainParts(handledObjects);
      // <--- hack

      return results;
    }

    protected virtual IEnumerable<FilerObject> SortObjects(IEnumerable<FilerObject> selectedObj)
    {
      var sortedObjs= selectedObj.OrderByDescending(o => GetScore(o));
      return sortedObjs;
    }

    /// <summary>
    /// Scores: non-atomic objects 0, other atomic 10, weld 11, bolt 12, other main parts 100, plate
    /// main 101, beam main 102. The descending sort therefore puts beams first, then plates, other
    /// main parts, bolts and welds.
    /// </summary>
    private long GetScore(FilerObject obj)
    {
      long score = 0;
      if (obj is AtomicElement)
      {
        score = 10;
        if (obj is MainAlias)
        {
          score *= 10;
          if (obj is Plate)
            score ++;
          else if (obj is Beam)
            score += 2;
        }
        else
        {
          if ((obj is WeldPattern))
            score++;
          if ((obj is BoltPattern)) 
            score += 2;
        }
      }
      return score;
    }

    protected virtual void FilterObjects(IEnumerable<FilerObject> selectedObjs)
    {
      
    }

    protected virtual void ExportMainParts(IEnumerable<FilerObject> selectedObjs)
    {

    }

    public virtual string GetDescription()
    {
      return "";
    }
  }
}
