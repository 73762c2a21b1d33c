// Stand-in for the desktop analytics SDK: Core, the root facet of a data set (its scope, type and duration), holding the other facets.
using System;

namespace Autodesk.ADPDesktopSDK.Facets
{
    public class Core : Facet
    {
        [Flags]
        public enum ScopeEnum
        {
            Software = 1,
            Usage = 2,
            You = 4,
            Component = 8,
            ApplicationEvent = 16,
            Attributes = 32,
            UsageData = 64,
            OSA = 128,
            SESSION = 256,
            EVENT = 512,
            APPLICATION = 1024,
            Application = APPLICATION,
            Session = SESSION
        }

        [Flags]
        public enum TypeEnum
        {
            Analytic = 1,
            UsageData = 2,
            Component = 4,
            Usage = 8,
            Waypoint = 16,
            USAGE = 32,
            Event = 64
        }

        /// <summary>A data set over the given JSON object, or a new one.</summary>
        public Core(JsonValue data = null)
        {
            Data = data ?? new JsonValue();
        }

        protected internal override string Name => "core";

        public ScopeEnum Scope
        {
            get => Enum.TryParse(Data["scope"]?.AsString(), out ScopeEnum scope) ? scope : 0;
            set => Data["scope"] = value.ToString();
        }

        public TypeEnum Type
        {
            get => Enum.TryParse(Data["type"]?.AsString(), out TypeEnum type) ? type : 0;
            set => Data["type"] = value.ToString();
        }

        public long Duration
        {
            get => long.TryParse(Data["duration"]?.ToString(), out long duration) ? duration : 0;
            set => Data["duration"] = value;
        }

        /// <summary>The data set's facet of the given kind, added on first use.</summary>
        public T Facet<T>() where T : Facet, new()
        {
            var facet = new T();
            JsonValue data = Data[facet.Name];
            if (data == null)
                Data[facet.Name] = data = new JsonValue();
            facet.Data = data;
            return facet;
        }
    }
}
