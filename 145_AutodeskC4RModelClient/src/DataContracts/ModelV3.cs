using Autodesk.Http.Reflection;
using System;

namespace Autodesk.C4R.Model.Client.DataContracts
{
    /// <summary>
    /// <see cref="Model"/> is misleading as the name of this class as it is what RCM formally represents as a <see cref="Model"/>.
    /// Additionally <see cref="ModelV3"/> is a new model introduced as a part of <see cref="Model"/> changes.
    /// </summary>
    public class ModelV3
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string LineageUrn { get; set; }

        public ModelType ModelType { get; set; }

        /// <summary>
        /// May be null when tip version info was not requested through IncludeTipVersionInfo.
        /// </summary>
        public TipVersionInfo TipVersion { get; set; }
    }

    public class TipVersionInfo
    {
        public int TimelineVersion { get; set; }

        public DateTime SyncTime { get; set; }

        public string SyncUserId { get; set; }
    }
}
