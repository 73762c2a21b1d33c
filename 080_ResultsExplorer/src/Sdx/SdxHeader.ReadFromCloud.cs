/*
 * ReadResultsFromCloud rebuilds this header from a remote results package and a Revit document. It
 * resets the node, load case, element, result and measure collections, then splits the package's
 * measurements that have results into groups by result type and name. Each group is handed to the
 * matching element, result and measure setup methods defined elsewhere in the partial class. Each
 * collection is created just before the calls that fill it, and the tree is built last from the
 * group names and a table chosen by package type.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Autodesk.Revit.DB.ResultsBuilder.RemoteResults;
using Autodesk.Revit.DB.ResultsBuilder;
using Autodesk.Revit.DB;

namespace ResultsExplorer.Sdx
{
    public partial class SdxHeader : SdxMultiFormatItem
    {
        public void ReadResultsFromCloud(ResultsPackageDescriptor packageRemote, Document revitDoc)
        {
            // Replacing Node with a new dictionary drops any nodes from an earlier read, so a
            // second call starts from an empty node set.
            Node = new Dictionary<long, SortedList<long, SdxNode>>();

            // The ListChanged handler is attached before SetHeaderLoadCases runs, so it is already
            // in place when the load cases from the package are added.
            LoadCase = new SdxList<SdxLoadCase>(this, "s_case");
            LoadCase.ListChanged += LoadCase_ListChanged;

            SetHeaderLoadCases(packageRemote.Loads, revitDoc);

            // The key member name comes from GetMemberInfo on the IdRevit lambda, so the
            // dictionary key stays tied to that property rather than to a typed string.
            Element = new SdxDictionary<long, SdxModelItem>(this, "s_elem", SdxItem.GetMemberInfo((SdxModelItem p) => p.IdRevit).Name);

            // flags for results
            bool resultsLinear = packageRemote.Measurements.Where(m => m.HasResults && (m.ResultType == MeasurementResultType.LinearResultReaction || m.ResultType == MeasurementResultType.LinearResultSupport || m.ResultType == MeasurementResultType.SurfaceResultSupport)).ToList().Count > 0;
            // This filter is the same one used for resultsLinearDeformReaction and
            // resultsLinearBar, so this flag is true exactly when those lists are non-empty.
            bool resultsLinearDeform = packageRemote.Measurements.Where(m => m.HasResults && (m.ResultType == MeasurementResultType.LinearResultForces || (m.ResultType == MeasurementResultType.LinearResultSupport && m.Name == LinearResultType.DeformationLinear.ToString()))).ToList().Count > 0;
            // This filter matches resultsSurfBar, but resultsSurfDeformReaction also requires the
            // name to be a SurfaceResultType name, so this flag can be true while that list is
            // empty.
            bool resultsSurfDeform = packageRemote.Measurements.Where(m => m.HasResults && (m.ResultType == MeasurementResultType.SurfaceResultForces || m.ResultType == MeasurementResultType.SurfaceResultReaction || (m.ResultType == MeasurementResultType.SurfaceResultSupport && m.Name == SurfaceResultType.DeformationSurface.ToString()))).ToList().Count > 0;

            // create arrays of the results types
            string[] arrayResBar = Enum.GetNames(typeof(LinearResultType));
            // arrayResBar and arrayResSurf hold every enum name, and they are used below to keep
            // (surface) or exclude (bar and surface forces) measurements by name.
            string[] arrayResSurf = Enum.GetNames(typeof(SurfaceResultType));
            // These four names separate LinearResultReaction measurements into the node group
            // (Ngj) and everything else (Gj).
            string[] arrayResNode = new string[] { "Force", "Moment", "Displacement", "Rotation" };
            // These are the six linear nodal support reactions, three forces and three moments
            // about X, Y and Z.
            string[] arrayResBarNode = new string[] { LinearResultType.ReactionForceXAtNodalSupport.ToString(), LinearResultType.ReactionForceYAtNodalSupport.ToString(), LinearResultType.ReactionForceZAtNodalSupport.ToString(), LinearResultType.ReactionMomentXAtNodalSupport.ToString(), LinearResultType.ReactionMomentYAtNodalSupport.ToString(), LinearResultType.ReactionMomentZAtNodalSupport.ToString() };
            // The surface set uses XX, YY and XY moments instead of X, Y and Z, so it needs its
            // own list.
            string[] arrayResSurfNode = new string[] { SurfaceResultType.ReactionForceXAtNodalSupport.ToString(), SurfaceResultType.ReactionForceYAtNodalSupport.ToString(), SurfaceResultType.ReactionForceZAtNodalSupport.ToString(), SurfaceResultType.ReactionMomentXXAtNodalSupport.ToString(), SurfaceResultType.ReactionMomentYYAtNodalSupport.ToString(), SurfaceResultType.ReactionMomentXYAtNodalSupport.ToString() };

            // get new arrays divided by loads and supports
            List<MeasurementDescription> resultsLinearNgj = packageRemote.Measurements.Where(m => m.HasResults && m.ResultType == MeasurementResultType.LinearResultReaction && arrayResNode.Contains(m.Name)).ToList();
            // Nbj keeps LinearResultSupport measurements named as a nodal reaction, and SurfaceNgj
            // on the next line does the same for SurfaceResultSupport.
            List<MeasurementDescription> resultsLinearNbj = packageRemote.Measurements.Where(m => m.HasResults && m.ResultType == MeasurementResultType.LinearResultSupport && arrayResBarNode.Contains(m.Name)).ToList();
            List<MeasurementDescription> resultsSurfaceNgj = packageRemote.Measurements.Where(m => m.HasResults && m.ResultType == MeasurementResultType.SurfaceResultSupport && arrayResSurfNode.Contains(m.Name)).ToList();
            List<MeasurementDescription> resultsLinearDeformReaction = packageRemote.Measurements.Where(m => m.HasResults && (m.ResultType == MeasurementResultType.LinearResultForces || (m.ResultType == MeasurementResultType.LinearResultSupport && m.Name == LinearResultType.DeformationLinear.ToString()))).ToList();
            List<MeasurementDescription> resultsSurfDeformReaction = packageRemote.Measurements.Where(m => m.HasResults && (m.ResultType == MeasurementResultType.SurfaceResultForces || m.ResultType == MeasurementResultType.SurfaceResultReaction || (m.ResultType == MeasurementResultType.SurfaceResultSupport && m.Name == SurfaceResultType.DeformationSurface.ToString())) && arrayResSurf.Contains(m.Name)).ToList();
            // Gj is the complement of Ngj within LinearResultReaction, so the two lists together
            // hold every reaction measurement with results.
            List<MeasurementDescription> resultsLinearGj = packageRemote.Measurements.Where(m => m.HasResults && m.ResultType == MeasurementResultType.LinearResultReaction && !arrayResNode.Contains(m.Name)).ToList();
            // Bj keeps LinearResultForces measurements whose name is not a LinearResultType name.
            // For example, a measurement named "Fx" would land here.
            List<MeasurementDescription> resultsLinearBj = packageRemote.Measurements.Where(m => m.HasResults && m.ResultType == MeasurementResultType.LinearResultForces && !arrayResBar.Contains(m.Name)).ToList();
            // The surface equivalent of Bj keeps SurfaceResultForces measurements whose name is
            // outside SurfaceResultType.
            List<MeasurementDescription> resultsSurfaceGj = packageRemote.Measurements.Where(m => m.HasResults && m.ResultType == MeasurementResultType.SurfaceResultForces && !arrayResSurf.Contains(m.Name)).ToList();
            // Because && binds tighter than ||, this is the same filter as
            // resultsLinearDeformReaction.
            List<MeasurementDescription> resultsLinearBar = packageRemote.Measurements.Where(m => m.HasResults && (m.ResultType == MeasurementResultType.LinearResultForces || m.ResultType == MeasurementResultType.LinearResultSupport && m.Name == LinearResultType.DeformationLinear.ToString())).ToList();
            List<MeasurementDescription> resultsSurfBar = packageRemote.Measurements.Where(m => m.HasResults && (m.ResultType == MeasurementResultType.SurfaceResultForces || m.ResultType == MeasurementResultType.SurfaceResultReaction || (m.ResultType == MeasurementResultType.SurfaceResultSupport && m.Name == SurfaceResultType.DeformationSurface.ToString()))).ToList();

            // get new arrays only with the name of types of results
            List<string> resultsLinearGjTrans = new List<string>();
            // The three name lists keep the order of their source lists and are only used when
            // GetTree is called at the end.
            foreach (var item in resultsLinearGj)
                resultsLinearGjTrans.Add(item.Name);
            List<string> resultsLinearBjTrans = new List<string>();
            foreach (var item in resultsLinearBj)
                resultsLinearBjTrans.Add(item.Name);
            List<string> resultsSurfaceGjTrans = new List<string>();
            foreach (var item in resultsSurfaceGj)
                resultsSurfaceGjTrans.Add(item.Name);

            // Every list tested inside this block is a subset of what resultsLinear checks, so
            // none of these calls can be skipped by the flag alone.
            if (resultsLinear)
            {
                // Ngj and Gj both go through SetHeaderElementsReactions with false, so together
                // they register elements for all linear reaction measurements.
                if (resultsLinearNgj.Count > 0)
                {
                    // those results are global to global analysis (analysis of forces and displacements)
                    SetHeaderElementsReactions(false, packageRemote.Elements, revitDoc, resultsLinearNgj);
                }

                if (resultsLinearNbj.Count > 0)
                {
                    // those results are local to bar
                    SetHeaderElementsReactionsBars(packageRemote.Elements, revitDoc, resultsLinearNbj);
                }

                // The surface call also receives the package type, unlike the linear calls.
                if (resultsSurfaceNgj.Count > 0)
                {
                    // those results are global to surface analysis
                    SetHeaderElementsReactionsSurfaces(packageRemote.ResultsPackageTypes, packageRemote.Elements, revitDoc, resultsSurfaceNgj);
                }

                if (resultsLinearGj.Count > 0)
                {
                    SetHeaderElementsReactions(false, packageRemote.Elements, revitDoc, resultsLinearGj);
                }
            }

            // resultsLinearDeform has the same filter as resultsLinearBar, so the Count test here
            // adds no extra condition.
            if (resultsLinearDeform && resultsLinearBar.Count > 0)
            {
                SetHeaderElementsBars(packageRemote.Elements, revitDoc, resultsLinearBar);
            }

            if (resultsSurfDeform && resultsSurfBar.Count > 0)
            {
                SetHeaderElementsSurfaces(packageRemote.Elements, revitDoc, resultsSurfBar);
            }

            // Result is created after the element setup calls and before any SetHeaderResults
            // call, and it is keyed by the IdPhysical member name.
            Result = new SdxDictionary<int, SdxResultInfo>(this, "s_res", SdxItem.GetMemberInfo((SdxResultInfo p) => p.IdPhysical).Name);

            // properties of steels with the Results
            if (resultsLinear)
            {
                // Node reactions go through SetHeaderResultsForNode, while Gj below uses
                // SetHeaderResultsOtherNode, mirroring the split made at the element stage.
                if (resultsLinearNgj.Count > 0)
                {
                    // this functions is from Header.cs and specific for Forces and Strength discomposed types
                    SetHeaderResultsForNode(resultsLinearNgj, packageRemote);
                }

                // those are the rest of globals
                if (resultsLinearNbj.Count > 0)
                {
                    // this functions is from Header.cs and specific for Forces and Strength discomposed types
                    SetHeaderResults(resultsLinearNbj, packageRemote);
                }

                // Surface nodal reactions reuse the general SetHeaderResults, as the linear
                // support reactions do.
                if (resultsSurfaceNgj.Count > 0)
                {
                    SetHeaderResults(resultsSurfaceNgj, packageRemote);
                }

                if (resultsLinearGj.Count > 0)
                {
                    // this functions is from Header.cs and specific for Forces and Strength discomposed types
                    SetHeaderResultsOtherNode(resultsLinearGj, packageRemote);
                }
            }

            // properties of bars surfaces with the Results
            if (resultsLinearDeform)
            {
                // This group includes every LinearResultForces measurement plus DeformationLinear,
                // so names that are also in Bj get registered here and again through
                // SetHeaderResultsOtherBar.
                if (resultsLinearDeformReaction.Count > 0)
                {
                    // this functions is from Header.cs
                    SetHeaderResults(resultsLinearDeformReaction, packageRemote);
                }

                // Bj only reaches this call when resultsLinearDeform is true. That is always the
                // case when Bj is non-empty, since both require LinearResultForces results.
                if (resultsLinearBj.Count > 0)
                {
                    // this functions is from Header.cs and specific for Forces and Strength discomposed types
                    SetHeaderResultsOtherBar(resultsLinearBj, packageRemote);
                }
            }

            if (resultsSurfDeform)
            {
                // Only measurements named in SurfaceResultType are registered here, and other
                // surface force names are left to SetHeaderResultsOtherSurface.
                if (resultsSurfDeformReaction.Count > 0)
                {
                    // this functions is from Header.cs
                    SetHeaderResults(resultsSurfDeformReaction, packageRemote);
                }

                // Like Bj, this group is a subset of the resultsSurfDeform filter, so the outer
                // flag never hides it.
                if (resultsSurfaceGj.Count > 0)
                {
                    // this functions is from Header.cs and specific for Forces and Strength discomposed types
                    SetHeaderResultsOtherSurface(resultsSurfaceGj, packageRemote);
                }
            }

            // The extra deformation results are added only when a linear curvature or surface
            // membrane strain measurement is present, and either side is enough.
            if (
                (resultsLinearDeform && resultsLinearDeformReaction.Exists(m => m.Name == LinearResultType.PrincipalCurvature1.ToString() || m.Name == LinearResultType.PrincipalCurvature2.ToString() || m.Name == LinearResultType.TorsionalCurvature.ToString()))
                || (resultsSurfDeform && resultsSurfDeformReaction.Exists(m => m.Name == SurfaceResultType.PrincipalMembraneStrain1.ToString() || m.Name == SurfaceResultType.PrincipalMembraneStrain2.ToString() || m.Name == SurfaceResultType.MembraneShear.ToString())))
            {
                // This call receives the whole package rather than a filtered list.
                SetHeaderResultsForDeformations(packageRemote);
            }

            // Glossaries and Measures
            Measure = new SdxDictionary<int, SdxMeasureUnits>(this, "s_unit", SdxItem.GetMemberInfo((SdxMeasureUnits p) => p.Measure).Name);

            // The general measures are set before the per-group overloads, which add measures for
            // the arbitrary linear reaction, bar force and surface force names.
            SetHeaderMeasures();

            if (resultsLinearGj.Count > 0)
            {
                // Each overload call passes the result type of its group, so the same method
                // serves all three arbitrary groups.
                SetHeaderMeasures(revitDoc, resultsLinearGj, MeasurementResultType.LinearResultReaction);
            }

            if (resultsLinearBj.Count > 0)
            {
                SetHeaderMeasures(revitDoc, resultsLinearBj, MeasurementResultType.LinearResultForces);
            }

            if (resultsSurfaceGj.Count > 0)
            {
                SetHeaderMeasures(revitDoc, resultsSurfaceGj, MeasurementResultType.SurfaceResultForces);
            }


            //set the table dependings of the package type for the installed modules
            List<KeyValuePair<SdxData.EGroup, List<KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>>>> tableArbitrary = new();
            // Package types without a case add nothing here, so the table then holds only what
            // GetTreeForArbitraryResults adds.
            switch (packageRemote.ResultsPackageTypes)
            {
                case ResultsPackageTypes.StaticAnalysis:
                    GetTreeForStaticAnalysis(tableArbitrary, packageRemote.Measurements);
                    break;
                // Reinforcement and load-combination packages share one tree layout, which is
                // built from the deformation and reaction lists rather than from the raw
                // measurements.
                case ResultsPackageTypes.ResultsTypeReinforcement:
                case ResultsPackageTypes.ResultsInLoadsCombination:
                    GetTreeForReinforcement(resultsLinearDeformReaction, resultsSurfDeformReaction, tableArbitrary);
                    break;
                // LTD analysis, like static analysis, reads the unfiltered measurement list.
                case ResultsPackageTypes.LTDAnalysis:
                    GetTreeForLTDAnalysis(tableArbitrary, packageRemote.Measurements);
                    break;
            }

            // table arbitrary
            GetTreeForArbitraryResults(resultsLinearGj, resultsLinearBj, resultsSurfaceGj, tableArbitrary);

            // GetTree runs after every collection is filled, because it receives this header along
            // with the arbitrary name lists and the table.
            Tree = GetTree(resultsLinearGjTrans, resultsLinearBjTrans, resultsSurfaceGjTrans, this, tableArbitrary);
        }
    }
}
