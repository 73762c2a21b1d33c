/*
 * Pairs a local model version number with the Guid of an episode.
 */
using System;

namespace Autodesk.C4R.Model.Client.DataContracts
{
    public class LocalModelVersion
    {
        public int Version { get; set; }
        public Guid EpisodeGuid { get; set; }
    }
}
