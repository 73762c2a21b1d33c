/*
 * Builds the result metadata for an .sdx header from a Revit model. It lists load cases and
 * combinations, attaches result entries to model items for bar-like and surface elements, and
 * turns grouped measure and physical lists into a display tree. SetHeaderElementsBars creates a
 * new model item for each matching element and adds it to Element. The two envelope methods create
 * no items: they fetch items through the Element indexer and add BOTTOM/TOP pairs of results to
 * them. GetTreeForArbitraryResults appends an "other" group to a caller's data list, and GetTree
 * turns such a list into the tree, keeping only physicals present in header.Result.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.ResultsBuilder;
using System.Collections.Generic;
using System.Linq;

namespace ResultsExplorer.Sdx
{
  public partial class SdxHeader : SdxMultiFormatItem
  {
    /// <summary>
    /// Category constants made by casting raw integers to BuiltInCategory; the methods below
    /// compare each element's category id with them to decide which elements they process.
    /// </summary>
    private const BuiltInCategory CategoryAnalyticalMember = (BuiltInCategory)(-2009662);
    private const BuiltInCategory CategoryAnalyticalPanel = (BuiltInCategory)(-2009664);
    private const BuiltInCategory CategoryAnalyticalBeam = (BuiltInCategory)(-2009630);
    private const BuiltInCategory CategoryAnalyticalBrace = (BuiltInCategory)(-2009633);
    private const BuiltInCategory CategoryAnalyticalColumn = (BuiltInCategory)(-2009636);
    private const BuiltInCategory CategoryAnalyticalWall = (BuiltInCategory)(-2009639);
    private const BuiltInCategory CategoryAnalyticalFloor = (BuiltInCategory)(-2009640);
    private const BuiltInCategory CategoryAnalyticalFoundationSlab = (BuiltInCategory)(-2009643);
    private const BuiltInCategory CategorySurfaceA = (BuiltInCategory)(-2000545);
    private const BuiltInCategory CategorySurfaceB = (BuiltInCategory)(-2000546);
    /// <summary>
    /// The three boundary-condition categories: SetHeaderElementsBars accepts them but keeps only
    /// boundary conditions of Line type and records their host element's id.
    /// </summary>
    private const BuiltInCategory CategoryBoundaryConditionsA = (BuiltInCategory)(-2005302);
    private const BuiltInCategory CategoryBoundaryConditionsB = (BuiltInCategory)(-2005303);
    private const BuiltInCategory CategoryBoundaryConditionsC = (BuiltInCategory)(-2005304);

    /// <summary>
    /// Because these are constants, they can serve as case labels when switching on
    /// MeasurementDescription.ResultType; any other result type leaves DisplayType unset by that
    /// code.
    /// </summary>
    private const MeasurementResultType DiagramMeasurementType = (MeasurementResultType)2;
    private const MeasurementResultType VectorMeasurementType = (MeasurementResultType)6;

    /// <summary>
    /// The ToString() text of these values is compared with measurement names in
    /// SetHeaderElementsBars to decide whether a deformation entry is added.
    /// </summary>
    private const LinearResultType DisplacementResultType = (LinearResultType)1009;
    private const LinearResultType RotationResultType = (LinearResultType)1008;

    #region Method

    // Result tree for arbitrary results
    public void GetTreeForArbitraryResults(
      IList<MeasurementDescription> otherMeasurementsNode,
      IList<MeasurementDescription> otherMeasurementsBar,
      IList<MeasurementDescription> otherMeasurementsSurface,
      List<KeyValuePair<SdxData.EGroup,
      List<KeyValuePair<SdxData.EMeasure,
      List<SdxData.EPhysical>>>>> data)
    {
      // Stays null unless at least one input list has entries. Each later Add needs a non-empty
      // physical list, and that list can only fill from a non-empty input list, so measurement is
      // never null when it is used.
      List<KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>> measurement = null;
      List<SdxData.EPhysical> physicalNames = new List<SdxData.EPhysical>();
      List<SdxData.EPhysical> physicalNamesSurf = new List<SdxData.EPhysical>();
      List<SdxData.EPhysical> physicalNamesNode = new List<SdxData.EPhysical>();

      if (otherMeasurementsBar.Count > 0 || otherMeasurementsSurface.Count > 0 || otherMeasurementsNode.Count > 0)
        measurement = new List<KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>>();

      if (otherMeasurementsBar.Count > 0)
      {
        // Adds one identical enum value per description, so the physical list has the same length
        // as the input list. GetTree later uses each entry's position to pick its display name;
        // for example, three bar measurements give three I_RES_OTHER_BAR entries at positions 0, 1
        // and 2.
        foreach (MeasurementDescription m in otherMeasurementsBar)
          physicalNames.Add(SdxData.EPhysical.I_RES_OTHER_BAR);
      }

      if (otherMeasurementsSurface.Count > 0)
      {
        foreach (MeasurementDescription m in otherMeasurementsSurface)
          physicalNamesSurf.Add(SdxData.EPhysical.I_RES_OTHER_SURF);
      }

      if (otherMeasurementsNode.Count > 0)
      {
        foreach (MeasurementDescription m in otherMeasurementsNode)
          physicalNamesNode.Add(SdxData.EPhysical.I_RES_OTHER_NODE);
      }

      // Measures are added in the order node, bar, surface, and only for lists that have entries.
      if (physicalNamesNode.Count > 0)
        measurement.Add(new KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>(SdxData.EMeasure.I_UT_OTHER_VECTOR, physicalNamesNode));

      if (physicalNames.Count > 0)
        measurement.Add(new KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>(SdxData.EMeasure.I_UT_OTHER_BAR, physicalNames));

      if (physicalNamesSurf.Count > 0)
        measurement.Add(new KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>(SdxData.EMeasure.I_UT_OTHER_SURFACE, physicalNamesSurf));

      // The I_VG_OTHER group is appended to the end of the caller's list only when at least one
      // kind of arbitrary result exists; with all three inputs empty, data is left unchanged.
      if (physicalNamesNode.Count > 0 || physicalNames.Count > 0 || physicalNamesSurf.Count > 0)
        data.Add(new KeyValuePair<SdxData.EGroup, List<KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>>>(SdxData.EGroup.I_VG_OTHER, measurement));
    }

    // Result tree
    public SdxList<SdxTreeGroup> GetTree(List<string> measureNode,
                                          List<string> measureBar,
                                          List<string> measureSurf,
                                          SdxHeader header,
                                          List<KeyValuePair<SdxData.EGroup,
                                          List<KeyValuePair<SdxData.EMeasure,
                                          List<SdxData.EPhysical>>>>> data)
    {
      // Builds a three-level tree of group, measure and physical nodes from data. Each node is
      // created with its parent and a tag string, and is added to its parent only if it keeps at
      // least one child. A group or measure with no surviving physical never appears in the
      // returned tree.
      SdxList<SdxTreeGroup> tree = new SdxList<SdxTreeGroup>(header, "s_tree");

      for (int i = 0; i < data.Count; i++)
      {
        KeyValuePair<SdxData.EGroup, List<KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>>> group = data[i];

        SdxTreeGroup elosys = new SdxTreeGroup(tree, "el");
        elosys.Group = group.Key;

        for (int k = 0; k < group.Value.Count; k++)
        {
          KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>> j = group.Value[k];

          SdxTreeMeasure measure = new SdxTreeMeasure(elosys, "qnt");
          measure.Measure = j.Key;

          for (int l = 0; l < j.Value.Count; l++)
          {
            SdxTreePhysical physical = new SdxTreePhysical(measure, "res");
            physical.Physical = j.Value[l];

            // Arbitrary results get their display name from the matching name list by position l,
            // falling back to index 0 past the end. With two bar names and three entries, l = 0
            // gives names[0], l = 1 gives names[1] and l = 2 gives names[0]. An empty list leaves
            // PhysicalName unset, and other physicals are not renamed here.
            switch (physical.Physical)
            {
              case SdxData.EPhysical.I_RES_OTHER_BAR:
                if (measureBar.Count > 0)
                  physical.PhysicalName = measureBar[l > measureBar.Count - 1 ? 0 : l];
                break;

              case SdxData.EPhysical.I_RES_OTHER_SURF:
                if (measureSurf.Count > 0)
                  physical.PhysicalName = measureSurf[l > measureSurf.Count - 1 ? 0 : l];
                break;

              case SdxData.EPhysical.I_RES_OTHER_NODE:
                if (measureNode.Count > 0)
                  physical.PhysicalName = measureNode[l > measureNode.Count - 1 ? 0 : l];
                break;
            }

            // A physical is kept only when header.Result has a key equal to the enum's integer
            // value. Other physicals are dropped, even if they were listed in data.
            if (header.Result.ContainsKey((int)physical.Physical))
              measure.Add(physical);
          }

          if (measure.Count > 0)
            elosys.Add(measure);
        }

        if (elosys.Count > 0)
          tree.Add(elosys);
      }

      return tree;
    }

    // Header - load case for .sdx. file
    protected bool SetHeaderLoadCases(ICollection<ElementId> elems, Document revitDoc)
    {
      // Adds one non-envelope SdxLoadCase for each LoadCase element in the document. IsNotEmpty is
      // true only when the case's id is in elems.
      ICollection<ElementId> loadCollection = new FilteredElementCollector(revitDoc).OfClass(typeof(LoadCase)).ToElementIds();
      foreach(ElementId elemId in loadCollection)
      {
        Element loadCase = revitDoc.GetElement(elemId);

        SdxLoadCase sdxLoadCase = SdxLoadCase.Create(this);
        sdxLoadCase.Id = elemId;
        sdxLoadCase.IsEnvelope = false;
        bool elementInResult = elems.Contains(elemId);
        sdxLoadCase.IsNotEmpty = elementInResult;
        sdxLoadCase.Name = loadCase.Name;
        LoadCase.Add(sdxLoadCase);
      }

      // Load combinations come after the plain load cases in LoadCase. IsEnvelope and
      // IsCombination are set from the combination's Type, and IsNotEmpty is set to true for every
      // combination whether or not its id is in elems.
      ICollection<ElementId> loadCombinationCollection = new FilteredElementCollector(revitDoc).OfClass(typeof(LoadCombination)).ToElementIds();
      foreach (ElementId elemId in loadCombinationCollection)
      {
        Element loadCombination = revitDoc.GetElement(elemId);
        // The collector is filtered with OfClass(typeof(LoadCombination)), so every element it
        // returns is a LoadCombination.
        LoadCombination loadComb = loadCombination as LoadCombination;
        
        SdxLoadCase sdxLoadCase = SdxLoadCase.Create(this);
        sdxLoadCase.Id = elemId;
        sdxLoadCase.IsEnvelope = loadComb.Type == LoadCombinationType.Envelope;
        sdxLoadCase.IsCombination = loadComb.Type == LoadCombinationType.Combination;
        bool elementInResult = elems.Contains(elemId);
        sdxLoadCase.IsNotEmpty = true;
        sdxLoadCase.Name = loadCombination.Name;
        LoadCase.Add(sdxLoadCase);
      }

      // Every path returns true; callers get no failure signal from this method.
      return true;
    }

    // Results on bar
    protected bool SetHeaderElementsBarsEnvelope(ICollection<ElementId> elements,
                                                 Document revitDoc,
                                                 List<MeasurementDescription> measurements)
    {
      // Envelope pass for bar-like elements. It creates no model item: it fetches one through the
      // Element indexer, keyed by the Revit element id value. For each measurement name found in
      // ResultBarToPhysical, it adds a diagram result for the BOTTOM and for the TOP physical.
      foreach (ElementId elemId in elements)
      {
        // Ids that do not resolve to an element in revitDoc are skipped.
        Element elem = revitDoc.GetElement(elemId);

        if (elem != null)
        {
          // The category id's long value is cast straight to BuiltInCategory so it can be compared
          // with both the built-in members and the integer constants above.
          BuiltInCategory bic = (BuiltInCategory)elem.Category.Id.Value;

          // Boundary conditions are not included here, unlike in SetHeaderElementsBars.
          if (bic == CategoryAnalyticalMember ||
            bic == BuiltInCategory.OST_StructuralColumns ||
            bic == BuiltInCategory.OST_StructuralFraming ||
            bic == CategoryAnalyticalBeam ||
            bic == CategoryAnalyticalColumn ||
            bic == CategoryAnalyticalBrace)
          {
            long idRevit = elemId.Value;

            SdxModelItem modelItem = Element[idRevit];

            foreach (MeasurementDescription measurement in measurements)
            {
              List<SdxData.EPhysical> physicalAddList = new List<SdxData.EPhysical>();

              // Names missing from ResultBarToPhysical are skipped. Unlike SetHeaderElementsBars,
              // this pass adds no I_RES_OTHER_BAR entry for them.
              if (SdxData.ResultBarToPhysical.Keys.Contains(measurement.Name))
              {
                SdxData.EPhysical ph = SdxData.ResultBarToPhysical[measurement.Name];

                // Each base force, displacement, rotation or stress physical expands into its
                // BOTTOM and TOP variants. Any physical not listed leaves physicalAddList empty,
                // so that measurement adds nothing.
                switch (ph)
                {
                  case SdxData.EPhysical.I_EVT_FORCE_BAR_FX:
                    {
                      physicalAddList.Add(SdxData.EPhysical.I_EVT_FORCE_BAR_FX_BOTTOM);
                      physicalAddList.Add(SdxData.EPhysical.I_EVT_FORCE_BAR_FX_TOP);
                      
                      break;
                    }

                  case SdxData.EPhysical.I_EVT_FORCE_BAR_FY:
                    {
                      physicalAddList.Add(SdxData.EPhysical.I_EVT_FORCE_BAR_FY_BOTTOM);
                      physicalAddList.Add(SdxData.EPhysical.I_EVT_FORCE_BAR_FY_TOP);

                      break;
                    }

                  case SdxData.EPhysical.I_EVT_FORCE_BAR_FZ:
                    {
                      physicalAddList.Add(SdxData.EPhysical.I_EVT_FORCE_BAR_FZ_BOTTOM);
                      physicalAddList.Add(SdxData.EPhysical.I_EVT_FORCE_BAR_FZ_TOP);

                      break;
                    }

                  case SdxData.EPhysical.I_EVT_FORCE_BAR_MX:
                    {
                      physicalAddList.Add(SdxData.EPhysical.I_EVT_FORCE_BAR_MX_BOTTOM);
                      physicalAddList.Add(SdxData.EPhysical.I_EVT_FORCE_BAR_MX_TOP);

                      break;
                    }

                  case SdxData.EPhysical.I_EVT_FORCE_BAR_MY:
                    {
                      physicalAddList.Add(SdxData.EPhysical.I_EVT_FORCE_BAR_MY_BOTTOM);
                      physicalAddList.Add(SdxData.EPhysical.I_EVT_FORCE_BAR_MY_TOP);

                      break;
                    }

                  case SdxData.EPhysical.I_EVT_FORCE_BAR_MZ:
                    {
                      physicalAddList.Add(SdxData.EPhysical.I_EVT_FORCE_BAR_MZ_BOTTOM);
                      physicalAddList.Add(SdxData.EPhysical.I_EVT_FORCE_BAR_MZ_TOP);

                      break;
                    }

                  case SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UX:
                    {
                      physicalAddList.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UX_BOTTOM);
                      physicalAddList.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UX_TOP);

                      break;
                    }

                  case SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UY:
                    {
                      physicalAddList.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UY_BOTTOM);
                      physicalAddList.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UY_TOP);

                      break;
                    }

                  case SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UZ:
                    {
                      physicalAddList.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UZ_BOTTOM);
                      physicalAddList.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UZ_TOP);

                      break;
                    }

                  case SdxData.EPhysical.I_EVT_ROTATION_BAR_RX:
                    {
                      physicalAddList.Add(SdxData.EPhysical.I_EVT_ROTATION_BAR_RX_BOTTOM);
                      physicalAddList.Add(SdxData.EPhysical.I_EVT_ROTATION_BAR_RX_TOP);

                      break;
                    }

                  case SdxData.EPhysical.I_EVT_ROTATION_BAR_RY:
                    {
                      physicalAddList.Add(SdxData.EPhysical.I_EVT_ROTATION_BAR_RY_BOTTOM);
                      physicalAddList.Add(SdxData.EPhysical.I_EVT_ROTATION_BAR_RY_TOP);

                      break;
                    }

                  case SdxData.EPhysical.I_EVT_ROTATION_BAR_RZ:
                    {
                      physicalAddList.Add(SdxData.EPhysical.I_EVT_ROTATION_BAR_RZ_BOTTOM);
                      physicalAddList.Add(SdxData.EPhysical.I_EVT_ROTATION_BAR_RZ_TOP);

                      break;
                    }

                  case SdxData.EPhysical.I_EVT_STRESS_BAR_SMAX:
                    {
                      physicalAddList.Add(SdxData.EPhysical.I_EVT_STRESS_BAR_SMAX_BOTTOM);
                      physicalAddList.Add(SdxData.EPhysical.I_EVT_STRESS_BAR_SMAX_TOP);

                      break;
                    }

                  case SdxData.EPhysical.I_EVT_STRESS_BAR_SMAX_MY:
                    {
                      physicalAddList.Add(SdxData.EPhysical.I_EVT_STRESS_BAR_SMAX_MY_BOTTOM);
                      physicalAddList.Add(SdxData.EPhysical.I_EVT_STRESS_BAR_SMAX_MY_TOP);

                      break;
                    }

                  case SdxData.EPhysical.I_EVT_STRESS_BAR_SMAX_MZ:
                    {
                      physicalAddList.Add(SdxData.EPhysical.I_EVT_STRESS_BAR_SMAX_MZ_BOTTOM);
                      physicalAddList.Add(SdxData.EPhysical.I_EVT_STRESS_BAR_SMAX_MZ_TOP);

                      break;
                    }

                  case SdxData.EPhysical.I_EVT_STRESS_BAR_SMIN:
                    {
                      physicalAddList.Add(SdxData.EPhysical.I_EVT_STRESS_BAR_SMIN_BOTTOM);
                      physicalAddList.Add(SdxData.EPhysical.I_EVT_STRESS_BAR_SMIN_TOP);

                      break;
                    }

                  case SdxData.EPhysical.I_EVT_STRESS_BAR_SMIN_MY:
                    {
                      physicalAddList.Add(SdxData.EPhysical.I_EVT_STRESS_BAR_SMIN_MY_BOTTOM);
                      physicalAddList.Add(SdxData.EPhysical.I_EVT_STRESS_BAR_SMIN_MY_TOP);

                      break;
                    }

                  case SdxData.EPhysical.I_EVT_STRESS_BAR_SMIN_MZ:
                    {
                      physicalAddList.Add(SdxData.EPhysical.I_EVT_STRESS_BAR_SMIN_MZ_BOTTOM);
                      physicalAddList.Add(SdxData.EPhysical.I_EVT_STRESS_BAR_SMIN_MZ_TOP);

                      break;
                    }

                  case SdxData.EPhysical.I_EVT_STRESS_BAR_SFX:
                    {
                      physicalAddList.Add(SdxData.EPhysical.I_EVT_STRESS_BAR_SFX_BOTTOM);
                      physicalAddList.Add(SdxData.EPhysical.I_EVT_STRESS_BAR_SFX_TOP);

                      break;
                    }

                  case SdxData.EPhysical.I_EVT_STRESS_BAR_SHEAR_Y:
                    {
                      physicalAddList.Add(SdxData.EPhysical.I_EVT_STRESS_BAR_SHEAR_Y_BOTTOM);
                      physicalAddList.Add(SdxData.EPhysical.I_EVT_STRESS_BAR_SHEAR_Y_TOP);

                      break;
                    }

                  case SdxData.EPhysical.I_EVT_STRESS_BAR_SHEAR_Z:
                    {
                      physicalAddList.Add(SdxData.EPhysical.I_EVT_STRESS_BAR_SHEAR_Z_BOTTOM);
                      physicalAddList.Add(SdxData.EPhysical.I_EVT_STRESS_BAR_SHEAR_Z_TOP);

                      break;
                    }
                }

                foreach (SdxData.EPhysical phTD in physicalAddList)
                {
                  int idPhysical = (int)phTD;

                  // Skips a physical the item already holds under the same integer id. This
                  // prevents duplicates when two measurement names map to the same physical or
                  // when the pass runs again for the same element.
                  if (!modelItem.Result.Keys.Contains(idPhysical))
                  {
                    SdxResultItemInfo resultItem = SdxResultItemInfo.Create(modelItem);
                    resultItem.DisplayType = SdxData.EDisplaType.DIAGRAM;
                    resultItem.Physical = phTD;
                    resultItem.IdPhysical = idPhysical;
                    resultItem.PhysicalName = SdxData.PhysicaName[phTD];
                    // Passes false for the structural flag, while SetHeaderElementsBars passes
                    // true for column categories.
                    SetModelItemResultInfo(modelItem, resultItem, false);
                    modelItem.Result.Add(resultItem);
                  }
                }
              }
            }
          }
        }
      }

      return true;
    }

    // Results on bar
    protected bool SetHeaderElementsBars(ICollection<ElementId> elements,
                                                 Document revitDoc,
                                                 List<MeasurementDescription> measurements)
    {
      // Creates one model item for each element in a bar-like or boundary-condition category and
      // adds it to Element. Each measurement becomes a result entry on that item. Known names are
      // mapped through ResultBarToPhysical, and unknown names become numbered I_RES_OTHER_BAR
      // entries.
      foreach (ElementId elemId in elements)
      {
        Element elem = revitDoc.GetElement(elemId);

        if (elem != null)
        {
          BuiltInCategory bic = (BuiltInCategory)elem.Category.Id.Value;

          if (bic == CategoryAnalyticalMember ||
            bic == BuiltInCategory.OST_StructuralColumns ||
            bic == BuiltInCategory.OST_StructuralFraming ||
            bic == CategoryAnalyticalBeam ||
            bic == CategoryAnalyticalColumn ||
            bic == CategoryAnalyticalBrace ||
            bic == CategoryBoundaryConditionsA ||
            bic == CategoryBoundaryConditionsB ||
            bic == CategoryBoundaryConditionsC)
          {
            // bStruct is true only for structural columns and the analytical column category. It
            // is passed to SetModelItemResultInfo for every result on the item except the
            // deformation entry.
            bool bStruct = bic == BuiltInCategory.OST_StructuralColumns || bic == CategoryAnalyticalColumn;

            // Boundary conditions of any type other than Line skip the element entirely, so no
            // model item is created for them.
            if (bic == CategoryBoundaryConditionsA ||
                bic == CategoryBoundaryConditionsB ||
                bic == CategoryBoundaryConditionsC)
            {
              BoundaryConditions bc = elem as BoundaryConditions;

              if (bc.GetBoundaryConditionsType() != BoundaryConditionsType.Line)
                continue;
            }


            // For the analytical beam, column and brace categories, this method sets neither
            // IdRevit, IdRevitMy nor the local coordinate system.
            SdxModelItem modelItem = SdxModelItem.Create(this);

            if (bic != CategoryAnalyticalBeam &&
                bic != CategoryAnalyticalColumn &&
                bic != CategoryAnalyticalBrace)
            {
              // Line boundary conditions take the host element's id rather than their own, so
              // their results are recorded under the host's id.
              if (bic == CategoryBoundaryConditionsA ||
                bic == CategoryBoundaryConditionsB ||
                bic == CategoryBoundaryConditionsC)
              {
                BoundaryConditions bc = elem as BoundaryConditions;

                if (bc.GetBoundaryConditionsType() != BoundaryConditionsType.Line)
                  continue;

                modelItem.IdRevit = bc.HostElementId.Value;
                modelItem.IdRevitMy = bc.HostElementId;
              }
              else
              {
                modelItem.IdRevit = elemId.Value;
                modelItem.IdRevitMy = elemId;
              }

              // The local coordinate system is set from the element itself, including for boundary
              // conditions whose id was taken from the host.
              SetElementLcsBar(modelItem, elem);
            }

            // Counts only the measurements that are not in ResultBarToPhysical, giving them
            // consecutive ids. With measurements [known, custom A, custom B], A gets
            // I_RES_OTHER_BAR + 0 and B gets I_RES_OTHER_BAR + 1.
            int i = 0;

            foreach (MeasurementDescription measurement in measurements)
            {
              if (SdxData.ResultBarToPhysical.Keys.Contains(measurement.Name))
              {
                SdxResultItemInfo resultItem = SdxResultItemInfo.Create(modelItem);

                SdxData.EPhysical ph = SdxData.ResultBarToPhysical[measurement.Name];
                resultItem.Physical = ph;
                resultItem.IdPhysical = (int)ph;
                // The display name comes from PhysicaName for the mapped physical, so a mapped
                // physical needs an entry there.
                resultItem.PhysicalName = SdxData.PhysicaName[ph];

                switch (measurement.ResultType)
                {
                  case DiagramMeasurementType:
                    resultItem.DisplayType = SdxData.EDisplaType.DIAGRAM;
                    break;

                  case VectorMeasurementType:
                    resultItem.DisplayType = SdxData.EDisplaType.VECTOR;
                    break;
                }

                SetModelItemResultInfo(modelItem, resultItem, bStruct);
                modelItem.Result.Add(resultItem);

                // A reduction-factors result also produces a second diagram entry for the
                // reduction percentage, with the same structural flag.
                if (ph == SdxData.EPhysical.I_LTD_REDUCTION_FACTORS)
                {
                  resultItem = SdxResultItemInfo.Create(modelItem);

                  ph = SdxData.EPhysical.I_LTD_REDUCTION_PERCENTAGE;
                  resultItem.Physical = ph;
                  resultItem.IdPhysical = (int)ph;
                  resultItem.PhysicalName = SdxData.PhysicaName[ph];
                  resultItem.DisplayType = SdxData.EDisplaType.DIAGRAM;

                  SetModelItemResultInfo(modelItem, resultItem, bStruct);
                  modelItem.Result.Add(resultItem);
                }
              }
              else
              {
                SdxResultItemInfo resultItem = SdxResultItemInfo.Create(modelItem);
                resultItem.Physical = SdxData.EPhysical.I_RES_OTHER_BAR;
                // Unmapped measurements keep their own name as the display name, and GetTree later
                // reads these names back by position.
                resultItem.PhysicalName = measurement.Name;
                resultItem.IdPhysical = (int)resultItem.Physical + i;

                switch (measurement.ResultType)
                {
                  case DiagramMeasurementType:
                    resultItem.DisplayType = SdxData.EDisplaType.DIAGRAM;
                    break;

                  case VectorMeasurementType:
                    resultItem.DisplayType = SdxData.EDisplaType.VECTOR;
                    break;
                }

                SetModelItemResultInfo(modelItem, resultItem, bStruct);
                modelItem.Result.Add(resultItem);

                i++;
              }
            }

            // bDetails is true when any measurement that has results is named like the
            // displacement or rotation result type. In that case one deformation entry with the
            // fixed id 3500 and DEFORMATION display type is added.
            bool bDetails = measurements.Where(m => m.HasResults && (m.Name == DisplacementResultType.ToString() || m.Name == RotationResultType.ToString() || m.Name == DisplacementResultType.ToString())).Count() > 0;

            if (bDetails)
            {
              SdxResultItemInfo resultItem = SdxResultItemInfo.Create(modelItem);
              resultItem.Physical = SdxData.EPhysical.I_RES_DEFORMATION;
              resultItem.PhysicalName = "Deformation";
              resultItem.DisplayType = SdxData.EDisplaType.DEFORMATION;
              resultItem.IdPhysical = 3500;
              SetModelItemResultInfo(modelItem, resultItem, false);
              modelItem.Result.Add(resultItem);
            }

            // The item is added after all its results are attached. Every element that passes the
            // category filters is added, even one with no measurements.
            Element.Add(modelItem);
          }
        }
      }

      // Always returns true.
      return true;
    }

    // Results on plate, wall floor
    protected bool SetHeaderElementsSurfacesEnvelope(ICollection<ElementId> elements,
                                                     Document revitDoc, 
                                                     List<MeasurementDescription> measurements)
    {
      // Envelope pass for panels, walls, floors, foundation slabs and the two surface categories.
      // Each measurement name found in ResultSurfaceToPhysical adds map results for the BOTTOM and
      // TOP variants to the item fetched through the Element indexer.
      foreach (ElementId elemId in elements)
      {
        Element elem = revitDoc.GetElement(elemId);

        if (elem != null)
        {
          BuiltInCategory bic = (BuiltInCategory)elem.Category.Id.Value;

          if (bic == CategoryAnalyticalPanel ||
          bic == CategoryAnalyticalFoundationSlab ||
          bic == CategoryAnalyticalFloor ||
          bic == CategoryAnalyticalWall ||
          bic == BuiltInCategory.OST_StructuralFoundation ||
          bic == CategorySurfaceB ||
          bic == CategorySurfaceA ||
          bic == BuiltInCategory.OST_Floors ||
          bic == BuiltInCategory.OST_Walls)
          {
            // For the analytical wall, analytical floor, analytical foundation slab and both
            // surface categories, the lookup key stays -1, so all such elements reach the same
            // Element[-1] entry. All other accepted categories use their own element id.
            long idRevit = -1;

            if (bic != CategoryAnalyticalWall &&
                bic != CategorySurfaceB &&
                bic != CategoryAnalyticalFloor &&
                bic != CategoryAnalyticalFoundationSlab &&
                bic != CategorySurfaceA)
              idRevit = elemId.Value;

            SdxModelItem modelItem = Element[idRevit];

            foreach (MeasurementDescription measurement in measurements)
            {
              List<SdxData.EPhysical> physicalAddList = new List<SdxData.EPhysical>();

              // Names missing from ResultSurfaceToPhysical add nothing in this pass.
              if (SdxData.ResultSurfaceToPhysical.Keys.Contains(measurement.Name))
              {
                SdxData.EPhysical ph = SdxData.ResultSurfaceToPhysical[measurement.Name];

                // Each base force, displacement or stress physical expands into its BOTTOM and TOP
                // variants. Any physical not listed leaves the list empty.
                switch (ph)
                {
                  case SdxData.EPhysical.I_FRT_DETAILED_NXX:
                    {
                      physicalAddList.Add(SdxData.EPhysical.I_FRT_DETAILED_NXX_BOTTOM);
                      physicalAddList.Add(SdxData.EPhysical.I_FRT_DETAILED_NXX_TOP);

                      break;
                    }

                  case SdxData.EPhysical.I_FRT_DETAILED_NYY:
                    {
                      physicalAddList.Add(SdxData.EPhysical.I_FRT_DETAILED_NYY_BOTTOM);
                      physicalAddList.Add(SdxData.EPhysical.I_FRT_DETAILED_NYY_TOP);

                      break;
                    }

                  case SdxData.EPhysical.I_FRT_DETAILED_NXY:
                    {
                      physicalAddList.Add(SdxData.EPhysical.I_FRT_DETAILED_NXY_BOTTOM);
                      physicalAddList.Add(SdxData.EPhysical.I_FRT_DETAILED_NXY_TOP);

                      break;
                    }

                  case SdxData.EPhysical.I_FRT_DETAILED_QXX:
                    {
                      physicalAddList.Add(SdxData.EPhysical.I_FRT_DETAILED_QXX_BOTTOM);
                      physicalAddList.Add(SdxData.EPhysical.I_FRT_DETAILED_QXX_TOP);

                      break;
                    }

                  case SdxData.EPhysical.I_FRT_DETAILED_QYY:
                    {
                      physicalAddList.Add(SdxData.EPhysical.I_FRT_DETAILED_QYY_BOTTOM);
                      physicalAddList.Add(SdxData.EPhysical.I_FRT_DETAILED_QYY_TOP);

                      break;
                    }

                  case SdxData.EPhysical.I_FRT_DETAILED_MXX:
                    {
                      physicalAddList.Add(SdxData.EPhysical.I_FRT_DETAILED_MXX_BOTTOM);
                      physicalAddList.Add(SdxData.EPhysical.I_FRT_DETAILED_MXX_TOP);

                      break;
                    }

                  case SdxData.EPhysical.I_FRT_DETAILED_MYY:
                    {
                      physicalAddList.Add(SdxData.EPhysical.I_FRT_DETAILED_MYY_BOTTOM);
                      physicalAddList.Add(SdxData.EPhysical.I_FRT_DETAILED_MYY_TOP);

                      break;
                    }

                  case SdxData.EPhysical.I_FRT_DETAILED_MXY:
                    {
                      physicalAddList.Add(SdxData.EPhysical.I_FRT_DETAILED_MXY_BOTTOM);
                      physicalAddList.Add(SdxData.EPhysical.I_FRT_DETAILED_MXY_TOP);

                      break;
                    }

                  case SdxData.EPhysical.I_FRT_DISPLACEMENT_NODE_UX:
                    {
                      physicalAddList.Add(SdxData.EPhysical.I_FRT_DISPLACEMENT_NODE_UX_BOTTOM);
                      physicalAddList.Add(SdxData.EPhysical.I_FRT_DISPLACEMENT_NODE_UX_TOP);

                      break;
                    }

                  case SdxData.EPhysical.I_FRT_DISPLACEMENT_NODE_UY:
                    {
                      physicalAddList.Add(SdxData.EPhysical.I_FRT_DISPLACEMENT_NODE_UY_BOTTOM);
                      physicalAddList.Add(SdxData.EPhysical.I_FRT_DISPLACEMENT_NODE_UY_TOP);

                      break;
                    }

                  case SdxData.EPhysical.I_FRT_DISPLACEMENT_NODE_UZ:
                    {
                      physicalAddList.Add(SdxData.EPhysical.I_FRT_DISPLACEMENT_NODE_UZ_BOTTOM);
                      physicalAddList.Add(SdxData.EPhysical.I_FRT_DISPLACEMENT_NODE_UZ_TOP);

                      break;
                    }

                  case SdxData.EPhysical.I_FRT_DETAILED_SXX:
                    {
                      physicalAddList.Add(SdxData.EPhysical.I_FRT_DETAILED_SXX_BOTTOM);
                      physicalAddList.Add(SdxData.EPhysical.I_FRT_DETAILED_SXX_TOP);

                      break;
                    }

                  case SdxData.EPhysical.I_FRT_DETAILED_SYY:
                    {
                      physicalAddList.Add(SdxData.EPhysical.I_FRT_DETAILED_SYY_BOTTOM);
                      physicalAddList.Add(SdxData.EPhysical.I_FRT_DETAILED_SYY_TOP);

                      break;
                    }

                  case SdxData.EPhysical.I_FRT_DETAILED_SXY:
                    {
                      physicalAddList.Add(SdxData.EPhysical.I_FRT_DETAILED_SXY_BOTTOM);
                      physicalAddList.Add(SdxData.EPhysical.I_FRT_DETAILED_SXY_TOP);

                      break;
                    }

                  case SdxData.EPhysical.I_FRT_DETAILED_TXX:
                    {
                      physicalAddList.Add(SdxData.EPhysical.I_FRT_DETAILED_TXX_BOTTOM);
                      physicalAddList.Add(SdxData.EPhysical.I_FRT_DETAILED_TXX_TOP);

                      break;
                    }

                  case SdxData.EPhysical.I_FRT_DETAILED_TYY:
                    {
                      physicalAddList.Add(SdxData.EPhysical.I_FRT_DETAILED_TYY_BOTTOM);
                      physicalAddList.Add(SdxData.EPhysical.I_FRT_DETAILED_TYY_TOP);

                      break;
                    }
                }

                foreach (SdxData.EPhysical phTD in physicalAddList)
                {
                  int idPhysical = (int)phTD;

                  // Skips a physical the item already holds under the same integer id. Because
                  // elements keyed to -1 share one item, only the first element adds each variant
                  // to it.
                  if (!modelItem.Result.Keys.Contains(idPhysical))
                  {
                    SdxResultItemInfo resultItem = SdxResultItemInfo.Create(modelItem);
                    resultItem.DisplayType = SdxData.EDisplaType.MAP;
                    resultItem.Physical = phTD;
                    resultItem.IdPhysical = (int)phTD;
                    resultItem.PhysicalName = SdxData.PhysicaName[phTD];

                    // Surface results use the fixed direction (0, 0, 1), are marked as non-vector
                    // and are shown as a map.
                    resultItem.Direction.Set(0, 0, 1);
                    resultItem.IsVector = false;
                    resultItem.DisplayType = SdxData.EDisplaType.MAP;

                    modelItem.Result.Add(resultItem);
                  }
                }
              }
            }
          }
        }
      }

      // Always returns true, including when no element matched.
      return true;
    }

    #endregion
  }
}
