using System;
using System.Globalization;

namespace Autodesk.C4R.Model.Client.DataContracts.ModelsPaginated
{
    // Provides helper methods to build a parameters for filtering by the model's Revit Version.
    public sealed class RevitVersionFilter
    {
        /// <summary>
        /// The constructor is private so a value can only come from the factory methods, which hold
        /// the format rules for single, list and range filters.
        /// </summary>
        private RevitVersionFilter(string value)
        {
            Value = value;
        }

        public string Value { get; }

        // Includes only a single Revit version to filter on.
        public static RevitVersionFilter ForSingleVersion(int revitVersion)
        {
            // Invariant culture keeps the number as plain digits whatever the current culture, so
            // 2021 always becomes "2021".
            return new RevitVersionFilter(revitVersion.ToString(CultureInfo.InvariantCulture));
        }

        // Includes multiple Revit versions to filter on.
        public static RevitVersionFilter ForVersions(params int[] revitVersions)
        {
            // Rejecting null and empty stops an empty string from reaching the request as a filter
            // value.
            if (revitVersions == null || revitVersions.Length == 0)
            {
                throw new ArgumentException("At least one Revit version must be supplied.", nameof(revitVersions));
            }

            // Versions are joined in the order given with no sorting or duplicate removal, so
            // ForVersions(2022, 2021, 2022) gives "2022,2021,2022".
            return new RevitVersionFilter(string.Join(",", revitVersions));
        }

        // Include a range of Revit versions to filter on.
        /// <remarks> 
        /// Non binding. Revit range values here are subject to change until we ship a new IAC that permits this.
        /// </remarks>
        public static RevitVersionFilter ForRange(int? lowerBound, int? upperBound)
        {
            // With both bounds null the value would be just "..", which filters nothing, so that
            // case is rejected.
            if (!lowerBound.HasValue && !upperBound.HasValue)
            {
                throw new ArgumentException("At least one of lowerBound or upperBound must be supplied.");
            }

            // Equal bounds pass, so ForRange(2021, 2021) gives "2021..2021", a one-version range.
            if (lowerBound.HasValue && upperBound.HasValue && lowerBound > upperBound)
            {
                throw new ArgumentException("lowerBound must be less than or equal to upperBound.");
            }

            // Null bounds format as empty text, so ForRange(2020, null) gives "2020.." and
            // ForRange(null, 2022) gives "..2022"; ForRange(2020, 2022) gives "2020..2022".
            return new RevitVersionFilter(string.Format("{0}..{1}", lowerBound, upperBound));
        }

        /// <summary>
        /// Returns the raw filter text, so the filter serializes the same as Value.
        /// </summary>
        public override string ToString()
        {
            return Value;
        }
    }

}
