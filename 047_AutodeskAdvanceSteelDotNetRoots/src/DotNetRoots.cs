/*
 * Sends detailing progress states from a host process to a listener over a WCF named pipe. A
 * COM-visible initializer forwards Initialize and Terminate to a static singleton reporter. The
 * reporter builds a pipe proxy whose address is the client address template filled with the
 * channel string. Its ReportState override turns an integer and a text into a DetailingState data
 * contract and passes it through that proxy. Terminate closes the proxy and clears the singleton,
 * so a later Initialize can build a fresh one.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Description;

namespace Autodesk.AdvanceSteel.DotNetRoots
{
   #region proxy
    public class DetailingReporterServiceProxy : ClientBase<IDetailingReporter>
    {
        public DetailingReporterServiceProxy(string address) :
            base(new ServiceEndpoint(ContractDescription.GetContract(typeof(IDetailingReporter)), new NetNamedPipeBinding(), new EndpointAddress(address))) { }

        public void ReportState(DetailingState state)
        {
            try
            {
                // Any exception from the channel, such as no listener on the pipe, is caught and
                // dropped, so reporting never throws into the caller.
                Channel.ReportState(state);
            }
            catch { }
        }
    }
    #endregion // proxy

    #region initializer
    [System.Runtime.InteropServices.Guid("322A330A-5A26-475B-8A3D-EDC05FD42EFF")]
    public class DetailingreporterInitializer : IDetailingreporterInitializer
    {
        public DetailingreporterInitializer()
        {

        }

        public void Initialize(string channel)
        {
            AstorDetailingReporter.Initialize(channel);
        }

        public void Terminate()
        {
            AstorDetailingReporter.Terminate();
        }
    }

    public class AstorDetailingReporter : AstorDetailingReporterMgd
    {
        /// <summary>
        /// Initialize sets this only when it is null, so a second Initialize with a different
        /// channel keeps the first channel's proxy.
        /// </summary>
        static AstorDetailingReporter singleton;
        DetailingReporterServiceProxy serviceProxy;
       
        public AstorDetailingReporter(string channel)
        {
            string clientAddress = string.Format(ReporterAddress.clientAddress, channel);
            serviceProxy = new DetailingReporterServiceProxy(clientAddress);
        }

        static public void Initialize(string channel)
        {
            // InitializeBase runs on every Initialize call, even when the singleton already
            // exists.
            AstorDetailingReporterMgd.InitializeBase();
            if (null == singleton)
            {
                singleton = new AstorDetailingReporter(channel);
            }
        }
        static public void Terminate()
        {
            if (null != singleton)
            {
                if (null != singleton.serviceProxy)
                {
                    // Close (or Abort when Close fails) runs before the singleton is dropped, so
                    // the pipe channel is shut down.
                    try
                    {
                        singleton.serviceProxy.Close();
                    }
                    catch (CommunicationException)
                    {
                        singleton.serviceProxy.Abort();
                    }
                    catch (TimeoutException)
                    {
                        singleton.serviceProxy.Abort();
                    }
                }

                // Clearing the field lets a later Initialize build a new reporter and proxy.
                singleton = null;
            }
        }
        public override void ReportState(int state, string addInfo)
        {
            if (null != serviceProxy)
            {
                DetailingState createState = new DetailingState();
                // The cast is unchecked: 0, 1 and 2 map to NotSet, DetailStarted and
                // DetailCreated, and any other number passes through as an undefined enum value.
                createState.currentState = (DetailingState.State)state;
                createState.additionalInfo = addInfo;
                serviceProxy.ReportState(createState);
            }
        }
    }

    public class ReporterAddress
    {
        public ReporterAddress() { }

        /// <summary>
        /// The {0} placeholder is filled with the channel string in the reporter constructor.
        /// </summary>
        public static string clientAddress = @"net.pipe://localhost/asDetailingServices/{0}";
        public static string serverAddress = @"net.pipe://localhost/asDEtailingServices";
    }
    #endregion // initializer
    #region state definition
    /// <summary>
    /// Only members marked DataMember or EnumMember are serialized over the pipe, so the sender and
    /// the listener must agree on these names and values.
    /// </summary>
    [DataContract]
    public class DetailingState
    {

        [DataContract]
        public enum State
        {
            [EnumMember]
            NotSet, // the undefined initial state
            [EnumMember]
            DetailStarted,
            [EnumMember]
            DetailCreated,
        };    
        
        [DataMember]
        public State currentState;

        [DataMember]
        public string additionalInfo;
    }

    [ServiceContract]
    public interface IDetailingReporter
    {
        [OperationContract]
        void ReportState(DetailingState state);
    }
    #endregion // state definition

    #region initializer interface
    [System.Runtime.InteropServices.Guid("1F15E320-EE64-4DF8-AD7F-31C78C4F6CFF")]
    public interface IDetailingreporterInitializer
    {
        void Initialize(string channel);
        void Terminate();
    }
    #endregion // initializer interface
}
