/*
 * Derives a user agent string and a release year from the product release name and build number
 * reported by AutoNameService.
 */
using System.Text.RegularExpressions;
using Autodesk.Revit.CloudWorksharing.Shared;
using DataStorageServices;

namespace Autodesk.Revit.CloudWorksharing.Clients.Shared
{
    /// <summary>
    /// Concrete implementation of <see cref="IProductInfoProvider"/>
    /// </summary>
    public class ProductInfoProvider : IProductInfoProvider
    {
        /// <summary>
        /// Matches a run of exactly four digits with no digit on either side, so "Name 1234 x"
        /// yields 1234, while "Name 12345" has no match.
        /// </summary>
        private static readonly Regex sReleaseYear = new Regex(@"(?<!\d)\d{4}(?!\d)");

        private string _userAgent;

        /// <inheritdoc />
        public string GetUserAgent()
        {
            if (string.IsNullOrEmpty(_userAgent))
            {
                // Spaces become dots, so name "A B" with build "7" gives "A.B/7". The result is
                // cached, but an empty result is rebuilt on the next call.
                _userAgent = $"{AutoNameService.getProductReleaseName().Replace(" ", ".")}/{AutoNameService.getVersionBuild()}";
            }
            return _userAgent;
        }

        /// <inheritdoc />
        public int GetReleaseVersionYear()
        {
            return TryGetReleaseVersionYear(AutoNameService.getProductReleaseName(), out int releaseYear) ? releaseYear : 0;
        }

        internal static bool TryGetReleaseVersionYear(string productReleaseName, out int releaseYear)
        {
            var match = sReleaseYear.Match(productReleaseName ?? string.Empty);
            // When nothing matches, Value is empty, so TryParse fails and the caller falls back to
            // 0. "0000" parses but fails the positive check.
            return int.TryParse(match.Value, out releaseYear) && releaseYear > 0;
        }
    }
}
