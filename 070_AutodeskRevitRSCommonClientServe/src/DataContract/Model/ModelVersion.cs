/*
 * Pairs a server-side version number with history-check data so that a server model version can be
 * matched to a client one. Equality and hashing use only Version, and ordering uses only its Major
 * and Minor parts, so the history data never affects matching or sort order. A shared maximum
 * instance is available for comparisons against an upper bound.
 */
using System;
using System.Runtime.Serialization;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Model
{
    /// <summary>
    /// DataContract class for model version. This class is intended to combine VersionNumber and ModelHistoryCheckInfo together to correlate server side model with client side model.
    /// Contains version number of model on RevitServer and other informatino used for history checking.
    /// </summary>
    [DataContract(Name = "ModelVersion", Namespace = CommonConstants.WcfNamespace)]
    public class ModelVersion : IComparable<ModelVersion>
    {
        /// <summary>
        /// Starts with a new VersionNumber and history info holding invalid episode and model
        /// GUIDs, so neither property is null after default construction.
        /// </summary>
        public ModelVersion()
        {
            Version = new VersionNumber();
            HistoryCheckInfo = new ModelHistoryCheckInfo(EpisodeGuid.Invalid, GUIDValue.Invalid);
        }

        public ModelVersion(VersionNumber version, ModelHistoryCheckInfo info)
        {
            Version = version;
            HistoryCheckInfo = info;
        }

        /// <summary>
        /// One shared instance, built from Int32.MaxValue, is returned by every read of
        /// MaxModelVersion.
        /// </summary>
        static private ModelVersion sMaxModelVersion = new ModelVersion(new VersionNumber(Int32.MaxValue), 
                                                                        new ModelHistoryCheckInfo(EpisodeGuid.Invalid, GUIDValue.Invalid));
        [DataMember(Name = "Version")]
        public VersionNumber Version { get; set; }
        [DataMember(Name = "HistoryCheckInfo")]
        public ModelHistoryCheckInfo HistoryCheckInfo { get; set; }

        /// <summary>
        /// Max model version
        /// </summary>
        public static ModelVersion MaxModelVersion
        {
            get { return sMaxModelVersion; }
        }

        public override string ToString()
        {
            return string.Format("ModelVersion(Version > {0} : HistoryCheckInfo > {1})", Version, HistoryCheckInfo);
        }

        /// <summary>
        /// Hashes Version only, matching Equals; a null Version throws here and in Equals.
        /// </summary>
        public override int GetHashCode()
        {            
            return Version.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            ModelVersion objAsModelVersion = obj as ModelVersion;
            return (null != objAsModelVersion) && (Version.Equals(objAsModelVersion.Version));
        }

        #region IComparable

        /// <summary>
        /// A null argument sorts before this instance. Equal majors compare minors: 3.1 against 3.4
        /// gives 1 - 4 = -3, so 3.1 sorts first; otherwise the major difference decides.
        /// </summary>
        public int CompareTo(ModelVersion other)
        {
            if (other is null)
            {
                return 1;
            }
            if (Version.Major == other.Version.Major)
            {
                return Version.Minor - other.Version.Minor;
            }
            return Version.Major - other.Version.Major;
        }
        #endregion
    }
}
