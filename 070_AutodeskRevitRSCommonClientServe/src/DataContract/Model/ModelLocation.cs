/*
 * Describes where a model lives: a central server name, a path relative to it, a location type,
 * and a region string kept only in memory. The constructor normalizes the path so that separator
 * style and leading separators do not affect comparison. Equality compares server, region and path
 * ignoring case under the current culture, plus an exact type match, while the hash uses only the
 * path, so equal locations always hash alike.
 */
using System;
using System.IO;
using System.Runtime.Serialization;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Model
{
    /// <summary>
    /// DataContract class for a unique Model Path
    /// </summary>
    [DataContract(Name = "ModelLocation", Namespace = CommonConstants.WcfNamespace)]
    public class ModelLocation
    {
        public ModelLocation() {  }

        /// <summary>
        /// Only these three fields are data members; the region is not, so an instance built by the
        /// contract deserializer has a null region.
        /// </summary>
        [DataMember(Name = "CentralServer")]
        private string mCentralServer;
        [DataMember(Name = "RelativePath")]
        private string mRelativePath;
        [DataMember(Name = "ModelLocationType")]
        private ModelLocationType mModelLocationType;

        // Region string information of the model. Should not be serialized and sent 
        // outside the machine.
        private readonly string mRegion;

        /// <summary>
        /// Only the relative path is normalized here; server and region are stored exactly as
        /// given, and case differences in them are handled later by Equals.
        /// </summary>
        public ModelLocation(string centralServer, string relativePath, ModelLocationType type, string region)
        {
            mCentralServer = centralServer;
            mRelativePath = reconcileRelativePath(relativePath);
            mModelLocationType = type;
            mRegion = region;
        }

        /// <summary>
        /// Copies the already-normalized path as is and keeps the region, which a serialized round
        /// trip would lose; a null argument throws.
        /// </summary>
        public ModelLocation(ModelLocation otherModelPath)
        {
            mCentralServer = otherModelPath.mCentralServer;
            mRelativePath = otherModelPath.mRelativePath;
            mModelLocationType = otherModelPath.mModelLocationType;
            mRegion = otherModelPath.mRegion;
        }
        public string CentralServer
        {
            get { return mCentralServer; }
        }
        public string RelativePath
        {
            get { return mRelativePath; }
        }
        public ModelLocationType Type
        {
            get { return mModelLocationType; }
        }
        public string Region
        {
            get { return mRegion; }
        }

        #region Object Methods

        /// <summary>
        /// All four checks must pass; the path compare uses the same culture and case rule as
        /// GetHashCode, which keeps the two consistent.
        /// </summary>
        public override bool Equals(object obj)
        {
            ModelLocation objAsModelLocation = obj as ModelLocation;

            if ((null != objAsModelLocation) &&
                (CompareRegionAndServer(objAsModelLocation)) &&
                (0 == String.Compare(mRelativePath, objAsModelLocation.mRelativePath, StringComparison.CurrentCultureIgnoreCase)) &&
                (mModelLocationType == objAsModelLocation.mModelLocationType))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Hashes the path ignoring case under the current culture, as Equals does. A null
        /// path, which happens after deserialization when no path was sent, hashes to zero.
        /// </summary>
        public override int GetHashCode()
        {
            return (null == mRelativePath) ? 0 : StringComparer.CurrentCultureIgnoreCase.GetHashCode(mRelativePath);
        }
        #endregion

        public override string ToString()
        {
            return String.Format("ModelLocation({0}:{1}:{2})", mRegion, mCentralServer, mRelativePath);
        }

        /// <summary>
        /// String.Compare treats two nulls as equal, so two deserialized locations with null
        /// regions still match on region.
        /// </summary>
        private bool CompareRegionAndServer(ModelLocation rhs)
        {
            if (null != rhs)
            {
                return ((0 == String.Compare(mCentralServer, rhs.mCentralServer, StringComparison.CurrentCultureIgnoreCase)) &&
                        (0 == String.Compare(mRegion, rhs.mRegion, StringComparison.CurrentCultureIgnoreCase)));
            }
            return false;
        }

        /// <summary>
        /// Null or empty becomes an empty string. Otherwise alternate separators become the primary
        /// one and leading separators are stripped; on Windows "/Projects/A.rvt" becomes
        /// "\Projects\A.rvt" and then "Projects\A.rvt".
        /// </summary>
        private string reconcileRelativePath(string relativePath)
        {
            if (string.IsNullOrEmpty(relativePath))
            {
                return string.Empty;
            }
            return relativePath.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar).TrimStart(Path.DirectorySeparatorChar);
        }
    }
}
