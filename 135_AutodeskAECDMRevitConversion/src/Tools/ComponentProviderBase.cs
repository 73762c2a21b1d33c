using Autodesk.AECDM.RevitConversion;
using Microsoft.Extensions.Logging;

namespace Autodesk.AECDM.Conversion.Tools
{
    /// <summary>
    /// Base of the providers that write one component type through a converter: it holds the
    /// conversion context built from what the provider is composed with.
    /// </summary>
    public abstract class ComponentProviderBase<TSource> : Autodesk.AECDM.ComponentProvider.Abstractions.ComponentProviderBase<TSource>
    {
        private readonly string _typeId;

        protected ComponentProviderBase(IIdentityProvider identityProvider, ILogger log, IDependencyCollector dependencyCollector, string typeId, string lineageUrn)
        {
            _typeId = typeId;
            Logger = log;
            Context = new AECDMContext(identityProvider, log, dependencyCollector, typeId, lineageUrn);
        }

        protected AECDMContext Context { get; }

        public override string GetTypeId() => _typeId;

        public override void Finish() => FinishImpl();

        protected virtual void FinishImpl() { }
    }
}
