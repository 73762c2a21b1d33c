using System.Runtime.Serialization;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Model
{
    /// <summary>
    /// Contains information used by both client and server for history checking.
    /// </summary>
    [DataContract(Name = "ModelHistoryCheckInfo", Namespace = CommonConstants.WcfNamespace)]
    public class ModelHistoryCheckInfo
    {
        // Episode Guid of the latest committed transaction on server side or client side.
        [DataMember(Name = "LatestEpisodeGuid")]
        public EpisodeGuid LatestEpisodeGuid { get; set; }

        // Guid of client model when upload to RevitServer.
        [DataMember(Name="ClientModelGuid")]
        public GUIDValue ClientModelGuid { get; set; }

        public ModelHistoryCheckInfo() { }

        public ModelHistoryCheckInfo(EpisodeGuid latestEpisodeGuid, GUIDValue clientModelGuid)
        {
            LatestEpisodeGuid = latestEpisodeGuid;
            ClientModelGuid = clientModelGuid;
        }

        public override string ToString()
        {
            return string.Format("ModelHistoryCheckInfo(LatestEpisodeGuid > {0}, ClientModelGuid > {1})", LatestEpisodeGuid, ClientModelGuid);
        }
    }
}
