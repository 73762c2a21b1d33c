using System;

namespace Autodesk.Revit.DB.ResultsBuilder
{
    /// <summary>
    /// One kind of values a package holds: its name (a result type's name), units, what it belongs to and whether it depends on load cases.
    /// </summary>
    public class MeasurementDescription
    {
        private string schemaGuid;
        internal bool hasResults;

        internal MeasurementDescription(string name, ForgeTypeId displayUnitType, ForgeTypeId unitType, MeasurementResultType resultType, MeasurementDependencyType dependencyType)
            : this(name, displayUnitType, unitType, resultType, dependencyType, Guid.NewGuid().ToString(), false)
        {
        }

        internal MeasurementDescription(string name, ForgeTypeId displayUnitType, ForgeTypeId unitType, MeasurementResultType resultType, MeasurementDependencyType dependencyType, string schemaGuid, bool hasResults)
        {
            Name = name;
            UnitType = unitType;
            DisplayUnitType = displayUnitType;
            ResultType = resultType;
            DependencyType = dependencyType;
            this.schemaGuid = schemaGuid;
            this.hasResults = hasResults;
        }

        public string Name { get; private set; }

        /// <summary>
        /// The spec of the values.
        /// </summary>
        public ForgeTypeId UnitType { get; private set; }

        /// <summary>
        /// The unit the values are given and read in.
        /// </summary>
        public ForgeTypeId DisplayUnitType { get; private set; }

        public MeasurementResultType ResultType { get; private set; }

        public MeasurementDependencyType DependencyType { get; private set; }

        public bool HasResults
        {
            get { return hasResults; }
            internal set { hasResults = value; }
        }

        /// <summary>
        /// The GUID of the schema the measurement's values are stored under.
        /// </summary>
        internal string GetSchemaGuid()
        {
            return schemaGuid;
        }
    }
}
