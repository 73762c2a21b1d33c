/*
 * Decides which Revit elements become an AECDM geolocation-info component and converts them
 * through the element overload of the geospatial Conversion.To. Among site locations, only the
 * document's current one qualifies. Every ProjectLocation is accepted and becomes a derived
 * geolocation tied to the site location.
 */
using Autodesk.AECDM.DataTypes.Aec.Geospatial;
using Autodesk.AECDM.RevitConversion.Aec.Geospatial;
using Autodesk.AECDM.RevitConversion.Interface;
using Autodesk.AECDM.TraversalAPI.Abstractions;
using Autodesk.Revit.DB;
using System;

namespace Autodesk.AECDM.RevitConversion.Aec.Geospatial
{
    internal class GeolocationInfoComponentConverter : Converter
    {
        public static string TypeId { get; } =
            "autodesk.aec.geospatial:component.geolocationInfo-2.0.0";

        public GeolocationInfoComponentConverter(AECDMContext context)
            : base(
                TypeId,
                context)
        {
        }

        internal override bool CanConvertImpl(
            Autodesk.Revit.DB.Element element)
        {
            if (element is SiteLocation siteLocation)
            {
                SiteLocation? revitSiteLocation = siteLocation.Document?.SiteLocation;
                if ((object?)revitSiteLocation == null)
                {
                    throw new InvalidOperationException(
                        "Invalid site location");
                }

                // Comparing ids limits conversion to the site location the document currently
                // uses. A document without one throws here rather than returning false.
                return revitSiteLocation.Id == siteLocation.Id;
            }

            if (element is ProjectLocation projectLocation)
            {
                // Every project location is accepted; invalid data surfaces later as exceptions
                // from the conversion itself.
                return true;
            }

            return false;
        }

        internal override ComplexSingleBase ConvertImpl(
            Autodesk.Revit.DB.Element element)
        {
            // Dispatch by element type happens inside Conversion.To, which routes site and project
            // locations to their own overloads.
            Conversion.To(
                Context.Convert(element),
                out GeolocationInfoComponent result);

            return result;
        }
    }
}
