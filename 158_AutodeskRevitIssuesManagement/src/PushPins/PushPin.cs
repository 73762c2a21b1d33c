/*
 * Common base for every push pin. It validates and parses the colour and identifier once, and
 * reads the other values live from the stored data. The constructor is protected, so only
 * subclasses create instances.
 */
using Autodesk.Extensions;
using System;
using System.Drawing;
using System.Globalization;

namespace Autodesk.Revit.Issues.Management.PushPins
{
    public class PushPin : IPushPin
    {
        protected PushPin(PushPinData data)
        {
            Check.IsNotNull(data, nameof(data));
            Check.IsNotNullOrWhitespace(data.Color, nameof(data));
            Check.IsNotNullOrWhitespace(data.Identifier, nameof(data));

            Data = data;
            Identifier = data.Identifier;
            // FromHtml accepts forms such as "#FF0000" or a named colour, and throws on text it
            // cannot parse.
            Color = ColorTranslator.FromHtml(Data.Color);
            // A non-blank identifier that is not a GUID throws FormatException here, so every
            // constructed pin has a valid Guid.
            Guid = Guid.Parse(Identifier, CultureInfo.InvariantCulture);
        }

        protected IPushPinData Data { get; }

        public Color Color { get; }

        public string Identifier { get; }

        public Guid Guid { get; }

        public string ExternalId => Data.ExternalId;

        /// <summary>
        /// Reports false when the raw issue, its viewable data or the Is3D flag is missing.
        /// </summary>
        public bool Is3D => Data.RawIssue?.ViewableData?.Is3D ?? false;

        public string ViewableId => Data.RawIssue?.ViewableData?.ViewableId;

        public string ViewName => Data.RawIssue?.ViewableData?.Name;
    }
}
