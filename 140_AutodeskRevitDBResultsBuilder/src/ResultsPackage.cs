using Autodesk.Revit.DB.ResultsBuilder.RemoteResults;
using Autodesk.Revit.DB.ResultsBuilder.Storage;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Autodesk.Revit.DB.ResultsBuilder
{
    /// <summary>
    /// The model contains all the results that are end-user visible. <see cref="ElementId"/> to <see cref="ElementId"/> map is not supported, provider should aggregate multiple destination elements to a common one.
    /// Package also has concept of loads with <see cref="Element.Id"/> identifiers, please generate separate loads for each combination of design cases.
    /// <br />
    /// Interaction parameters are entity parameters and descriptions models pair. Lists of interaction parameters are loaded from <see cref="Model"/>. Through different lists of parameters, different entity types can be described. 
    /// <br />
    /// The results view will find the appropriate element results considering the current analyzed object under cursor, design case and output parameter.
    /// <br />
    /// Because of the results view flow, the cache just keeps a single results package, while updating the new results when the new results arrives. That is, after a model is called and loaded, it would be transmitted to Revit session that the high-level caller needs to deal with. Low-level will store the message to a package until it is requested by high-level system. This package will be discarded when new package is arriving.
    /// <br />
    /// Package saving is never called by the system. Call results package SaveAs to put it to the file system.
    /// <br />
    /// Packages can be deleted. Since results package are stored in single files, removal is just deleting a file from the file system.
    /// </summary>
    public partial class ResultsPackage
    {
        // provider info
        private ResultsPackageDescriptor providerDescriptor;
        /// <summary>
        /// Keeps the last provider descriptor after ConvertToLocalPackage clears
        /// providerDescriptor.
        /// </summary>
        private ResultsPackageDescriptor providerDescriptorReference;

        // serialised results

        private Dictionary<long, Dictionary<long, ESData>> resultsTreeStorage;
        private Dictionary<long, Dictionary<long, ESData>> resultsTreeStorageBase;

        // lockers
        private static object lockerCalculate = new object();
        /// <summary>
        /// The lockers are static, so they are shared by every package instance.
        /// </summary>
        private static object lockerFilter = new object();
        private static object lockerConvert = new object();

        private int packageSize;

        private string name;
        private string vendorId;
        private string vendorDescription;
        private string modelName;
        private string modelInfo;
        private string providerName;
        private string analysisName;
        private string analysisInfo;
        private string description;
        private Guid modelId;
        private Guid guid;
        private string password;

        internal static long loadCaseIndependentId;

        internal ResultsAccess resultsAccess;
        internal ResultsPackageTypes resultsPackageTypes;

        private static string[,] threes;
        private static string[,] fours;

        /// <summary>
        /// Attaches the provider to this package
        /// </summary>
        /// <param name="descriptor"></param>
        internal void AttachProvider(ResultsPackageDescriptor descriptor)
        {
            // Sets the back reference from the descriptor to this package. DetachProvider clears
            // it.
            descriptor.ResultsPackage = this;

            // Loads and elements are replaced only when the descriptor supplies them. A null list
            // keeps the package's current one.
            if (descriptor.Loads != null)
                loads = descriptor.Loads;

            if (descriptor.Elements != null)
                elements = descriptor.Elements;

            creationTime = descriptor.CreationTime;
            modelId = descriptor.ModelId;
            modelName = descriptor.ModelName;
            modelInfo = descriptor.ModelInfo;
            providerName = descriptor.ProviderName;
            analysisName = descriptor.AnalysisName;
            analysisInfo = descriptor.AnalysisInfo;
            description = descriptor.PackageDescription;
            name = descriptor.PackageName;
            // The descriptor's Provider must be non-null here.
            vendorDescription = descriptor.Provider.VendorDescription;
            vendorId = descriptor.Provider.VendorId;
            // The Provided state keeps IsProviderPackage true even if the descriptor is later
            // cleared.
            state = State.Provided;
            
            providerDescriptor = descriptor;
        }

        /// <summary>
        /// Detaches the provider from this package
        /// </summary>
        internal void DetachProvider()
        {
            // Both sides of the link are cleared. Calling this with no provider attached does
            // nothing.
            if (providerDescriptor != null)
            {
                providerDescriptor.ResultsPackage = null;
                providerDescriptor = null;
            }
        }

        /// <summary>
        /// Called from the file manager to finish loading the package
        /// </summary>
        internal void Finish(Dictionary<long, Dictionary<long, ESData>> resultsTree, CreationMode creationMode)
        {
            foreach (KeyValuePair<long, Dictionary<long, ESData>> elemId in resultsTree)
            {
                // Element and load ids from the tree are appended only when missing, so finishing
                // the same tree twice adds no duplicates.
                if (elements.FindIndex(e => e.Value == elemId.Key) == -1)
                {
                    elements.Add(new ElementId(elemId.Key));
                }
                foreach (KeyValuePair<long, ESData> loadCase in elemId.Value)
                {
                    if (loads.FindIndex(e => e.Value == loadCase.Key) == -1)
                    {
                        loads.Add(new ElementId(loadCase.Key));
                    }
                    foreach (KeyValuePair<int, List<double>> dataVector in loadCase.Value.data)
                    {
                        // The measurement key is used directly as an index into measurements, so
                        // every key in the tree must lie within that list's range or this throws.
                        measurements[dataVector.Key].HasResults = true;
                    }
                }
            }

            if (creationMode == CreationMode.modeCreate)
            {
                // Create mode replaces the stored tree with a deep copy, so later in-place unit
                // conversion cannot change the caller's tree.
                resultsTreeStorage = CloneResults(resultsTree);               
            }
            else if (creationMode == CreationMode.modeUpdate)
            {
                // Update mode merges into the existing tree and starts from an empty one when
                // nothing is stored yet. Any other creation mode leaves the stored tree untouched.
                if (resultsTreeStorage == null)
                {
                    resultsTreeStorage = new Dictionary<long, Dictionary<long, ESData>>();
                }
                // The merge never overwrites a measurement vector that is already stored. Only
                // vectors with new keys are added.
                UpdateResults(resultsTreeStorage, resultsTree);
            }
        }

        /// <summary>
        /// Returns a deep clone of the resutlts tree
        /// </summary>
        /// <param name="resultsTree"></param>

        internal static Dictionary<long, Dictionary<long, ESData>> CloneResults(Dictionary<long, Dictionary<long, ESData>> resultsTree)
        {
            Dictionary<long, Dictionary<long, ESData>> newResultsTree = new Dictionary<long, Dictionary<long, ESData>>();
            foreach (KeyValuePair<long, Dictionary<long, ESData>> elements in resultsTree)
            {
                Dictionary<long, ESData> newElements = new Dictionary<long, ESData>();
                newResultsTree.Add(elements.Key, newElements);
                foreach (KeyValuePair<long, ESData> loadCase in elements.Value)
                {
                    ESData newLoadCase = new ESData();
                    newLoadCase.directionX = loadCase.Value.directionX;
                    newLoadCase.directionZ = loadCase.Value.directionZ;
                    // Each length list and data vector is copied into a new list, so the clone
                    // shares no mutable list with the source.
                    newLoadCase.loadsLengths = new List<int>(loadCase.Value.loadsLengths);
                    newLoadCase.reacsLengths = new List<int>(loadCase.Value.reacsLengths);
                    newElements.Add(loadCase.Key, newLoadCase);
                    foreach (KeyValuePair<int, List<double>> measurements in loadCase.Value.data)
                    {
                        newLoadCase.data.Add(measurements.Key, new List<double>(measurements.Value));
                    }
                }
            }
            return newResultsTree;
        }

        /// <summary>
        /// Updates the results tree of the results package with the new results tree
        /// </summary>
        /// <param name="resultsTree"></param>
        /// <param name="newResultsTree"></param>

        internal static void UpdateResults(Dictionary<long, Dictionary<long, ESData>> resultsTree, Dictionary<long, Dictionary<long, ESData>> newResultsTree)
        {
            // For each element in the new elements tree, update/add its results to the current tree.
            foreach (KeyValuePair<long, Dictionary<long, ESData>> elements in newResultsTree)
            {
                // if element is not exists, then add it and proceed
                if (!resultsTree.ContainsKey(elements.Key))
                {
                    resultsTree.Add(elements.Key, new Dictionary<long, ESData>());
                }

                Dictionary<long, ESData> currentElements = resultsTree[elements.Key];

                // for eachj eload case in the current element, update/add its results into current tree
                foreach (var loadCase in elements.Value)
                {
                    // if the load case is not exists, then add it and proceed
                    if (!currentElements.ContainsKey(loadCase.Key))
                    {
                        // A newly added load case takes only the directions here. Its length lists
                        // are copied below only when the incoming lists are non-empty.
                        ESData newLoadCase = new ESData();
                        newLoadCase.directionX = loadCase.Value.directionX;
                        newLoadCase.directionZ = loadCase.Value.directionZ;
                        currentElements.Add(loadCase.Key, newLoadCase);
                    }

                    // get the current load case
                    ESData currentLoadCase = currentElements[loadCase.Key];

                    // for each measurements in the current load case, update/add it to the current tree
                    if (loadCase.Value.loadsLengths.Count > 0)
                    {
                        // An empty incoming length list keeps the stored one rather than clearing
                        // it.
                        currentLoadCase.loadsLengths = new List<int>(loadCase.Value.loadsLengths);
                    }
                    if (loadCase.Value.reacsLengths.Count > 0)
                    {
                        currentLoadCase.reacsLengths = new List<int>(loadCase.Value.reacsLengths);
                    }
                    foreach (KeyValuePair<int, List<double>> measurements in loadCase.Value.data)
                    {
                        // if the measurements is not exists, then add it
                        if (!currentLoadCase.data.ContainsKey(measurements.Key))
                        {
                            currentLoadCase.data.Add(measurements.Key, new List<double>(measurements.Value));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Calculate new vectors from input values using the convertors defined on measurements inputParameters
        /// </summary>
        /// <param name="resultsTree"></param>
        /// <param name="measurementsIndexes"></param>
        /// <param name="measurementsInput"></param>
        /// <param name="measurementsOutput"></param>

        internal static void CalculateResultsUnits(Dictionary<long, Dictionary<long, ESData>> resultsTree, List<MeasurementDescription> measurementsIndexes, List<MeasurementDescription> measurementsInput, List<MeasurementDescription> measurementsOutput)
        {
            // The lock is static, so conversions of all packages run one at a time.
            lock (lockerCalculate)
            {
                // foreach element in results tree, convert its values
                foreach (KeyValuePair<long, Dictionary<long, ESData>> elements in resultsTree)
                {
                    foreach (var loadCase in elements.Value)
                    // foreach load case in element, convert each load case individully
                    {
                        foreach (KeyValuePair<int, List<double>> measurements in loadCase.Value.data)
                        {
                            int indInput = -1;
                            int indOutput = -1;
                            // The measurement key is an index into measurementsIndexes. The vector
                            // is left unchanged when the key is out of range, when its name is not
                            // found in both the input and output lists, or when either display
                            // unit is not a unit.
                            if (measurements.Key < measurementsIndexes.Count)
                            {
                                indInput = measurementsInput.FindIndex(m => m.Name == measurementsIndexes[measurements.Key].Name);
                                indOutput = measurementsOutput.FindIndex(m => m.Name == measurementsIndexes[measurements.Key].Name);
                                if (indInput > -1 && indOutput > -1)
                                {
                                    if (UnitUtils.IsUnit(measurementsInput[indInput].DisplayUnitType) && UnitUtils.IsUnit(measurementsOutput[indOutput].DisplayUnitType))
                                    {
                                        for (int i = 0; i < measurements.Value.Count; i++)
                                        {
                                            // Values are converted in place. Running the
                                            // conversion again on the same tree converts the
                                            // values a second time, unless the input and output
                                            // units are the same.
                                            measurements.Value[i] = UnitUtils.Convert(measurements.Value[i], measurementsInput[indInput].DisplayUnitType, measurementsOutput[indOutput].DisplayUnitType);
                                        }
                                    }
                                }
                            }

                        }
                    }

                }
            }
        }

        /// <summary>
        /// Calculate new vectors from input values using the convertors defined on measurements inputParameters
        /// </summary>

        internal void CalculateResultsUnits()
        {
            if (resultsTreeStorage != null && providerDescriptor != null)
            {
                // The package's own measurements serve as both the index list and the target
                // units, and the provider's measurements give the source units. Nothing happens
                // without stored results and an attached provider.
                CalculateResultsUnits(resultsTreeStorage, measurements, new List<MeasurementDescription>(providerDescriptor.Measurements), measurements);
            }
        }

        /// <summary>
        /// Filter results of removed elements
        /// </summary>

        internal void FilterRemovedElements()
        {
            // The lock is static, so filtering of all packages runs one at a time.
            lock (lockerFilter)
            {
                if (resultsTreeStorage != null && providerDescriptor != null)
                {
                    // copy the tree to a list, so that we can modify it.
                    List<long> elementList = new List<long>(resultsTreeStorage.Keys);
                    // The keys are iterated from a copy, because removing entries from a
                    // Dictionary while enumerating it throws InvalidOperationException.
                    foreach (long elementId in elementList)
                    {
                        // if the element no longer exists in the document, remove it from results tree
                        if (resultsAccess.Document.GetElement(new ElementId(elementId)) == null)
                        {
                            resultsTreeStorage.Remove(elementId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Convert the remote package to local package.
        /// In this method the results tree is stored in the package itself
        /// Detach the current provider descriptor
        /// Create a new descriptor
        /// </summary>
        internal void ConvertToLocalPackage()
        {
            // Only a package fed by a provider can be converted. A package that is already local
            // returns immediately.
            if (!IsProviderPackage)
                return;

            // The call is re-run synchronously on the dispatcher thread, and the return ensures
            // the body runs only once, on that thread.
            if (ProviderDispatcher.Current != null && !ProviderDispatcher.Current.CheckAccess())
            {
                // if not on commit thread, reinvoke the method on commit thread to keep thread safety.
                ProviderDispatcher.Current.Dispatcher.Invoke(
                    new Action(ConvertToLocalPackage)
                    );
                return;
            }

            lock (lockerConvert)
            {
                // If no builder is returned or no results are stored, nothing changes and the
                // package stays a provider package.
                ResultsPackageBuilder builder = resultsAccess.CreateResultsPackageBuilder(providerDescriptor, CreationMode.modeCreate);
                if (builder != null)
                {
                    // The builder gets the stored tree itself, not a copy.
                    builder.resultsTree = resultsTreeStorage;
                    if (builder.resultsTree != null)
                    {
                        // Setting the state away from Provided and clearing the descriptor both
                        // make IsProviderPackage false. Either one alone would leave it true.
                        state = State.New;
                        providerDescriptor.ResultsPackage = null;
                        // The descriptor is kept as a reference before being cleared, so its
                        // results status can still be read after the detach.
                        providerDescriptorReference = providerDescriptor;
                        providerDescriptor = null;
                        builder.Finish();
                        SetResultsStatus(providerDescriptorReference.ResultsStatus);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the current provider descriptor
        /// </summary>
        /// <param name="resultsPackageDescriptor"></param>
        internal void SetDescriptor(ResultsPackageDescriptor resultsPackageDescriptor)
        {
            // Unlike AttachProvider, this sets no back reference on the descriptor, copies no
            // metadata and leaves the state unchanged.
            providerDescriptor = resultsPackageDescriptor;
        }

        /// <summary>
        /// Gets the package provider descriptor, NULL if this is a local package.
        /// </summary>
        public ResultsPackageDescriptor ProviderDescriptor
        {
            get { return providerDescriptor; }
        }

        /// <summary>
        /// Gets the reference to the provider descriptor of this package. 
        /// In contrast to <see cref="ProviderDescriptor"/> property, taking over conversion of remote package to a static package does not release this reference. 
        /// Reference to the remote provider will be released only when this package is discarded during the loading of new result package.
        /// </summary>
        public ResultsPackageDescriptor ProviderDescriptorReference
        {
            get { return providerDescriptorReference; }
            // The reference is released when this setter is given null.
            internal set { providerDescriptorReference = value; }
        }

        /// <summary>
        /// If this is true, this package is updated by the <see cref="ResultsProvider"/> identified by the ProviderName property
        /// </summary>
        public bool IsProviderPackage
        {
            get
            {
                // A package counts as a provider package if either condition holds.
                return providerDescriptor != null || state == ResultsPackage.State.Provided;
            }
        }

        /// <summary>
        /// Gets the full name of the package
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        internal string Password
        {
            get { return password; }
            set
            {
                password = value;
            }
        }

        /// <summary>
        /// Values within 1E-9 of zero count as zero. An empty list returns true.
        /// </summary>
        static bool AllZeros(IList<double> l)
        {
            foreach (var d in l)
            {
                if (Math.Abs(d) > 1E-9)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// A new dictionary is built on every call. Angle maps to radians in both the imperial and
        /// metric maps, and Custom maps to Custom.
        /// </summary>
        private static Dictionary<ForgeTypeId, ForgeTypeId> GetDefaultImperialUnitsMap()
        {
            Dictionary<ForgeTypeId, ForgeTypeId> retval = new Dictionary<ForgeTypeId, ForgeTypeId>();
            retval.Add(SpecTypeId.Length, UnitTypeId.FeetFractionalInches);
            retval.Add(SpecTypeId.Force, UnitTypeId.Kips);
            retval.Add(SpecTypeId.Moment, UnitTypeId.KipFeet);
            retval.Add(SpecTypeId.LinearMoment, UnitTypeId.KipFeetPerFoot);
            retval.Add(SpecTypeId.Angle, UnitTypeId.Radians);
            retval.Add(SpecTypeId.LinearForce, UnitTypeId.KipsPerFoot);
            retval.Add(SpecTypeId.Stress, UnitTypeId.KipsPerSquareFoot);
            retval.Add(SpecTypeId.ReinforcementArea, UnitTypeId.SquareInches);
            retval.Add(SpecTypeId.ReinforcementAreaPerUnitLength, UnitTypeId.SquareInchesPerFoot);
            retval.Add(SpecTypeId.Custom, UnitTypeId.Custom);

            return retval;
        }

        private static Dictionary<ForgeTypeId, ForgeTypeId> GetDefaultMetricUnitsMap()
        {
            Dictionary<ForgeTypeId, ForgeTypeId> retval = new Dictionary<ForgeTypeId, ForgeTypeId>();
            retval.Add(SpecTypeId.Length, UnitTypeId.Meters);
            retval.Add(SpecTypeId.Force, UnitTypeId.Newtons);
            retval.Add(SpecTypeId.Moment, UnitTypeId.NewtonMeters);
            retval.Add(SpecTypeId.LinearMoment, UnitTypeId.NewtonMetersPerMeter);
            retval.Add(SpecTypeId.Angle, UnitTypeId.Radians);
            retval.Add(SpecTypeId.LinearForce, UnitTypeId.NewtonsPerMeter);
            retval.Add(SpecTypeId.Stress, UnitTypeId.NewtonsPerSquareMeter);
            retval.Add(SpecTypeId.ReinforcementArea, UnitTypeId.SquareMeters);
            retval.Add(SpecTypeId.ReinforcementAreaPerUnitLength, UnitTypeId.SquareMetersPerMeter);
            retval.Add(SpecTypeId.Custom, UnitTypeId.Custom);

            return retval;
        }

        /// <summary>
        /// Integer codes not in the table yield an empty ForgeTypeId rather than throwing. A new
        /// table is built on every call.
        /// </summary>
        private static ForgeTypeId GetNewUnitType(int oldUnitType) 
        {
            Dictionary<int, ForgeTypeId> retval = new Dictionary<int, ForgeTypeId>();
            retval.Add(0, SpecTypeId.Length);
            retval.Add(26, SpecTypeId.Force);
            retval.Add(29, SpecTypeId.Moment);
            retval.Add(48, SpecTypeId.LinearMoment);
            retval.Add(3, SpecTypeId.Angle);
            retval.Add(27, SpecTypeId.LinearForce);
            retval.Add(45, SpecTypeId.Stress);
            retval.Add(104, SpecTypeId.ReinforcementArea);
            retval.Add(105, SpecTypeId.ReinforcementAreaPerUnitLength);
            retval.Add(1, SpecTypeId.Area);
            retval.Add(-1, SpecTypeId.Custom);

            if (retval.Keys.Contains(oldUnitType)) 
            {
                return retval[oldUnitType];
            }

            return new ForgeTypeId();
        }
        /// <summary>
        /// Integer codes not in the table yield an empty ForgeTypeId rather than throwing. A new
        /// table is built on every call.
        /// </summary>
        private static ForgeTypeId GetNewDisplayUniType(int oldDisplayUnitType) 
        {
            Dictionary<int, ForgeTypeId> retval = new Dictionary<int, ForgeTypeId>();
            retval.Add(0, UnitTypeId.Meters);
            retval.Add(87, UnitTypeId.Newtons);
            retval.Add(111, UnitTypeId.NewtonMeters);
            retval.Add(139, UnitTypeId.NewtonMetersPerMeter);
            retval.Add(214, UnitTypeId.Radians);
            retval.Add(95, UnitTypeId.NewtonsPerMeter);
            retval.Add(103, UnitTypeId.NewtonsPerSquareMeter);
            retval.Add(12, UnitTypeId.SquareMeters);
            retval.Add(211, UnitTypeId.SquareMetersPerMeter);
            retval.Add(-1, UnitTypeId.Custom);
            retval.Add(4, UnitTypeId.FeetFractionalInches);
            retval.Add(91, UnitTypeId.Kips);
            retval.Add(115, UnitTypeId.KipFeet);
            retval.Add(143, UnitTypeId.KipFeetPerFoot);
            retval.Add(99, UnitTypeId.KipsPerFoot);
            retval.Add(107, UnitTypeId.KipsPerSquareFoot);
            retval.Add(20, UnitTypeId.SquareInches);
            retval.Add(208, UnitTypeId.SquareInchesPerFoot);
            retval.Add(11, UnitTypeId.SquareFeet);
            retval.Add(21, UnitTypeId.SquareCentimeters);
            retval.Add(22, UnitTypeId.SquareMillimeters);

            if (retval.Keys.Contains(oldDisplayUnitType))
            {
                return retval[oldDisplayUnitType];
            }

            return new ForgeTypeId();
        }
    }
}
