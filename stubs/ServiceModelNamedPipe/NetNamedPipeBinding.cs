// Stand-in for the named-pipe binding of the service-model client library (its package is not served): a binding with no transport, so every call fails as when no service listens on the pipe.
using System.ServiceModel.Channels;

namespace System.ServiceModel
{
    public class NetNamedPipeBinding : Binding
    {
        public override string Scheme => "net.pipe";

        public override BindingElementCollection CreateBindingElements() =>
            new BindingElementCollection { new BinaryMessageEncodingBindingElement() };
    }
}
