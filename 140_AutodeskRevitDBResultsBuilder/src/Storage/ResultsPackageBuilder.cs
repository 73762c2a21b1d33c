/*
 * Collects analysis results per element and load case in memory and hands them to a ResultsPackage
 * when the caller finishes. Each public result setter flattens a structured input into one list of
 * doubles per measurement. The inputs are bar points or nodes, surface points, surface lines,
 * surface nodes, node vectors or a named measurement. The setter then looks up that measurement's
 * index in the package and routes the list through AddDataSeries into resultsTree. Measurements
 * must already be defined in the package, and SetArbitraryResult also needs the domain X
 * measurement. Finish flushes resultsTree once; a second Finish and later metadata setters throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB;


namespace Autodesk.Revit.DB.ResultsBuilder.Storage
{
    /// <summary>
    /// Lifecycle: built with its target package and creation mode, filled through the setters in
    /// any order, then closed with Finish. The result setters do not read the finished flag. After
    /// Finish they write into the fresh empty tree that Finish installs, which can no longer be
    /// flushed because a second Finish throws.
    /// </summary>
    public class ResultsPackageBuilder
    {
        /// <summary>
        /// Set by Finish only after the flush has returned. Finish and the metadata setters check
        /// it and throw once it is true.
        /// </summary>
        private bool finished = false;

        /// <summary>
        /// Kept unchanged from construction and passed to whichever flush path Finish takes.
        /// </summary>
        private CreationMode creationMode;

        /// <summary>
        /// Null until SetResultsStatus is called. Finish forwards it to FlushToESStorage; the
        /// provider-package path of Finish does not receive it.
        /// </summary>
        internal ResultsStatus? resultsStatus = null;

        /// <summary>
        /// Target of the build. It supplies the measurement indices used by every result setter,
        /// holds the metadata and password, and receives resultsTree in Finish.
        /// </summary>
        internal ResultsPackage package;
        /// <summary>
        /// Outer key is the element's ElementId.Value, inner key the load case id value or the
        /// package's load-case-independent id, giving one ESData per element and load case. Inside
        /// an ESData, data maps a measurement index to its value series, next to local axes and
        /// optional per-line node counts.
        /// </summary>
        internal Dictionary<long, Dictionary<long, ESData>> resultsTree = new Dictionary<long, Dictionary<long, ESData>>();
        /// <summary>
        /// Bar section properties keyed by element id value, filled by SetBarSectionProperties.
        /// </summary>
        internal Dictionary<long, BarProperties> barPropertiesTree = new Dictionary<long, BarProperties>();
        /// <summary>
        /// Surface section properties keyed by element id value, filled by
        /// SetSurfaceSectionProperties.
        /// </summary>
        internal Dictionary<long, SurfaceProperties> surfacePropertiesTree = new Dictionary<long, SurfaceProperties>();

        /// <summary>
        /// Internal, so builders come from inside the assembly. It only stores the package and the
        /// mode and validates neither.
        /// </summary>
        internal ResultsPackageBuilder(ResultsPackage analysis, CreationMode builderMode)
        {
            this.creationMode = builderMode;
            this.package = analysis;
        }

        /// <summary>
        /// Keeps the default local axes (BasisX and Zero) but forwards per-line node counts.
        /// SetSurfaceResults for surface lines uses it for the ZL and ZR coordinate series.
        /// </summary>
        internal void AddDataSeries(ElementId element, ElementId loadCase, int valueIndex, IEnumerable<double> values, IEnumerable<int> linesNumbers)
        {
            AddDataSeries (element, loadCase, valueIndex, values, XYZ.BasisX, XYZ.Zero, linesNumbers);
        }

        /// <summary>
        /// Shortest form: default axes and an empty count list, so the stored line counts stay
        /// untouched. The default axes still overwrite any axes stored earlier for the same element
        /// and load case.
        /// </summary>
        internal void AddDataSeries(ElementId element, ElementId loadCase, int valueIndex, IEnumerable<double> values)
        {
            AddDataSeries(element, loadCase, valueIndex, values, XYZ.BasisX, XYZ.Zero, new List<int>());
        }

        /// <summary>
        /// Explicit local axes without line counts. Used by the surface-point SetSurfaceResults for
        /// its Z coordinate series, which carries the surface axes.
        /// </summary>
        internal void AddDataSeries(ElementId element, ElementId loadCase, int valueIndex, IEnumerable<double> values, XYZ directionX, XYZ directionZ)
        {
            AddDataSeries (element, loadCase, valueIndex, values, directionX, directionZ, new List<int> ());
        }

        /// <summary>
        /// Core insertion used by every setter. It creates missing levels of resultsTree on demand
        /// and stores a copy of values under valueIndex, replacing an earlier series for that
        /// index. It also overwrites directionX and directionZ of the ESData on every call, so the
        /// last call for an element and load case decides the stored axes.
        /// </summary>
        internal void AddDataSeries(ElementId element, ElementId loadCase, int valueIndex, IEnumerable<double> values, XYZ directionX, XYZ directionZ, IEnumerable<int> linesNumbers)
        {
            // A null loadCase falls back to the package's load-case-independent id. Any non-null
            // id, InvalidElementId included, is used by its own Value.
            long lcid = ResultsPackage.loadCaseIndependentId;
            if (loadCase != null)
            {
                lcid = loadCase.Value;
            }
            // Lazy creation of the inner dictionary and ESData lets results for one element arrive
            // in any order and over many calls. element must be non-null, since its Value is read
            // here.
            if (!resultsTree.ContainsKey(element.Value))
            {
                resultsTree.Add(element.Value, new Dictionary<long, ESData>());
            }
            if (!resultsTree[element.Value].ContainsKey(lcid))
            {
                resultsTree[element.Value].Add(lcid, new ESData());
            }
            // A repeated valueIndex replaces the earlier series rather than appending to it.
            // Setting the same measurement twice for one element and load case keeps only the
            // second set of values.
            if (!resultsTree[element.Value][lcid].data.ContainsKey(valueIndex))
            {
                // The List constructor copies the sequence, so later changes to the caller's
                // collection do not reach the stored series.
                resultsTree[element.Value][lcid].data.Add(valueIndex, new List<double>(values));
            }
            else
            {
                resultsTree[element.Value][lcid].data[valueIndex] = new List<double>(values);
            }
            // Written on every call, including the BasisX and Zero defaults of the shorter
            // overloads. That is why callers that need real axes must make the axis-carrying call
            // last.
            resultsTree[element.Value][lcid].directionX = directionX;
            resultsTree[element.Value][lcid].directionZ = directionZ;

            // An empty count list skips this block and leaves earlier stored lengths as they are.
            // linesNumbers is enumerated by Count() and again by the List constructor, so it has
            // to be re-enumerable.
            if (linesNumbers.Count() > 0)
            {
                // Counts are kept only when valueIndex is one of the load-line coordinate
                // measurements XL, YL or ZL. Counts passed with any other index are not stored.
                // Example: lines of 3 and 4 nodes give loadsLengths [3, 4] while the coordinate
                // series holds 7 values.
                if (valueIndex == package.GetMeasurementIndex(DomainResultType.XL.ToString(), MeasurementResultType.Domain)
                || valueIndex == package.GetMeasurementIndex(DomainResultType.YL.ToString(), MeasurementResultType.Domain)
                || valueIndex == package.GetMeasurementIndex(DomainResultType.ZL.ToString(), MeasurementResultType.Domain))
                {
                    resultsTree[element.Value][lcid].loadsLengths = new List<int>(linesNumbers);
                }

                // Same rule for the reaction-line coordinates XR, YR and ZR, whose counts go to
                // reacsLengths. One call can match only one of the two groups unless the package
                // maps both to the same index.
                if (valueIndex == package.GetMeasurementIndex(DomainResultType.XR.ToString(), MeasurementResultType.Domain)
                || valueIndex == package.GetMeasurementIndex(DomainResultType.YR.ToString(), MeasurementResultType.Domain)
                || valueIndex == package.GetMeasurementIndex(DomainResultType.ZR.ToString(), MeasurementResultType.Domain))
                {
                    resultsTree[element.Value][lcid].reacsLengths = new List<int>(linesNumbers);
                }
            }
        }

        /// <summary>
        /// Registers a new measurement at the end of package.measurements. Its position there is
        /// the index that SetArbitraryResult and SetNodeResult later use as valueIndex. Uniqueness
        /// is checked on the pair of name and result type, so one name may appear under several
        /// result types.
        /// </summary>
        public void AddMeasurement(string name, MeasurementResultType measurementResultType, ForgeTypeId unitType, ForgeTypeId displayUnitType, MeasurementDependencyType dependencyType)
        {
            // A non-negative index means the name and result type pair is already registered.
            // Nothing is added in that case.
            int index = package.FindMeasurementIndex(name, measurementResultType);
            if (index >= 0)
            {
                throw new ArgumentException("Measurement of specified name and result type already exists.");
            }
            else
            {
                package.measurements.Add(new MeasurementDescription(name, displayUnitType, unitType, measurementResultType, dependencyType));
            }
        }

        /// <summary>
        /// Registers the measurement as LoadCaseDependent. SetArbitraryResult and SetNodeResult
        /// then demand a non-null, valid load id for it.
        /// </summary>
        [Obsolete("Use the same function with full parameter list.", false)]
        public void AddMeasurement(string name, MeasurementResultType measurementResultType, ForgeTypeId unitType, ForgeTypeId displayUnitType)
        {
            AddMeasurement(name, measurementResultType, unitType, displayUnitType, MeasurementDependencyType.LoadCaseDependent);
        }

        /// <summary>
        /// Once the package holds a non-empty password, only the same value is accepted. Any
        /// different value, including an attempt to clear it, throws and leaves the stored password
        /// unchanged.
        /// </summary>
        public void SetPassword(string password)
        {
            if (package.Password != "" && package.Password != password)
            {
                throw new InvalidOperationException("Password cannot be changed.");
            }
            package.Password = password;
        }

        /// <summary>
        /// Hands the collected results to the package. Provider packages go through package.Finish;
        /// all others go through FlushToESStorage, together with the status set by
        /// SetResultsStatus.
        /// </summary>
        public ResultsPackage Finish()
        {
            // Guards against a second flush: after one successful Finish, every further call
            // throws here.
            if (finished)
            {
                throw new InvalidOperationException("Results package already finished.");
            }
            // The branch depends only on the package's IsProviderPackage flag. creationMode
            // reaches both paths.
            if (package.IsProviderPackage)
            {
                package.Finish(resultsTree, creationMode);
            }
            else
            {
                package.FlushToESStorage(resultsTree, creationMode, resultsStatus);
            }
            // Set only after the flush returns. If the flush throws, the builder stays open with
            // resultsTree intact, so Finish can be retried after the cause is dealt with.
            finished = true;
            // Swapping in a new dictionary drops the builder's reference to the flushed data. The
            // returned package is the same instance passed to the constructor.
            resultsTree = new Dictionary<long, Dictionary<long, ESData>>();

            return package;
        }

        //arbitrary setter
        public void SetArbitraryResult(ElementId elementId, ElementId loadId, string measurementName, IEnumerable<double> values)
        {
            // The domain X measurement must be registered before any arbitrary result. Without it
            // the call throws before anything is stored.
            int domainIndex = package.FindMeasurementIndex(DomainResultType.X.ToString(), MeasurementResultType.Domain);
            if (domainIndex < 0)
            {
                throw new InvalidOperationException("Domain not defined yet.");
            }

            // Looked up by name alone, unlike the domain check above, which also passes a result
            // type.
            int measureIndex = package.FindMeasurementIndex(measurementName);
            if (measureIndex < 0)
            {
                throw new ArgumentException("Specified measurementName doesn't exist.");
            }

            // The dependency type only affects validation; every branch stores the series the same
            // way.
            switch (package.measurements[measureIndex].DependencyType)
            {
                case MeasurementDependencyType.LoadCaseDependent:
                    // Load-case-dependent measurements need a real load id, so both null and
                    // InvalidElementId are rejected.
                    if (loadId == null || loadId == ElementId.InvalidElementId)
                    {
                        throw new ArgumentException("Measurement of name '" + measurementName + "' is load case dependent, thus the loadId parameter can not be null.");
                    }
                    AddDataSeries(elementId, loadId, measureIndex, values);
                    break;
                // For Any, Unknown or other dependency types, a null loadId stores the series
                // under the load-case-independent id. InvalidElementId is stored under its own
                // value.
                case MeasurementDependencyType.Unknown:
                case MeasurementDependencyType.Any:
                default:
                    AddDataSeries(elementId, loadId, measureIndex, values);
                    break;
            }
            
        }

        //linear methods

        //arbitrary bar method

        [Obsolete("Use SetArbitraryResult instead.", false)]
        public void SetBarResult(ElementId elementId, ElementId loadId, string measurementName, IEnumerable<double> values)
        {
            // Forwards unchanged, so the domain and dependency checks of SetArbitraryResult apply.
            SetArbitraryResult(elementId, loadId, measurementName, values);
        }

        //bar vector methods

        public void SetBarResult(ElementId elementId, ElementId loadId, LinearResultType resultType, IEnumerable<double> values)
        {
            // The enum member's name is used as the measurement name. The package must hold a
            // measurement with exactly that name, or SetArbitraryResult throws ArgumentException.
            SetArbitraryResult(elementId, loadId, resultType.ToString(), values);
        }

        //bar scalar methods

        public void SetBarResult(ElementId elementId, ElementId loadId, DomainResultType resultType, IEnumerable<double> values)
        {
            // Domain values go through the same name lookup. SetArbitraryResult still requires the
            // X domain measurement, even when resultType is a different domain member.
            SetArbitraryResult(elementId, loadId, resultType.ToString(), values);
        }

        //surface method

        public void SetSurfaceResult(ElementId elementId, ElementId loadId, SurfaceResultType resultType, IEnumerable<double> values)
        {
            // Surface result types are matched by enum name as well, then pass the same domain and
            // dependency checks.
            SetArbitraryResult(elementId, loadId, resultType.ToString(), values);
        }

        public void SetSurfaceResult(ElementId elementId, ElementId loadId, DomainResultType resultType, IEnumerable<double> values)
        {
            // Stores a surface domain series by name through SetArbitraryResult. The axes for this
            // element and load case are reset to the defaults, as with every AddDataSeries call
            // without axes.
            SetArbitraryResult(elementId, loadId, resultType.ToString(), values);
        }

        //combined bar methods
        public void SetBarResults(ElementId elementId, ElementId loadId, BarResultsBase values)
        {
            // Dispatches on the runtime type: node results are tried first, then point results.
            // Any other BarResultsBase, or a null values, reaches the ArgumentException at the
            // end.
            BarResultsByPoints cast = values as BarResultsByPoints;
            BarResultsInNodes cast2 = values as BarResultsInNodes;
            if (cast2 != null)
            {
                // Node branch in two passes over the nodes. The first pass decides which columns
                // exist; the second fills them, so every present column has one entry per node and
                // lines up with x.
                IList<BarNodeResults> s = cast2.resultPoints;
                List<double> x = new List<double>(s.Count);
                bool Fx = false;
                bool Fy = false;
                bool Fz = false;
                bool Mx = false;
                bool My = false;
                bool Mz = false;
                bool LoadX = false;
                bool LoadY = false;
                bool LoadZ = false;
                // A column exists when at least one node has a value for it. Once its flag is true
                // it is not tested again for later nodes.
                foreach (var loc in s)
                {
                    //prepare lists
                    if (!Fx)
                    {
                        // Comparing a nullable value with null is the same test as the HasValue
                        // calls used for the other fields.
                        if (loc.ReactionFx != null)
                        {
                            Fx = true;
                        }
                    }
                    if (!Fy)
                    {
                        if (loc.ReactionFy != null)
                        {
                            Fy = true;
                        }
                    }
                    if (!Fz)
                    {
                        if (loc.ReactionFz != null)
                        {
                            Fz = true;
                        }
                    }
                    if (!Mx)
                    {
                        if (loc.ReactionMx.HasValue)
                        {
                            Mx = true;
                        }
                    }
                    if (!My)
                    {
                        if (loc.ReactionMy.HasValue)
                        {
                            My = true;
                        }
                    }
                    if (!Mz)
                    {
                        if (loc.ReactionMz.HasValue)
                        {
                            Mz = true;
                        }
                    }
                    if (!LoadX)
                    {
                        if (loc.LoadX.HasValue)
                        {
                            LoadX = true;
                        }
                    }
                    if (!LoadY)
                    {
                        if (loc.LoadY.HasValue)
                        {
                            LoadY = true;
                        }
                    }
                    if (!LoadZ)
                    {
                        if (loc.LoadZ.HasValue)
                        {
                            LoadZ = true;
                        }
                    }
                }
                // Columns with no value on any node stay null and are never stored. A measurement
                // absent from every node therefore leaves no series, not a series of zeros.
                List<double> Fxcol = (Fx ? new List<double>(s.Count) : null);
                List<double> Fycol = (Fy ? new List<double>(s.Count) : null);
                List<double> Fzcol = (Fz ? new List<double>(s.Count) : null);
                List<double> Mxcol = (Mx ? new List<double>(s.Count) : null);
                List<double> Mycol = (My ? new List<double>(s.Count) : null);
                List<double> Mzcol = (Mz ? new List<double>(s.Count) : null);
                List<double> LoadXcol = (LoadX ? new List<double>(s.Count) : null);
                List<double> LoadYcol = (LoadY ? new List<double>(s.Count) : null);
                List<double> LoadZcol = (LoadZ ? new List<double>(s.Count) : null);
                // Nodes lacking a value in a present column contribute 0 through
                // GetValueOrDefault. Example: three nodes with ReactionFx null, 5, null give Fxcol
                // [0, 5, 0].
                foreach (BarNodeResults loc in s)
                {
                    x.Add(loc.X);
                    if (Fx) Fxcol.Add(loc.ReactionFx.GetValueOrDefault());
                    if (Fy) Fycol.Add(loc.ReactionFy.GetValueOrDefault());
                    if (Fz) Fzcol.Add(loc.ReactionFz.GetValueOrDefault());
                    if (Mx) Mxcol.Add(loc.ReactionMx.GetValueOrDefault());
                    if (My) Mycol.Add(loc.ReactionMy.GetValueOrDefault());
                    if (Mz) Mzcol.Add(loc.ReactionMz.GetValueOrDefault());
                    if (LoadX) LoadXcol.Add(loc.LoadX.GetValueOrDefault());
                    if (LoadY) LoadYcol.Add(loc.LoadY.GetValueOrDefault());
                    if (LoadZ) LoadZcol.Add(loc.LoadZ.GetValueOrDefault());
                }
                // Node positions go to the XN domain measurement and the columns to VectorBar
                // measurements, keeping node data apart from the X domain used by point results.
                // The package must already hold all these measurements.
                AddDataSeries(elementId, loadId, package.GetMeasurementIndex(DomainResultType.XN.ToString(), MeasurementResultType.Domain), x);
                if (Fx) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(LinearResultType.ReactionFx.ToString(), MeasurementResultType.VectorBar), Fxcol);
                if (Fy) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(LinearResultType.ReactionFy.ToString(), MeasurementResultType.VectorBar), Fycol);
                if (Fz) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(LinearResultType.ReactionFz.ToString(), MeasurementResultType.VectorBar), Fzcol);
                if (Mx) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(LinearResultType.ReactionMx.ToString(), MeasurementResultType.VectorBar), Mxcol);
                if (My) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(LinearResultType.ReactionMy.ToString(), MeasurementResultType.VectorBar), Mycol);
                if (Mz) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(LinearResultType.ReactionMz.ToString(), MeasurementResultType.VectorBar), Mzcol);
                if (LoadX) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(LinearResultType.PointLoadX.ToString(), MeasurementResultType.VectorBar), LoadXcol);
                if (LoadY) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(LinearResultType.PointLoadY.ToString(), MeasurementResultType.VectorBar), LoadYcol);
                if (LoadZ) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(LinearResultType.PointLoadZ.ToString(), MeasurementResultType.VectorBar), LoadZcol);

            }
            else if (cast != null)
            {
                // Point branch: the same two-pass scheme over results along the bar, with columns
                // for forces, line loads, moments, displacements, stresses, reduction coefficient
                // and line reactions.
                IList<BarPointResults> s = cast.resultPoints;
                List<double> x = new List<double>(s.Count);
                bool Fx = false;
                bool Fy = false;
                bool Fz = false;
                bool LoadX = false;
                bool LoadY = false;
                bool LoadZ = false;
                bool Mx = false;
                bool My = false;
                bool Mz = false;
                bool Ux = false;
                bool Uy = false;
                bool Uz = false;
                bool Smax = false;
                bool Smin = false;
                bool SmaxMy = false;
                bool SmaxMz = false;
                bool SminMy = false;
                bool SminMz = false;
                bool SFx = false;
                bool RdCoef = false;
                bool LnReacX = false;
                bool LnReacY = false;
                bool LnReacZ = false;
                // Presence scan; a column is kept if any point sets it. The flags alone decide
                // which lists get allocated below.
                foreach (var loc in s)
                {
                    //prepare lists
                    if (!Fx)
                    {
                        if (loc.Fx != null)
                        {
                            Fx = true;
                        }
                    }
                    if (!Fy)
                    {
                        if (loc.Fy != null)
                        {
                            Fy = true;
                        }
                    }
                    if (!Fz)
                    {
                        if (loc.Fz != null)
                        {
                            Fz = true;
                        }
                    }
                    if (!LoadX)
                    {
                        if (loc.LoadX.HasValue)
                        {
                            LoadX = true;
                        }
                    }
                    if (!LoadY)
                    {
                        if (loc.LoadY.HasValue)
                        {
                            LoadY = true;
                        }
                    }
                    if (!LoadZ)
                    {
                        if (loc.LoadZ.HasValue)
                        {
                            LoadZ = true;
                        }
                    }
                    if (!Mx)
                    {
                        if (loc.Mx.HasValue)
                        {
                            Mx = true;
                        }
                    }
                    if (!My)
                    {
                        if (loc.My.HasValue)
                        {
                            My = true;
                        }
                    }
                    if (!Mz)
                    {
                        if (loc.Mz.HasValue)
                        {
                            Mz = true;
                        }
                    }
                    if (!Ux)
                    {
                        if (loc.Ux.HasValue)
                        {
                            Ux = true;
                        }
                    }
                    if (!Uy)
                    {
                        if (loc.Uy.HasValue)
                        {
                            Uy = true;
                        }
                    }
                    if (!Uz)
                    {
                        if (loc.Uz.HasValue)
                        {
                            Uz = true;
                        }
                    }
                    if (!Smax)
                    {
                        if (loc.Smax.HasValue)
                        {
                            Smax = true;
                        }
                    }
                    if (!Smin)
                    {
                        if (loc.Smin.HasValue)
                        {
                            Smin = true;
                        }
                    }
                    if (!SmaxMy)
                    {
                        if (loc.SmaxMy.HasValue)
                        {
                            SmaxMy = true;
                        }
                    }
                    if (!SmaxMz)
                    {
                        if (loc.SmaxMz.HasValue)
                        {
                            SmaxMz = true;
                        }
                    }
                    if (!SminMy)
                    {
                        if (loc.SminMy.HasValue)
                        {
                            SminMy = true;
                        }
                    }
                    if (!SminMz)
                    {
                        if (loc.SminMz.HasValue)
                        {
                            SminMz = true;
                        }
                    }
                    if (!SFx)
                    {
                        if (loc.SFx.HasValue)
                        {
                            SFx = true;
                        }
                    }
                    if (!RdCoef)
                    {
                        if (loc.ReductionCoefficient.HasValue)
                        {
                            RdCoef = true;
                        }
                    }
                    if (!LnReacX)
                    {
                        if (loc.ReactionX.HasValue)
                        {
                            LnReacX = true;
                        }
                    }
                    if (!LnReacY)
                    {
                        if (loc.ReactionY.HasValue)
                        {
                            LnReacY = true;
                        }
                    }
                    if (!LnReacZ)
                    {
                        if (loc.ReactionZ.HasValue)
                        {
                            LnReacZ = true;
                        }
                    }
                }
                // Absent columns stay null; present ones are sized to the number of points so the
                // fill loop does not reallocate.
                List<double> Fxcol = (Fx ? new List<double>(s.Count) : null);
                List<double> Fycol = (Fy ? new List<double>(s.Count) : null);
                List<double> Fzcol = (Fz ? new List<double>(s.Count) : null);
                List<double> LoadXcol = (LoadX ? new List<double>(s.Count) : null);
                List<double> LoadYcol = (LoadY ? new List<double>(s.Count) : null);
                List<double> LoadZcol = (LoadZ ? new List<double>(s.Count) : null);
                List<double> Mxcol = (Mx ? new List<double>(s.Count) : null);
                List<double> Mycol = (My ? new List<double>(s.Count) : null);
                List<double> Mzcol = (Mz ? new List<double>(s.Count) : null);
                List<double> Uxcol = (Ux ? new List<double>(s.Count) : null);
                List<double> Uycol = (Uy ? new List<double>(s.Count) : null);
                List<double> Uzcol = (Uz ? new List<double>(s.Count) : null);
                List<double> Smaxcol = (Smax ? new List<double>(s.Count) : null);
                List<double> Smincol = (Smin ? new List<double>(s.Count) : null);
                List<double> SmaxMycol = (SmaxMy ? new List<double>(s.Count) : null);
                List<double> SmaxMzcol = (SmaxMz ? new List<double>(s.Count) : null);
                List<double> SminMycol = (SminMy ? new List<double>(s.Count) : null);
                List<double> SminMzcol = (SminMz ? new List<double>(s.Count) : null);
                List<double> SFXcol = (SFx ? new List<double>(s.Count) : null);
                List<double> RdCoefcol = (RdCoef ? new List<double>(s.Count) : null);
                List<double> LnReacXcol = (LnReacX ? new List<double>(s.Count) : null);
                List<double> LnReacYcol = (LnReacY ? new List<double>(s.Count) : null);
                List<double> LnReacZcol = (LnReacZ ? new List<double>(s.Count) : null);
                // Fill pass: x gets every point's position, and each present column gets the
                // point's value or 0, keeping all lists the same length as x.
                foreach (BarPointResults loc in s)
                {
                    x.Add(loc.X);
                    if (Fx) Fxcol.Add(loc.Fx.GetValueOrDefault());
                    if (Fy) Fycol.Add(loc.Fy.GetValueOrDefault());
                    if (Fz) Fzcol.Add(loc.Fz.GetValueOrDefault());
                    if (LoadX) LoadXcol.Add(loc.LoadX.GetValueOrDefault());
                    if (LoadY) LoadYcol.Add(loc.LoadY.GetValueOrDefault());
                    if (LoadZ) LoadZcol.Add(loc.LoadZ.GetValueOrDefault());
                    if (Mx) Mxcol.Add(loc.Mx.GetValueOrDefault());
                    if (My) Mycol.Add(loc.My.GetValueOrDefault());
                    if (Mz) Mzcol.Add(loc.Mz.GetValueOrDefault());
                    if (Ux) Uxcol.Add(loc.Ux.GetValueOrDefault());
                    if (Uy) Uycol.Add(loc.Uy.GetValueOrDefault());
                    if (Uz) Uzcol.Add(loc.Uz.GetValueOrDefault());
                    if (Smax) Smaxcol.Add(loc.Smax.GetValueOrDefault());
                    if (Smin) Smincol.Add(loc.Smin.GetValueOrDefault());
                    if (SmaxMy) SmaxMycol.Add(loc.SmaxMy.GetValueOrDefault());
                    if (SmaxMz) SmaxMzcol.Add(loc.SmaxMz.GetValueOrDefault());
                    if (SminMy) SminMycol.Add(loc.SminMy.GetValueOrDefault());
                    if (SminMz) SminMzcol.Add(loc.SminMz.GetValueOrDefault());
                    if (SFx) SFXcol.Add(loc.SFx.GetValueOrDefault());
                    if (RdCoef) RdCoefcol.Add(loc.ReductionCoefficient.GetValueOrDefault());
                    if (LnReacX) LnReacXcol.Add(loc.ReactionX.GetValueOrDefault());
                    if (LnReacY) LnReacYcol.Add(loc.ReactionY.GetValueOrDefault());
                    if (LnReacZ) LnReacZcol.Add(loc.ReactionZ.GetValueOrDefault());
                }
                // Positions go to the X domain measurement and every column to a Bar measurement.
                // The load fields map to the LineLoad members and the reaction fields to the
                // LineReaction members of LinearResultType.
                AddDataSeries(elementId, loadId, package.GetMeasurementIndex(DomainResultType.X.ToString(), MeasurementResultType.Domain), x);
                if (Fx) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(LinearResultType.Fx.ToString(), MeasurementResultType.Bar), Fxcol);
                if (Fy) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(LinearResultType.Fy.ToString(), MeasurementResultType.Bar), Fycol);
                if (Fz) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(LinearResultType.Fz.ToString(), MeasurementResultType.Bar), Fzcol);
                if (LoadX) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(LinearResultType.LineLoadX.ToString(), MeasurementResultType.Bar), LoadXcol);
                if (LoadY) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(LinearResultType.LineLoadY.ToString(), MeasurementResultType.Bar), LoadYcol);
                if (LoadZ) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(LinearResultType.LineLoadZ.ToString(), MeasurementResultType.Bar), LoadZcol);
                if (Mx) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(LinearResultType.Mx.ToString(), MeasurementResultType.Bar), Mxcol);
                if (My) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(LinearResultType.My.ToString(), MeasurementResultType.Bar), Mycol);
                if (Mz) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(LinearResultType.Mz.ToString(), MeasurementResultType.Bar), Mzcol);
                if (Ux) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(LinearResultType.Ux.ToString(), MeasurementResultType.Bar), Uxcol);
                if (Uy) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(LinearResultType.Uy.ToString(), MeasurementResultType.Bar), Uycol);
                if (Uz) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(LinearResultType.Uz.ToString(), MeasurementResultType.Bar), Uzcol);
                if (Smax) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(LinearResultType.Smax.ToString(), MeasurementResultType.Bar), Smaxcol);
                if (Smin) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(LinearResultType.Smin.ToString(), MeasurementResultType.Bar), Smincol);
                if (SmaxMy) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(LinearResultType.SmaxMy.ToString(), MeasurementResultType.Bar), SmaxMycol);
                if (SmaxMz) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(LinearResultType.SmaxMz.ToString(), MeasurementResultType.Bar), SmaxMzcol);
                if (SminMy) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(LinearResultType.SminMy.ToString(), MeasurementResultType.Bar), SminMycol);
                if (SminMz) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(LinearResultType.SminMz.ToString(), MeasurementResultType.Bar), SminMzcol);
                if (SFx) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(LinearResultType.SFx.ToString(), MeasurementResultType.Bar), SFXcol);
                if (RdCoef) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(LinearResultType.ReductionCoefficient.ToString(), MeasurementResultType.Bar), RdCoefcol);
                if (LnReacX) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(LinearResultType.LineReactionX.ToString(), MeasurementResultType.Bar), LnReacXcol);
                if (LnReacY) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(LinearResultType.LineReactionY.ToString(), MeasurementResultType.Bar), LnReacYcol);
                if (LnReacZ) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(LinearResultType.LineReactionZ.ToString(), MeasurementResultType.Bar), LnReacZcol);

            }
            else
            {
                throw new ArgumentException("Only the BarResultsByFences and BarResultsByPoints input parametes sre implemented in this version.");
            }
        }

        //combined surface methods
        public void SetSurfaceResults(ElementId elementId, ElementId loadId, IEnumerable<SurfaceLineResults> surfaceLines)
        {
            // Results along lines on a surface. It flattens every line's nodes into one sequence
            // in line order and keeps each line's node count, so the line boundaries can be
            // recovered from the flat lists.
            bool LoadX = false;
            bool LoadY = false;
            bool LoadZ = false;
            bool ReacX = false;
            bool ReacY = false;
            bool ReacZ = false;
            int eventsCount = 0;
            // surfaceLines is enumerated three times (two loops and the Select below), so it must
            // yield the same lines in the same order each time.
            foreach (var runs in surfaceLines)
            {
                // eventsCount sums the node counts of all lines and sizes every list built below.
                eventsCount += runs.lineNodeResults.Count;
                foreach (SurfaceLineNodeResults loc in runs.lineNodeResults)
                {
                    // A load or reaction column exists when any node on any line has a value for
                    // it.
                    if (!LoadX)
                    {
                        if (loc.LoadX != null)
                        {
                            LoadX = true;
                        }
                    }
                    if (!LoadY)
                    {
                        if (loc.LoadY != null)
                        {
                            LoadY = true;
                        }
                    }
                    if (!LoadZ)
                    {
                        if (loc.LoadZ != null)
                        {
                            LoadZ = true;
                        }
                    }
                    if (!ReacX)
                    {
                        if (loc.ReactionX != null)
                        {
                            ReacX = true;
                        }
                    }
                    if (!ReacY)
                    {
                        if (loc.ReactionY != null)
                        {
                            ReacY = true;
                        }
                    }
                    if (!ReacZ)
                    {
                        if (loc.ReactionZ != null)
                        {
                            ReacZ = true;
                        }
                    }
                }
            }

            // Coordinate lists are always built, but they are stored only when a load or reaction
            // column exists.
            List<double> x = new List<double>(eventsCount);
            List<double> y = new List<double>(eventsCount);
            List<double> z = new List<double>(eventsCount);
            List<double> LoadXcol = (LoadX ? new List<double>(eventsCount) : null);
            List<double> LoadYcol = (LoadY ? new List<double>(eventsCount) : null);
            List<double> LoadZcol = (LoadZ ? new List<double>(eventsCount) : null);
            List<double> RXcol = (ReacX ? new List<double>(eventsCount) : null);
            List<double> RYcol = (ReacY ? new List<double>(eventsCount) : null);
            List<double> RZcol = (ReacZ ? new List<double>(eventsCount) : null);

            // Second pass in the same line order as the first. Each node adds its coordinates and
            // 0 for missing values in present columns, keeping every list at eventsCount entries.
            foreach (var runs in surfaceLines)
            {
                foreach (SurfaceLineNodeResults loc in runs.lineNodeResults)
                {
                    x.Add(loc.X);
                    y.Add(loc.Y);
                    z.Add(loc.Z);
                    if (LoadX) LoadXcol.Add(loc.LoadX.GetValueOrDefault());
                    if (LoadY) LoadYcol.Add(loc.LoadY.GetValueOrDefault());
                    if (LoadZ) LoadZcol.Add(loc.LoadZ.GetValueOrDefault());
                    if (ReacX) RXcol.Add(loc.ReactionX.GetValueOrDefault());
                    if (ReacY) RYcol.Add(loc.ReactionY.GetValueOrDefault());
                    if (ReacZ) RZcol.Add(loc.ReactionZ.GetValueOrDefault());
                }
            }
            // Load and reaction columns go to LineSurface measurements; the coordinates follow
            // below under separate domain measurements.
            if (LoadX) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(SurfaceResultType.LineLoadX.ToString(), MeasurementResultType.LineSurface), LoadXcol);
            if (LoadY) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(SurfaceResultType.LineLoadY.ToString(), MeasurementResultType.LineSurface), LoadYcol);
            if (LoadZ) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(SurfaceResultType.LineLoadZ.ToString(), MeasurementResultType.LineSurface), LoadZcol);
            if (ReacX) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(SurfaceResultType.LineReactionX.ToString(), MeasurementResultType.LineSurface), RXcol);
            if (ReacY) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(SurfaceResultType.LineReactionY.ToString(), MeasurementResultType.LineSurface), RYcol);
            if (ReacZ) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(SurfaceResultType.LineReactionZ.ToString(), MeasurementResultType.LineSurface), RZcol);

            // Per-line node counts in line order; for example, lines with 3 and 4 nodes give [3,
            // 4] for 7 flattened values.
            List<int> countsOfLinesNo = new List<int>(surfaceLines.Select(l => l.lineNodeResults.Count));

            // With any load column present, the same x, y and z lists go to XL, YL and ZL. Only
            // the ZL call carries the counts, which AddDataSeries stores as loadsLengths.
            if (LoadX || LoadY || LoadZ)
            {
                AddDataSeries(elementId, loadId, package.GetMeasurementIndex(DomainResultType.XL.ToString(), MeasurementResultType.Domain), x);
                AddDataSeries(elementId, loadId, package.GetMeasurementIndex(DomainResultType.YL.ToString(), MeasurementResultType.Domain), y);
                AddDataSeries(elementId, loadId, package.GetMeasurementIndex(DomainResultType.ZL.ToString(), MeasurementResultType.Domain), z, countsOfLinesNo);
            }
            // Reaction lines reuse the same coordinate lists under XR, YR and ZR, with counts
            // stored as reacsLengths. With neither loads nor reactions present, the call stores
            // nothing.
            if (ReacX || ReacY || ReacZ)
            {
                AddDataSeries(elementId, loadId, package.GetMeasurementIndex(DomainResultType.XR.ToString(), MeasurementResultType.Domain), x);
                AddDataSeries(elementId, loadId, package.GetMeasurementIndex(DomainResultType.YR.ToString(), MeasurementResultType.Domain), y);
                AddDataSeries(elementId, loadId, package.GetMeasurementIndex(DomainResultType.ZR.ToString(), MeasurementResultType.Domain), z, countsOfLinesNo);
            }
        }

        //fenced values
        public void SetSurfaceResults(ElementId elementId, ElementId loadId, SurfaceResults values)
        {
            // Results at points over a surface. It uses the same two-pass column scheme as the bar
            // methods, plus x, y and z coordinate lists.
            IList<SurfacePointResults> s = values.Values;
            bool Fxx = false;
            bool Fyy = false;
            bool Fxy = false;
            bool Mxx = false;
            bool Myy = false;
            bool Mxy = false;
            bool UX = false;
            bool UY = false;
            bool UZ = false;
            bool RX = false;
            bool RY = false;
            bool RZ = false;
            bool Qxx = false;
            bool Qyy = false;
            bool Sxx = false;
            bool Syy = false;
            bool Sxy = false;
            bool Txx = false;
            bool Tyy = false;
            // Presence scan over all points. A column is created if any point sets it, and its
            // flag then stays true.
            foreach (var loc in s)
            {
                //prepare lists
                if (!Fxx)
                {
                    if (loc.Fxx != null)
                    {
                        Fxx = true;
                    }
                }
                if (!Fyy)
                {
                    if (loc.Fyy != null)
                    {
                        Fyy = true;
                    }
                }
                if (!Fxy)
                {
                    if (loc.Fxy != null)
                    {
                        Fxy = true;
                    }
                }
                if (!Mxx)
                {
                    if (loc.Mxx.HasValue)
                    {
                        Mxx = true;
                    }
                }
                if (!Myy)
                {
                    if (loc.Myy.HasValue)
                    {
                        Myy = true;
                    }
                }
                if (!Mxy)
                {
                    if (loc.Mxy.HasValue)
                    {
                        Mxy = true;
                    }
                }
                if (!UX)
                {
                    if (loc.UX.HasValue)
                    {
                        UX = true;
                    }
                }
                if (!UY)
                {
                    if (loc.UY.HasValue)
                    {
                        UY = true;
                    }
                }
                if (!UZ)
                {
                    if (loc.UZ.HasValue)
                    {
                        UZ = true;
                    }
                }
                if (!RX)
                {
                    if (loc.RX.HasValue)
                    {
                        RX = true;
                    }
                }
                if (!RY)
                {
                    if (loc.RY.HasValue)
                    {
                        RY = true;
                    }
                }
                if (!RZ)
                {
                    if (loc.RZ.HasValue)
                    {
                        RZ = true;
                    }
                }
                if (!Qxx)
                {
                    if (loc.Qxx.HasValue)
                    {
                        Qxx = true;
                    }
                }
                if (!Qyy)
                {
                    if (loc.Qyy.HasValue)
                    {
                        Qyy = true;
                    }
                }
                if (!Sxx)
                {
                    if (loc.Sxx.HasValue)
                    {
                        Sxx = true;
                    }
                }
                if (!Syy)
                {
                    if (loc.Syy.HasValue)
                    {
                        Syy = true;
                    }
                }
                if (!Sxy)
                {
                    if (loc.Sxy.HasValue)
                    {
                        Sxy = true;
                    }
                }
                if (!Txx)
                {
                    if (loc.Txx.HasValue)
                    {
                        Txx = true;
                    }
                }
                if (!Tyy)
                {
                    if (loc.Tyy.HasValue)
                    {
                        Tyy = true;
                    }
                }
            }
            // Coordinates are always stored, so the three lists are built unconditionally. Result
            // columns exist only for flags set above.
            List<double> x = new List<double>(s.Count);
            List<double> y = new List<double>(s.Count);
            List<double> z = new List<double>(s.Count);
            List<double> Fxxcol = (Fxx ? new List<double>(s.Count) : null);
            List<double> Fyycol = (Fyy ? new List<double>(s.Count) : null);
            List<double> Fxycol = (Fxy ? new List<double>(s.Count) : null);
            List<double> Mxxcol = (Mxx ? new List<double>(s.Count) : null);
            List<double> Myycol = (Myy ? new List<double>(s.Count) : null);
            List<double> Mxycol = (Mxy ? new List<double>(s.Count) : null);
            List<double> UXcol = (UX ? new List<double>(s.Count) : null);
            List<double> UYcol = (UY ? new List<double>(s.Count) : null);
            List<double> UZcol = (UZ ? new List<double>(s.Count) : null);
            List<double> RXcol = (RX ? new List<double>(s.Count) : null);
            List<double> RYcol = (RY ? new List<double>(s.Count) : null);
            List<double> RZcol = (RZ ? new List<double>(s.Count) : null);
            List<double> Qxxcol = (Qxx ? new List<double>(s.Count) : null);
            List<double> Qyycol = (Qyy ? new List<double>(s.Count) : null);
            List<double> Sxxcol = (Sxx ? new List<double>(s.Count) : null);
            List<double> Syycol = (Syy ? new List<double>(s.Count) : null);
            List<double> Sxycol = (Sxy ? new List<double>(s.Count) : null);
            List<double> Txxcol = (Txx ? new List<double>(s.Count) : null);
            List<double> Tyycol = (Tyy ? new List<double>(s.Count) : null);
            // Fill pass: points missing a value in a present column get 0, so each column lines up
            // index by index with x, y and z.
            foreach (SurfacePointResults loc in s)
            {
                x.Add(loc.X);
                y.Add(loc.Y);
                z.Add(loc.Z);
                if (Fxx) Fxxcol.Add(loc.Fxx.GetValueOrDefault());
                if (Fyy) Fyycol.Add(loc.Fyy.GetValueOrDefault());
                if (Fxy) Fxycol.Add(loc.Fxy.GetValueOrDefault());
                if (Mxx) Mxxcol.Add(loc.Mxx.GetValueOrDefault());
                if (Myy) Myycol.Add(loc.Myy.GetValueOrDefault());
                if (Mxy) Mxycol.Add(loc.Mxy.GetValueOrDefault());
                if (UX) UXcol.Add(loc.UX.GetValueOrDefault());
                if (UY) UYcol.Add(loc.UY.GetValueOrDefault());
                if (UZ) UZcol.Add(loc.UZ.GetValueOrDefault());
                if (RX) RXcol.Add(loc.RX.GetValueOrDefault());
                if (RY) RYcol.Add(loc.RY.GetValueOrDefault());
                if (RZ) RZcol.Add(loc.RZ.GetValueOrDefault());
                if (Qxx) Qxxcol.Add(loc.Qxx.GetValueOrDefault());
                if (Qyy) Qyycol.Add(loc.Qyy.GetValueOrDefault());
                if (Sxx) Sxxcol.Add(loc.Sxx.GetValueOrDefault());
                if (Syy) Syycol.Add(loc.Syy.GetValueOrDefault());
                if (Sxy) Sxycol.Add(loc.Sxy.GetValueOrDefault());
                if (Txx) Txxcol.Add(loc.Txx.GetValueOrDefault());
                if (Tyy) Tyycol.Add(loc.Tyy.GetValueOrDefault());
            }
            // Each present column goes to the Surface measurement named after the matching
            // SurfaceResultType member.
            if (Fxx) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(SurfaceResultType.Fxx.ToString(), MeasurementResultType.Surface), Fxxcol);
            if (Fyy) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(SurfaceResultType.Fyy.ToString(), MeasurementResultType.Surface), Fyycol);
            if (Fxy) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(SurfaceResultType.Fxy.ToString(), MeasurementResultType.Surface), Fxycol);
            if (Mxx) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(SurfaceResultType.Mxx.ToString(), MeasurementResultType.Surface), Mxxcol);
            if (Myy) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(SurfaceResultType.Myy.ToString(), MeasurementResultType.Surface), Myycol);
            if (Mxy) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(SurfaceResultType.Mxy.ToString(), MeasurementResultType.Surface), Mxycol);
            if (UX) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(SurfaceResultType.UX.ToString(), MeasurementResultType.Surface), UXcol);
            if (UY) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(SurfaceResultType.UY.ToString(), MeasurementResultType.Surface), UYcol);
            if (UZ) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(SurfaceResultType.UZ.ToString(), MeasurementResultType.Surface), UZcol);
            if (RX) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(SurfaceResultType.RX.ToString(), MeasurementResultType.Surface), RXcol);
            if (RY) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(SurfaceResultType.RY.ToString(), MeasurementResultType.Surface), RYcol);
            if (RZ) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(SurfaceResultType.RZ.ToString(), MeasurementResultType.Surface), RZcol);
            if (Qxx) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(SurfaceResultType.Qxx.ToString(), MeasurementResultType.Surface), Qxxcol);
            if (Qyy) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(SurfaceResultType.Qyy.ToString(), MeasurementResultType.Surface), Qyycol);
            if (Sxx) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(SurfaceResultType.Sxx.ToString(), MeasurementResultType.Surface), Sxxcol);
            if (Syy) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(SurfaceResultType.Syy.ToString(), MeasurementResultType.Surface), Syycol);
            if (Sxy) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(SurfaceResultType.Sxy.ToString(), MeasurementResultType.Surface), Sxycol);
            if (Txx) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(SurfaceResultType.Txx.ToString(), MeasurementResultType.Surface), Txxcol);
            if (Tyy) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(SurfaceResultType.Tyy.ToString(), MeasurementResultType.Surface), Tyycol);
            // X and Y go in before Z because every AddDataSeries call overwrites the stored axes
            // and only the Z call carries real ones. Moving Z earlier would leave the default
            // BasisX and Zero axes stored.
            AddDataSeries(elementId, loadId, package.GetMeasurementIndex(DomainResultType.X.ToString(), MeasurementResultType.Domain), x);
            AddDataSeries(elementId, loadId, package.GetMeasurementIndex(DomainResultType.Y.ToString(), MeasurementResultType.Domain), y);
            // When the caller gives no axes (both zero length), the element's own transform
            // supplies them. Otherwise the given axes are stored as they are.
            if (values.DirectionX.IsZeroLength() && values.DirectionZ.IsZeroLength())
            {
                //surface dependent local axes
                XYZ tempX = XYZ.BasisX;
                // World X and Z are kept when the element is not found, is not an
                // AnalyticalElement, or returns no transform.
                XYZ tempZ = XYZ.BasisZ;
                // Element lookup uses the document held by package.resultsAccess.
                Element tempElem = package.resultsAccess.doc.GetElement(elementId);
                if (tempElem != null)
                {
                    AnalyticalElement tempaElem = tempElem as AnalyticalElement;
                    if (tempaElem != null)
                    {
                        // GetTransform can raise a Revit ApplicationException. The catch restores
                        // world axes so the Z series is still stored for that element.
                        try
                        {
                            Transform tempTr = tempaElem.GetTransform();
                            if (tempTr != null)
                            {
                                tempX = tempTr.BasisX;
                                tempZ = tempTr.BasisZ;
                            }
                        }
                        catch (Autodesk.Revit.Exceptions.ApplicationException)
                        {
                            tempX = XYZ.BasisX;
                            tempZ = XYZ.BasisZ;
                        }
                        
                    }
                }

                // Stores Z with the resolved axes; as the last write for this element and load
                // case, it fixes the axes kept in ESData.
                AddDataSeries(elementId, loadId, package.GetMeasurementIndex(DomainResultType.Z.ToString(), MeasurementResultType.Domain), z, tempX, tempZ);
            }
            else
            {
                // Caller-supplied axes are stored unchanged and not normalized. Only a zero length
                // of both axes triggers the lookup above.
                AddDataSeries(elementId, loadId, package.GetMeasurementIndex(DomainResultType.Z.ToString(), MeasurementResultType.Domain), z,values.DirectionX, values.DirectionZ);
            }
        }

        //surface result points
        public void SetSurfaceResults(ElementId elementId, ElementId loadId, ICollection<SurfaceNodeResults> points)
        {
            // Results at single surface nodes, with the same two-pass column scheme. Coordinates
            // go to the XN, YN and ZN domain measurements and the columns to VectorSurface
            // measurements.
            bool ReacX = false;
            bool ReacY = false;
            bool ReacZ = false;
            bool LoadX = false;
            bool LoadY = false;
            bool LoadZ = false;
            bool RMX = false;
            bool RMY = false;
            bool RMZ = false;
            // A column exists when at least one node sets it. Reaction forces, reaction moments
            // and point loads are scanned independently.
            foreach (SurfaceNodeResults loc in points)
            {
                if (!ReacX)
                {
                    if (loc.ReactionFx != null)
                    {
                        ReacX = true;
                    }
                }
                if (!ReacY)
                {
                    if (loc.ReactionFy != null)
                    {
                        ReacY = true;
                    }
                }
                if (!ReacZ)
                {
                    if (loc.ReactionFz != null)
                    {
                        ReacZ = true;
                    }
                }
                if (!RMX)
                {
                    if (loc.ReactionMx != null)
                    {
                        RMX = true;
                    }
                }
                if (!RMY)
                {
                    if (loc.ReactionMy != null)
                    {
                        RMY = true;
                    }
                }
                if (!RMZ)
                {
                    if (loc.ReactionMz != null)
                    {
                        RMZ = true;
                    }
                }
                if (!LoadX)
                {
                    if (loc.LoadX != null)
                    {
                        LoadX = true;
                    }
                }
                if (!LoadY)
                {
                    if (loc.LoadY != null)
                    {
                        LoadY = true;
                    }
                }
                if (!LoadZ)
                {
                    if (loc.LoadZ != null)
                    {
                        LoadZ = true;
                    }
                }
            }
            // points is an ICollection, so its Count sizes every list before the fill pass.
            List<double> x = new List<double>(points.Count);
            List<double> y = new List<double>(points.Count);
            List<double> z = new List<double>(points.Count);
            List<double> ReacXcol = (ReacX ? new List<double>(points.Count) : null);
            List<double> ReacYcol = (ReacY ? new List<double>(points.Count) : null);
            List<double> ReacZcol = (ReacZ ? new List<double>(points.Count) : null);
            List<double> LoadXcol = (LoadX ? new List<double>(points.Count) : null);
            List<double> LoadYcol = (LoadY ? new List<double>(points.Count) : null);
            List<double> LoadZcol = (LoadZ ? new List<double>(points.Count) : null);
            List<double> RMXcol = (RMX ? new List<double>(points.Count) : null);
            List<double> RMYcol = (RMY ? new List<double>(points.Count) : null);
            List<double> RMZcol = (RMZ ? new List<double>(points.Count) : null);
            // Fill pass: missing values in present columns become 0 so all lists match the
            // coordinate lists in length.
            foreach (SurfaceNodeResults loc in points)
            {
                x.Add(loc.X);
                y.Add(loc.Y);
                z.Add(loc.Z);
                if (ReacX) ReacXcol.Add(loc.ReactionFx.GetValueOrDefault());
                if (ReacY) ReacYcol.Add(loc.ReactionFy.GetValueOrDefault());
                if (ReacZ) ReacZcol.Add(loc.ReactionFz.GetValueOrDefault());
                if (RMX) RMXcol.Add(loc.ReactionMx.GetValueOrDefault());
                if (RMY) RMYcol.Add(loc.ReactionMy.GetValueOrDefault());
                if (RMZ) RMZcol.Add(loc.ReactionMz.GetValueOrDefault());
                if (LoadX) LoadXcol.Add(loc.LoadX.GetValueOrDefault());
                if (LoadY) LoadYcol.Add(loc.LoadY.GetValueOrDefault());
                if (LoadZ) LoadZcol.Add(loc.LoadZ.GetValueOrDefault());
            }
            // Note the mapping: the ReacX to ReacZ columns hold node reaction forces, and RMX to
            // RMZ hold reaction moments.
            if (ReacX) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(SurfaceResultType.ReactionFX.ToString(), MeasurementResultType.VectorSurface), ReacXcol);
            if (ReacY) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(SurfaceResultType.ReactionFY.ToString(), MeasurementResultType.VectorSurface), ReacYcol);
            if (ReacZ) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(SurfaceResultType.ReactionFZ.ToString(), MeasurementResultType.VectorSurface), ReacZcol);
            if (LoadX) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(SurfaceResultType.PointLoadX.ToString(), MeasurementResultType.VectorSurface), LoadXcol);
            if (LoadY) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(SurfaceResultType.PointLoadY.ToString(), MeasurementResultType.VectorSurface), LoadYcol);
            if (LoadZ) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(SurfaceResultType.PointLoadZ.ToString(), MeasurementResultType.VectorSurface), LoadZcol);
            if (RMX) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(SurfaceResultType.ReactionMX.ToString(), MeasurementResultType.VectorSurface), RMXcol);
            if (RMY) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(SurfaceResultType.ReactionMY.ToString(), MeasurementResultType.VectorSurface), RMYcol);
            if (RMZ) AddDataSeries(elementId, loadId, package.GetMeasurementIndex(SurfaceResultType.ReactionMZ.ToString(), MeasurementResultType.VectorSurface), RMZcol);
            // All calls in this method use the default axes, so the order of the coordinate writes
            // does not change the stored axes here.
            AddDataSeries(elementId, loadId, package.GetMeasurementIndex(DomainResultType.XN.ToString(), MeasurementResultType.Domain), x);
            AddDataSeries(elementId, loadId, package.GetMeasurementIndex(DomainResultType.YN.ToString(), MeasurementResultType.Domain), y);
            AddDataSeries(elementId, loadId, package.GetMeasurementIndex(DomainResultType.ZN.ToString(), MeasurementResultType.Domain), z);
        }

        //signle values setters
        public void SetNodeResult(ElementId elementId, ElementId loadId, string measurementName, XYZ values)
        {
            // Stores an XYZ as the three-value series [X, Y, Z] under a named measurement. Unlike
            // SetArbitraryResult, it does not require the X domain measurement to exist.
            int measureIndex = package.FindMeasurementIndex(measurementName);
            if (measureIndex < 0)
            {
                throw new ArgumentException("Specified measurementName doesn't exist.");
            }

            // As in SetArbitraryResult, the dependency type decides only whether loadId is
            // validated. Any, Unknown and other types accept a null loadId.
            switch (package.measurements[measureIndex].DependencyType)
            {
                case MeasurementDependencyType.LoadCaseDependent:
                    // Load-case-dependent measurements reject both a null loadId and
                    // InvalidElementId.
                    if (loadId == null || loadId == ElementId.InvalidElementId)
                    {
                        throw new ArgumentException("Measurement of name '" + measurementName + "' is load case dependent, thus the loadId parameter can not be null.");
                    }
                    AddDataSeries(elementId, loadId, measureIndex, new List<double> { values.X, values.Y, values.Z });
                    break;
                case MeasurementDependencyType.Unknown:
                case MeasurementDependencyType.Any:
                default:
                    AddDataSeries(elementId, loadId, measureIndex, new List<double> { values.X, values.Y, values.Z });
                    break;
            }
        }

        //compound setters
        public void SetNodeResults(ElementId elementId, ElementId loadId, NodeResults result)
        {
            
            // All four vectors are built up front with missing components as 0. For example, Fx 2
            // with Fy and Fz null gives [2, 0, 0].
            List<double> forceValues = new List<double> { result.Fx.GetValueOrDefault(), result.Fy.GetValueOrDefault(), result.Fz.GetValueOrDefault() };
            List<double> momentValues = new List<double> { result.Mx.GetValueOrDefault(), result.My.GetValueOrDefault(), result.Mz.GetValueOrDefault() };
            List<double> displacementValues = new List<double> { result.Ux.GetValueOrDefault(), result.Uy.GetValueOrDefault(), result.Uz.GetValueOrDefault() };
            List<double> rotationValues = new List<double> { result.Rx.GetValueOrDefault(), result.Ry.GetValueOrDefault(), result.Rz.GetValueOrDefault() };
            // A vector is stored only if at least one of its three components is set. A result
            // with no values stores nothing.
            if (result.Fx != null || result.Fy != null || result.Fz != null)
            {
                // Each vector goes to the Vector measurement named after a NodeResultType member,
                // as one three-value series per element and load case.
                AddDataSeries(elementId, loadId, package.GetMeasurementIndex(NodeResultType.Force.ToString(), MeasurementResultType.Vector), forceValues);
            }
            if (result.Mx != null || result.My != null || result.Mz != null)
            {
                AddDataSeries(elementId, loadId, package.GetMeasurementIndex(NodeResultType.Moment.ToString(), MeasurementResultType.Vector), momentValues);
            }
            if (result.Ux != null || result.Uy != null || result.Uz != null)
            {
                AddDataSeries(elementId, loadId, package.GetMeasurementIndex(NodeResultType.Displacement.ToString(), MeasurementResultType.Vector), displacementValues);
            }
            if (result.Rx != null || result.Ry != null || result.Rz != null)
            {
                AddDataSeries(elementId, loadId, package.GetMeasurementIndex(NodeResultType.Rotation.ToString(), MeasurementResultType.Vector), rotationValues);
            }
        }
        //metadata

        public void SetCreationTime(DateTimeOffset creationTime)
        {
            // The metadata setters share one pattern: refuse once finished, otherwise forward the
            // value to the package without checking it here.
            if (finished)
            {
                throw new InvalidOperationException("Results package already finished.");
            }
            package.SetCreationTime(creationTime);
        }

        /// <summary>
        /// Refused after Finish; the vendor id is stored by the package.
        /// </summary>
        public void SetVendorId(string vendorId)
        {
            if (finished)
            {
                throw new InvalidOperationException("Results package already finished.");
            }
            package.SetVendorId(vendorId);
        }

        public void SetVendorDescription(string vendorDescription)
        {
            if (finished)
            {
                throw new InvalidOperationException("Results package already finished.");
            }
            package.SetVendorDescription(vendorDescription);
        }

        public void SetModelName(string modelName)
        {
            if (finished)
            {
                throw new InvalidOperationException("Results package already finished.");
            }
            package.SetModelName(modelName);
        }

        /// <summary>
        /// Like the other metadata setters, it can be called any number of times before Finish;
        /// what a repeated call does is up to the package.
        /// </summary>
        public void SetModelInfo(string modelInfo)
        {
            if (finished)
            {
                throw new InvalidOperationException("Results package already finished.");
            }
            package.SetModelInfo(modelInfo);
        }

        public void SetAnalysisInfo(string analysisInfo)
        {
            if (finished)
            {
                throw new InvalidOperationException("Results package already finished.");
            }
            package.SetAnalysisInfo(analysisInfo);
        }

        public void SetProviderName(string providerName)
        {
            if (finished)
            {
                throw new InvalidOperationException("Results package already finished.");
            }
            package.SetProviderName(providerName);
        }

        public void SetAnalysisName(string analysisName)
        {
            if (finished)
            {
                throw new InvalidOperationException("Results package already finished.");
            }
            package.SetAnalysisName(analysisName);
        }

        public void SetDescription(string description)
        {
            if (finished)
            {
                throw new InvalidOperationException("Results package already finished.");
            }
            package.SetDescription(description);
        }

        /// <summary>
        /// The Guid is forwarded as given; an empty Guid is not rejected here.
        /// </summary>
        public void SetModelId(Guid id)
        {
            if (finished)
            {
                throw new InvalidOperationException("Results package already finished.");
            }
            package.SetModelId(id);
        }

        //model phase (combination)
        public void SetPhaseId(ElementId phaseId)
        {
            // Refused after Finish. The phase id is not checked against the document here.
            if (finished)
            {
                throw new InvalidOperationException("Results package already finished.");
            }
            package.SetPhaseId(phaseId);
        }
        //model design option
        public void SetDesignOptionId(ElementId designOptionId)
        {
            // Refused after Finish. The design option id is not checked against the document here.
            if (finished)
            {
                throw new InvalidOperationException("Results package already finished.");
            }
            package.SetDesignOptionId(designOptionId);
        }
        //section properties    
        public void SetSurfaceSectionProperties(ElementId elementId, SurfaceProperties properties)
        {
            // Dictionary.Add throws ArgumentException when properties for the same element id
            // value are already present, so each element accepts one call.
            surfacePropertiesTree.Add(elementId.Value, properties);
        }
        public void SetBarSectionProperties(ElementId elementId, BarProperties properties)
        {
            // Same one-call-per-element rule for bars: a second call for the same element id
            // throws.
            barPropertiesTree.Add(elementId.Value, properties);
        }
        //storeys results
        public void SetStoreyResults(ElementId levelId, ElementId loadCaseId, StoreyResults results)
        {

        }
        //status
        public void SetResultsStatus(ResultsStatus value)
        {
            // The last call wins. Finish passes the value on only in its non-provider branch,
            // through FlushToESStorage.
            resultsStatus = value;
        }
    }
}
